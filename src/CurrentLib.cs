/*
 * Reads currency templates from XML and indexes them by ID in a static dictionary that each Load
 * replaces. Before Load runs, the dictionary is empty, so every lookup returns null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// 货币表
/// </summary>
public class CurrentLib
{
    [XmlElement("current")] public List<CurrentProto> currents = new List<CurrentProto>();

    private static Dictionary<string, CurrentProto> protoDict = new Dictionary<string, CurrentProto>();

    public static void Load(string path)
    {
        CurrentLib lib = UtilXml.Load<CurrentLib>(path);
        protoDict = new Dictionary<string, CurrentProto>();
        foreach (CurrentProto p in lib.currents)
        {
            protoDict[p.ID] = p;
        }
    }

    public static CurrentProto GetProtoById(string id)
    {
        if (protoDict.ContainsKey(id)) return protoDict[id];
        return null;
    }
}
