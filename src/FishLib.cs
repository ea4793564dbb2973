/*
 * Deserialises the fish shadow table from XML and rebuilds two static lookups: shadow protos by
 * id, and starting shadow counts by proto id. Load replaces both dictionaries, so any lookup made
 * before it sees empty tables.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// 鱼影子表和钓鱼开始时各种影子的数量
/// </summary>
public class FishLib
{
    public class InitNum
    {
        [XmlAttribute] public string ID;
        [XmlAttribute] public long Num;
    }

    [XmlElement("shadow")] public List<FishShadowProto> protos = new List<FishShadowProto>();
    [XmlElement("init")] public List<InitNum> inits = new List<InitNum>();

    private static Dictionary<string, FishShadowProto> protoDict = new Dictionary<string, FishShadowProto>();
    private static Dictionary<string, long> initFishShadowNum = new Dictionary<string, long>();

    public static void Load(string path)
    {
        FishLib lib = UtilXml.Load<FishLib>(path);
        protoDict = new Dictionary<string, FishShadowProto>();
        foreach (FishShadowProto p in lib.protos)
        {
            // Indexer assignment means a duplicate id keeps the last entry instead of throwing.
            protoDict[p.ID] = p;
        }
        initFishShadowNum = new Dictionary<string, long>();
        foreach (InitNum n in lib.inits)
        {
            initFishShadowNum[n.ID] = n.Num;
        }
    }

    /// <summary>
    /// 影子模版id - 初始数量
    /// </summary>
    public static Dictionary<string, long> InitFishShadowNum { get { return initFishShadowNum; } }

    public static FishShadowProto GetProtoById(string id)
    {
        // An unknown id returns null, so callers must check the result.
        if (protoDict.ContainsKey(id)) return protoDict[id];
        return null;
    }
}
