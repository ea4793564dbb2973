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
        [XmlAttribute] public string Name;
        [XmlAttribute] public long Target;
        [XmlAttribute] public long Reward;
    }

    [XmlElement("quest")] public List<Entry> entries = new List<Entry>();

    private static Dictionary<string, Entry> entryDict = new Dictionary<string, Entry>();

    public static void Load(string path)
    {
        QuestLib lib = UtilXml.Load<QuestLib>(path);
        entryDict = new Dictionary<string, Entry>();
        foreach (Entry e in lib.entries)
        {
            entryDict[e.ID] = e;
        }
    }

    /// <summary>
    /// id - 条目
    /// </summary>
    public static Dictionary<string, Entry> Entries { get { return entryDict; } }
}
