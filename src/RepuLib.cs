/*
 * Loads the reputation table from XML and indexes its entries by ID in a static dictionary that
 * every Load builds anew.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// 声望表（只读入）
/// </summary>
public class RepuLib
{
    public class Entry
    {
        [XmlAttribute] public string ID;
    }

    [XmlElement("reputation")] public List<Entry> entries = new List<Entry>();

    private static Dictionary<string, Entry> entryDict = new Dictionary<string, Entry>();

    public static void Load(string path)
    {
        RepuLib lib = UtilXml.Load<RepuLib>(path);
        // Built anew so that an earlier load's entries never linger.
        entryDict = new Dictionary<string, Entry>();
        foreach (Entry e in lib.entries)
        {
            entryDict[e.ID] = e;
        }
    }
}
