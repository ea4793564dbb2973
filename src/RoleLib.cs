/*
 * Holds the role configuration read from XML: starting reputation values and a per-level table of
 * experience cost and reward. Load replaces the static configuration and rebuilds the level index,
 * which MaxLevel, getExp and getReward read. Before any Load, Conf is an empty configuration and
 * the index has no levels.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// 角色配置：初始货币、每级所需经验和升级奖励
/// </summary>
public class RoleLib
{
    public class Reputation
    {
        [XmlAttribute] public string id;
        [XmlAttribute] public long value;
    }

    public class Initialize
    {
        [XmlElement("reputation")] public List<Reputation> reputation = new List<Reputation>();
    }

    public class LevelProto
    {
        [XmlAttribute] public int level;
        /// <summary>
        /// 升到本级消耗的经验
        /// </summary>
        [XmlAttribute] public long exp;
        /// <summary>
        /// 升到本级的奖励（银鱼）
        /// </summary>
        [XmlAttribute] public long reward;
    }

    #region 配置项（xml）
    public Initialize initialize = new Initialize();
    [XmlElement("level")] public List<LevelProto> levels = new List<LevelProto>();
    #endregion

    private static RoleLib conf = new RoleLib();
    private static Dictionary<int, LevelProto> levelDict = new Dictionary<int, LevelProto>();

    public static void Load(string path)
    {
        conf = UtilXml.Load<RoleLib>(path);
        levelDict = new Dictionary<int, LevelProto>();
        foreach (LevelProto lv in conf.levels)
        {
            levelDict[lv.level] = lv;
        }
    }

    public static RoleLib Conf { get { return conf; } }

    /// <summary>
    /// 最高等级
    /// </summary>
    public static int MaxLevel
    {
        get
        {
            // Scans every key. With no levels, or only levels at or below zero, the result stays
            // 0.
            int max = 0;
            foreach (int lv in levelDict.Keys)
            {
                if (lv > max) max = lv;
            }
            return max;
        }
    }

    /// <summary>
    /// 升到level级所需经验
    /// </summary>
    public static long getExp(int level)
    {
        if (levelDict.ContainsKey(level)) return levelDict[level].exp;
        // A level missing from the table reports long.MaxValue as its cost, e.g. getExp(MaxLevel +
        // 1).
        return long.MaxValue;
    }

    /// <summary>
    /// 升到level级的奖励
    /// </summary>
    public static long getReward(int level)
    {
        if (levelDict.ContainsKey(level)) return levelDict[level].reward;
        // A missing level gives a reward of 0.
        return 0;
    }
}
