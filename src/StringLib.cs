/*
 * Loads display text from XML into a static id-to-text map that is rebuilt on each Load.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// 文本表：id - 显示文本
/// </summary>
public class StringLib
{
    public class StringProto
    {
        [XmlAttribute] public string id;
        [XmlAttribute] public string value;
    }

    [XmlElement("string")] public List<StringProto> strings = new List<StringProto>();

    private static Dictionary<string, string> stringDict = new Dictionary<string, string>();

    public static void Load(string path)
    {
        StringLib lib = UtilXml.Load<StringLib>(path);
        stringDict = new Dictionary<string, string>();
        foreach (StringProto s in lib.strings)
        {
            // A repeated id keeps the last value. An absent value attribute stores null, which
            // GetString then returns as is.
            stringDict[s.id] = s.value;
        }
    }

    /// <summary>
    /// 取文本，没有配置时返回id本身
    /// </summary>
    public static string GetString(string id)
    {
        if (stringDict.ContainsKey(id)) return stringDict[id];
        return id;
    }
}
