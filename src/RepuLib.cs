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
        [XmlAttribute] public int Level;
        [XmlAttribute] public long Value;
    }

    [XmlElement("reputation")] public List<Entry> entries = new List<Entry>();

    private static Dictionary<string, Entry> entryDict = new Dictionary<string, Entry>();

    public static void Load(string path)
    {
        RepuLib lib = UtilXml.Load<RepuLib>(path);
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
