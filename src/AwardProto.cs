/*
 * Describes one award template read from XML attributes and turns it into an Award. A specialty
 * award ignores ItemId and takes a specialty drawn from the player's data. Other types copy Type,
 * ItemId and Amount as configured.
 */
using System.Xml.Serialization;

/// <summary>
/// 奖励模版：类型、物品、数量和随机权重
/// </summary>
public class AwardProto
{
    [XmlAttribute] public AwardType Type = AwardType.current;
    /// <summary>
    /// 货币id（特色菜奖励时为空，随机一个特色菜）
    /// </summary>
    [XmlAttribute] public string ItemId = string.Empty;
    [XmlAttribute] public long Amount;
    [XmlAttribute] public int Weight;

    /// <summary>
    /// 生成一份奖励
    /// </summary>
    public Award MakeAward()
    {
        if (Type == AwardType.specialty)
        {
            return new Award(AwardType.specialty, GameManager.M_DataRt.PlayerData.RandomeGetASpecialty(), Amount);
        }
        return new Award(Type, ItemId, Amount);
    }
}
