using System.Xml.Serialization;

/// <summary>
/// 商店商品：用金鱼购买一段时间的收益
/// </summary>
public class MerchandiseProto
{
    [XmlAttribute] public string ID;
    /// <summary>
    /// 价格（金鱼）
    /// </summary>
    [XmlAttribute] public long Price;
    /// <summary>
    /// 兑换多少秒的收益
    /// </summary>
    [XmlAttribute] public long ConversionTime;
}
