/*
 * A specialty-dish template whose level list, in star order, gives the running count needed for
 * each star and the sale price in seconds of income. Star lookups treat star n as list entry n-1
 * and clamp stars that are out of range.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// 特色菜模版：每一星级所需的累计数量和售价（当前场景多少秒的收益）
/// </summary>
public class SpeDishesProto
{
    public class LevelUp
    {
        /// <summary>
        /// 达到本星级所需的累计数量
        /// </summary>
        [XmlAttribute] public long Count;
        /// <summary>
        /// 售价：当前场景多少秒的收益
        /// </summary>
        [XmlAttribute] public int PriceTime;
    }

    [XmlAttribute] public string ID;
    [XmlAttribute] public string Name;
    [XmlAttribute] public string Pic;
    /// <summary>
    /// 描述（StringLib的id）
    /// </summary>
    [XmlAttribute] public string Des;
    /// <summary>
    /// 第i项为第i+1星
    /// </summary>
    [XmlElement("level")] public List<LevelUp> LevelUpList = new List<LevelUp>();

    /// <summary>
    /// 满星所需的数量
    /// </summary>
    public long FullNumber()
    {
        if (LevelUpList.Count == 0) return 0;
        return LevelUpList[LevelUpList.Count - 1].Count;
    }

    /// <summary>
    /// 数量对应的星级
    /// </summary>
    public int GetStarLevel(long count)
    {
        int level = 0;
        for (int i = 0; i < LevelUpList.Count; i++)
        {
            // Keeps the highest star whose threshold the count reaches, without stopping early.
            // For example, thresholds 10, 30, 60 and a count of 35 give 2; a count below 10 gives
            // 0.
            if (count >= LevelUpList[i].Count) level = i + 1;
        }
        return level;
    }

    /// <summary>
    /// 达到level星所需的数量
    /// </summary>
    public long GetCountToLevel(int level)
    {
        if (level <= 0 || LevelUpList.Count == 0) return 0;
        // Stars above the top are clamped to full star. For example, star 5 with three entries
        // reads the third entry.
        if (level > LevelUpList.Count) level = LevelUpList.Count;
        return LevelUpList[level - 1].Count;
    }

    /// <summary>
    /// level星的售价（秒）
    /// </summary>
    public int GetPriceTime(int level)
    {
        // Clamps the same way as GetCountToLevel; a zero or negative star costs 0 seconds.
        if (level <= 0 || LevelUpList.Count == 0) return 0;
        if (level > LevelUpList.Count) level = LevelUpList.Count;
        return LevelUpList[level - 1].PriceTime;
    }

    public string GetShowSprite()
    {
        return Pic;
    }
}
