/*
 * Reads customer templates and a drop table from XML. Templates are indexed by ID, and the drop
 * entries are kept in file order. RandomDropCurrentId picks one drop entry by weight on each call
 * and returns an empty string when nothing drops.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// 顾客表，以及顾客离开时的掉落
/// </summary>
public class CustomerLib
{
    /// <summary>
    /// 掉落项：货币id（空为不掉落）和权重
    /// </summary>
    public class DropProto
    {
        [XmlAttribute] public string CurrentID = string.Empty;
        [XmlAttribute] public int Weight;
    }

    [XmlElement("customer")] public List<CustomerProto> protos = new List<CustomerProto>();
    [XmlElement("drop")] public List<DropProto> drops = new List<DropProto>();

    private static Dictionary<string, CustomerProto> protoDict = new Dictionary<string, CustomerProto>();
    private static List<DropProto> dropList = new List<DropProto>();

    public static void Load(string path)
    {
        CustomerLib lib = UtilXml.Load<CustomerLib>(path);
        protoDict = new Dictionary<string, CustomerProto>();
        foreach (CustomerProto p in lib.protos)
        {
            protoDict[p.ID] = p;
        }
        // Keeps the file order, which the weighted draw walks entry by entry.
        dropList = lib.drops;
    }

    public static CustomerProto GetProtoById(string id)
    {
        if (protoDict.ContainsKey(id)) return protoDict[id];
        return null;
    }

    /// <summary>
    /// 按权重随机一个掉落货币
    /// </summary>
    /// <returns>货币id，不掉落时为空</returns>
    public static string RandomDropCurrentId()
    {
        int total = 0;
        foreach (DropProto d in dropList) total += d.Weight;
        if (total <= 0) return string.Empty;

        // rnd runs from 0 to total-1. With entries weighted 1 (empty currency) and 3, rnd 0
        // returns the empty ID, meaning no drop, and rnd 1–3 return the second entry's currency.
        int rnd = UnityEngine.Random.Range(0, total);
        foreach (DropProto d in dropList)
        {
            if (rnd < d.Weight) return d.CurrentID;
            rnd -= d.Weight;
        }
        return string.Empty;
    }
}
