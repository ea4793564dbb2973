/*
 * Loads the quest table from XML and keys every entry by ID in a static dictionary that is
 * replaced on each Load.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// 任务表（只读入）
/// </summary>
public class QuestLib
{
    public class Entry
    {
        [XmlAttribute] public string ID;
    }

    [XmlElement("quest")] public List<Entry> entries = new List<Entry>();

    private static Dictionary<string, Entry> entryDict = new Dictionary<string, Entry>();

    public static void Load(string path)
    {
        QuestLib lib = UtilXml.Load<QuestLib>(path);
        entryDict = new Dictionary<string, Entry>();
        foreach (Entry e in lib.entries)
        {
            // A missing ID attribute leaves ID null, and this indexer then throws.
            entryDict[e.ID] = e;
        }
    }
}
