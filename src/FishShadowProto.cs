using System.Collections.Generic;
using System.Xml.Serialization;
using Google.Protobuf.Collections;

/// <summary>
/// 鱼影子模版：影子预制件、可能钓上的鱼、爆炸（河豚）概率和奖励
/// </summary>
public class FishShadowProto
{
    [XmlAttribute] public string ID;
    /// <summary>
    /// 影子预制件名
    /// </summary>
    [XmlAttribute] public string Prefab;
    /// <summary>
    /// 爆炸概率（%）
    /// </summary>
    [XmlAttribute] public int BoomPct;
    /// <summary>
    /// 每钓一次累加的爆炸率（%）
    /// </summary>
    [XmlAttribute] public int BoomRateIncrement;
    /// <summary>
    /// 奖励组（AwardLib的id）
    /// </summary>
    [XmlAttribute] public string AwardListId;
    /// <summary>
    /// 可能钓上的鱼的预制件名
    /// </summary>
    [XmlElement("fish")] public List<string> Fishes = new List<string>();

    [XmlIgnore]
    public RepeatedField<AwardProto> AwardList { get { return AwardLib.GetAwardListById(AwardListId); } }

    /// <summary>
    /// 随机一条鱼的预制件名
    /// </summary>
    public string GetFishSprite()
    {
        if (Fishes.Count == 0) return string.Empty;
        return Fishes[UnityEngine.Random.Range(0, Fishes.Count)];
    }
}
