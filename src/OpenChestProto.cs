using System.Xml.Serialization;
using Google.Protobuf.Collections;

/// <summary>
/// 开宝箱配置：开出第二份奖励的概率和奖励组
/// </summary>
public class OpenChestProto
{
    /// <summary>
    /// 开出第二份的概率（%）
    /// </summary>
    [XmlAttribute] public int ChanceSecond;
    /// <summary>
    /// 奖励组（AwardLib的id）
    /// </summary>
    [XmlAttribute] public string AwardListId;

    [XmlIgnore]
    public RepeatedField<AwardProto> AwardList { get { return AwardLib.GetAwardListById(AwardListId); } }
}
