using System.Xml.Serialization;

/// <summary>
/// 厨师模版
/// </summary>
public class ChefProto
{
    [XmlAttribute] public string ID;
    /// <summary>
    /// 预制件名
    /// </summary>
    [XmlAttribute] public string Sprite;
}
