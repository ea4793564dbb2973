/*
 * Reads the achievement table from XML and indexes its entries by ID in a static dictionary. Each
 * Load replaces the whole dictionary, and when an ID repeats, the later entry wins.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// 成就表（只读入）
/// </summary>
public class AchievementLib
{
    public class Entry
    {
        [XmlAttribute] public string ID;
    }

    [XmlElement("achievement")] public List<Entry> entries = new List<Entry>();

    private static Dictionary<string, Entry> entryDict = new Dictionary<string, Entry>();

    public static void Load(string path)
    {
        AchievementLib lib = UtilXml.Load<AchievementLib>(path);
        entryDict = new Dictionary<string, Entry>();
        foreach (Entry e in lib.entries)
        {
            entryDict[e.ID] = e;
        }
    }
}
