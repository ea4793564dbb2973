using System.Xml.Serialization;

/// <summary>
/// 服务员模版
/// </summary>
public class WaiterProto
{
    [XmlAttribute] public string ID;
    /// <summary>
    /// 预制件名
    /// </summary>
    [XmlAttribute] public string Sprite;
}
