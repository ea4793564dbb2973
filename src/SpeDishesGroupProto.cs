/*
 * One specialty-dish group from XML: its ID, its name and the dish templates listed under it.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// 特色菜分组
/// </summary>
public class SpeDishesGroupProto
{
    [XmlAttribute] public string ID;
    [XmlAttribute] public string Name;
    [XmlElement("dish")] public List<SpeDishesProto> Dishes = new List<SpeDishesProto>();
}
