/*
 * Loads waiter templates from XML into a static map by ID that is rebuilt on each Load.
 * GetProtoById returns null for an unknown ID.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// 服务员表
/// </summary>
public class WaiterLib
{
    [XmlElement("waiter")] public List<WaiterProto> protos = new List<WaiterProto>();

    private static Dictionary<string, WaiterProto> protoDict = new Dictionary<string, WaiterProto>();

    public static void Load(string path)
    {
        WaiterLib lib = UtilXml.Load<WaiterLib>(path);
        protoDict = new Dictionary<string, WaiterProto>();
        foreach (WaiterProto p in lib.protos)
        {
            // A repeated ID keeps the last template.
            protoDict[p.ID] = p;
        }
    }

    public static WaiterProto GetProtoById(string id)
    {
        if (protoDict.ContainsKey(id)) return protoDict[id];
        return null;
    }
}
