/*
 * Reads an event table from XML and indexes its entries by ID in a static dictionary that each
 * Load builds anew.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// 事件表（只读入）
/// </summary>
public class OnEventLib
{
    public class Entry
    {
        [XmlAttribute] public string ID;
    }

    [XmlElement("event")] public List<Entry> entries = new List<Entry>();

    private static Dictionary<string, Entry> entryDict = new Dictionary<string, Entry>();

    public static void Load(string path)
    {
        OnEventLib lib = UtilXml.Load<OnEventLib>(path);
        entryDict = new Dictionary<string, Entry>();
        foreach (Entry e in lib.entries)
        {
            // A repeated ID keeps the last entry.
            entryDict[e.ID] = e;
        }
    }
}
