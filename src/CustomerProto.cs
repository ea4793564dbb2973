using System.Xml.Serialization;

/// <summary>
/// 顾客模版
/// </summary>
public class CustomerProto
{
    /// <summary>
    /// Each public field maps to an XML attribute of the same name when serialized.
    /// </summary>
    [XmlAttribute] public string ID;
    /// <summary>
    /// 预制件名
    /// </summary>
    [XmlAttribute] public string Sprite;
    /// <summary>
    /// 大胃王（不走普通的吃饭流程）
    /// </summary>
    [XmlAttribute] public bool Fat;
    /// <summary>
    /// 吃饭时长（秒）
    /// </summary>
    [XmlAttribute] public float EatTime;
}
