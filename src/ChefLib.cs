/*
 * Reads chef templates from XML and indexes them by ID in a static dictionary that each Load
 * replaces. GetProtoById returns null for an ID that was not loaded, so callers must check the
 * result.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// 厨师表
/// </summary>
public class ChefLib
{
    [XmlElement("chef")] public List<ChefProto> protos = new List<ChefProto>();

    private static Dictionary<string, ChefProto> protoDict = new Dictionary<string, ChefProto>();

    public static void Load(string path)
    {
        ChefLib lib = UtilXml.Load<ChefLib>(path);
        protoDict = new Dictionary<string, ChefProto>();
        foreach (ChefProto p in lib.protos)
        {
            protoDict[p.ID] = p;
        }
    }

    public static ChefProto GetProtoById(string id)
    {
        if (protoDict.ContainsKey(id)) return protoDict[id];
        return null;
    }
}
