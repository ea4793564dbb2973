/*
 * Holds one dish template: an unlock cost and a per-level list in which item i is level i+1. Price
 * and sprite lookups clamp the level into the list's range. The level-up cost instead treats level
 * 0 as locked and the last level as maxed.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// 菜品模版：解锁消耗，每级的售价、图片和升到下一级的消耗
/// </summary>
public class DishesProto
{
    public class LevelUp
    {
        [XmlAttribute] public int Price;
        [XmlAttribute] public string Sprite;
        /// <summary>
        /// 从本级升到下一级的消耗，最高级为0
        /// </summary>
        [XmlAttribute] public int Consume;
    }

    [XmlAttribute] public string ID;
    [XmlAttribute] public int UnlockCost;
    /// <summary>
    /// 第i项为第i+1级
    /// </summary>
    [XmlElement("level")] public List<LevelUp> LevelUpList = new List<LevelUp>();

    /// <summary>
    /// Clamps the level. With 3 levels, level 0 reads item 0 and level 5 reads item 2; an empty
    /// list gives null.
    /// </summary>
    LevelUp GetLevel(int level)
    {
        if (LevelUpList.Count == 0) return null;
        if (level < 1) level = 1;
        if (level > LevelUpList.Count) level = LevelUpList.Count;
        return LevelUpList[level - 1];
    }

    /// <summary>
    /// 从level级升级的消耗：0级为解锁消耗，满级为0
    /// </summary>
    public int GetLevelUpConsume(int level)
    {
        if (level <= 0) return UnlockCost;
        // With 3 levels, level 2 returns item 1's Consume, and level 3 or higher returns 0.
        if (level >= LevelUpList.Count) return 0;
        return LevelUpList[level - 1].Consume;
    }

    public string GetSprite(int level)
    {
        LevelUp lv = GetLevel(level);
        return lv == null ? string.Empty : lv.Sprite;
    }

    /// <summary>
    /// level级的售价，未解锁为0
    /// </summary>
    public int GetPrice(int level)
    {
        // Level 0 and below price at 0. GetSprite instead clamps them up to level 1.
        if (level <= 0) return 0;
        LevelUp lv = GetLevel(level);
        return lv == null ? 0 : lv.Price;
    }
}
