/*
 * Loads specialty dishes grouped in XML and builds three static indexes on each Load: groups by
 * ID, each group's dishes by ID, and all dishes by ID across groups. GetProtoById and
 * GetDishGroupById return null for unknown IDs instead of throwing.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// 特色菜表：分组 - 特色菜
/// </summary>
public class SpeDishesLib
{
    [XmlElement("group")] public List<SpeDishesGroupProto> groups = new List<SpeDishesGroupProto>();

    private static Dictionary<string, SpeDishesGroupProto> groupDict = new Dictionary<string, SpeDishesGroupProto>();
    private static Dictionary<string, Dictionary<string, SpeDishesProto>> protoDishes = new Dictionary<string, Dictionary<string, SpeDishesProto>>();
    private static Dictionary<string, SpeDishesProto> protoDict = new Dictionary<string, SpeDishesProto>();

    public static void Load(string path)
    {
        SpeDishesLib lib = UtilXml.Load<SpeDishesLib>(path);
        groupDict = new Dictionary<string, SpeDishesGroupProto>();
        protoDishes = new Dictionary<string, Dictionary<string, SpeDishesProto>>();
        protoDict = new Dictionary<string, SpeDishesProto>();
        foreach (SpeDishesGroupProto g in lib.groups)
        {
            groupDict[g.ID] = g;
            Dictionary<string, SpeDishesProto> dishes = new Dictionary<string, SpeDishesProto>();
            foreach (SpeDishesProto p in g.Dishes)
            {
                dishes[p.ID] = p;
                // A dish ID used in two groups stays in both group maps, but in this flat index
                // the later group's dish wins.
                protoDict[p.ID] = p;
            }
            // A repeated group ID replaces the earlier group's dish map, while that group's dishes
            // stay in the flat index.
            protoDishes[g.ID] = dishes;
        }
    }

    /// <summary>
    /// 分组id - (特色菜id - 模版)
    /// </summary>
    public static Dictionary<string, Dictionary<string, SpeDishesProto>> ProtoDishes { get { return protoDishes; } }

    public static SpeDishesProto GetProtoById(string id)
    {
        if (protoDict.ContainsKey(id)) return protoDict[id];
        return null;
    }

    public static SpeDishesGroupProto GetDishGroupById(string id)
    {
        if (groupDict.ContainsKey(id)) return groupDict[id];
        return null;
    }
}
