using System.Xml.Serialization;

/// <summary>
/// 货币模版
/// </summary>
public class CurrentProto
{
    [XmlAttribute] public string ID;
    /// <summary>
    /// ui图集中的图标名
    /// </summary>
    [XmlAttribute] public string Sprite;
}
