/*
 * Describes one map level as loaded from XML: its scene, customer, dish, staff and table lists,
 * plus per-level tables for waiters, chefs and marketing. Level numbers are 1-based, so entry i of
 * a level table describes level i+1. Lookup helpers clamp out-of-range levels to the nearest
 * entry, while upgrade costs return 0 at or past the last level, so a maxed level reports no cost.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// 地图（关卡）模版：场景、顾客、菜品、员工，以及服务员/厨师/营销每一级的配置
/// </summary>
public class MapLevelProto
{
    #region 子项
    /// <summary>
    /// 桌子解锁消耗，第i项为第i张桌子
    /// </summary>
    public class TableUnlock
    {
        [XmlAttribute] public int Consume;
    }

    /// <summary>
    /// 货币消耗（开宝箱、热度加速）
    /// </summary>
    public class CurrentCost
    {
        [XmlAttribute] public string CurrentID;
        [XmlAttribute] public long Price;
    }

    /// <summary>
    /// 服务员/厨师的一级：人数、速度加成（%）、升到下一级的消耗（满级为0）
    /// </summary>
    public class StaffLevel
    {
        /// <summary>
        /// Count is a headcount, not a level; LvlUpPro groups consecutive levels that share it.
        /// </summary>
        [XmlAttribute] public int Count;
        [XmlAttribute] public int SpeedPct;
        [XmlAttribute] public int Consume;
    }

    /// <summary>
    /// 营销的一级：顾客产生速度加成（%）、排队上限、升到下一级的消耗（满级为0）
    /// </summary>
    public class AdLevel
    {
        [XmlAttribute] public int SpeedPct;
        [XmlAttribute] public int QueueLimit;
        [XmlAttribute] public int Consume;
    }
    #endregion

    #region 配置项（xml）
    [XmlAttribute] public string ID;
    /// <summary>
    /// 名字（StringLib的id）
    /// </summary>
    [XmlAttribute] public string Name;
    /// <summary>
    /// 场景预制件名（Prefabs/Scenes/下）
    /// </summary>
    [XmlAttribute] public string SceneId;
    /// <summary>
    /// 大胃王的顾客id
    /// </summary>
    [XmlAttribute] public string SuperEater;
    /// <summary>
    /// 热度加速时长（秒）
    /// </summary>
    [XmlAttribute] public float SuperHotTime;
    [XmlAttribute] public float InitialWaiterSpeed;
    [XmlAttribute] public float InitialCustomerSpeed;
    /// <summary>
    /// 营销0加成时顾客产生的间隔（秒）
    /// </summary>
    [XmlAttribute] public float CustomerInterval;
    /// <summary>
    /// 通关需要的角色等级
    /// </summary>
    [XmlAttribute] public int PassRoleLevel;

    /// <summary>
    /// Each list is read from the item elements under its wrapper tag, so both the array name and
    /// the item name must match the XML.
    /// </summary>
    [XmlArray("Customers"), XmlArrayItem("id")] public List<string> CustomerList = new List<string>();
    [XmlArray("Dishes"), XmlArrayItem("id")] public List<string> DishesList = new List<string>();
    [XmlArray("Waiters"), XmlArrayItem("id")] public List<string> WaiterList = new List<string>();
    [XmlArray("Chefs"), XmlArrayItem("id")] public List<string> ChefList = new List<string>();
    [XmlArray("Tables"), XmlArrayItem("table")] public List<TableUnlock> TableUnlockList = new List<TableUnlock>();
    /// <summary>
    /// Without an XML attribute these are read as child elements named after the field.
    /// </summary>
    public CurrentCost OpenChestCost = new CurrentCost();
    public CurrentCost SpeedUpCost = new CurrentCost();
    /// <summary>
    /// 第i项为第i+1级
    /// </summary>
    [XmlArray("WaiterLevels"), XmlArrayItem("level")] public List<StaffLevel> WaiterLevels = new List<StaffLevel>();
    [XmlArray("ChefLevels"), XmlArrayItem("level")] public List<StaffLevel> ChefLevels = new List<StaffLevel>();
    [XmlArray("AdLevels"), XmlArrayItem("level")] public List<AdLevel> AdLevels = new List<AdLevel>();
    #endregion

    #region 按等级取值（超出范围取最近的一级）
    static T AtLevel<T>(List<T> list, int level) where T : class
    {
        // An empty table returns null, which every public getter turns into 0.
        if (list.Count == 0) return null;
        // Clamping example: with 3 entries, level 0 reads entry 0 and level 5 reads entry 2.
        if (level < 1) level = 1;
        if (level > list.Count) level = list.Count;
        return list[level - 1];
    }

    static int UpgradeConsume<T>(List<T> list, int level, System.Func<T, int> consume) where T : class
    {
        // The last level has no next level and costs 0; with 4 levels, level 4 returns 0 and level
        // 3 returns the Consume of entry 2.
        if (level < 1 || level >= list.Count) return 0;
        return consume(list[level - 1]);
    }

    /// <summary>
    /// 距下一次人数增加的进度（0-1）
    /// </summary>
    static float LvlUpPro(List<StaffLevel> list, int level)
    {
        StaffLevel cur = AtLevel(list, level);
        if (cur == null) return 0;
        // begin and end widen outward over neighbouring levels with the same staff Count, giving
        // the run of levels that share the current headcount.
        int begin = level;
        while (begin > 1 && AtLevel(list, begin - 1).Count == cur.Count) begin--;
        int end = level;
        while (end < list.Count && AtLevel(list, end + 1).Count == cur.Count) end++;
        // Example: Counts 1, 1, 1, 2 at level 2 give begin 1 and end 3, so progress is 2/3; at
        // level 3, the end of that run, it is 1.
        return (float)(level - begin + 1) / (end - begin + 1);
    }

    /// <summary>
    /// The max level equals the number of table entries, since level n reads entry n-1.
    /// </summary>
    public int MaxWaiterLevel { get { return WaiterLevels.Count; } }
    public int MaxChefLevel { get { return ChefLevels.Count; } }
    public int MaxAdLevel { get { return AdLevels.Count; } }

    public int WaiterCount(int level)
    {
        StaffLevel lv = AtLevel(WaiterLevels, level);
        return lv == null ? 0 : lv.Count;
    }

    public int ChefCount(int level)
    {
        StaffLevel lv = AtLevel(ChefLevels, level);
        return lv == null ? 0 : lv.Count;
    }

    public int WaiterSpeedIncreasePct(int level)
    {
        StaffLevel lv = AtLevel(WaiterLevels, level);
        return lv == null ? 0 : lv.SpeedPct;
    }

    public int ChefSpeedIncreasePct(int level)
    {
        StaffLevel lv = AtLevel(ChefLevels, level);
        return lv == null ? 0 : lv.SpeedPct;
    }

    public int CustomerProSpeedIncreasePct(int level)
    {
        AdLevel lv = AtLevel(AdLevels, level);
        return lv == null ? 0 : lv.SpeedPct;
    }

    /// <summary>
    /// The queue limit clamps the same way, so a level above the table keeps the top entry's limit.
    /// </summary>
    public int QueueLimit(int level)
    {
        AdLevel lv = AtLevel(AdLevels, level);
        return lv == null ? 0 : lv.QueueLimit;
    }

    /// <summary>
    /// 从level级升级的消耗，满级为0
    /// </summary>
    public int WaiterUpgradeConsume(int level)
    {
        return UpgradeConsume(WaiterLevels, level, e => e.Consume);
    }

    public int ChefUpgradeConsume(int level)
    {
        return UpgradeConsume(ChefLevels, level, e => e.Consume);
    }

    public int AdUpgradeConsume(int level)
    {
        return UpgradeConsume(AdLevels, level, e => e.Consume);
    }

    public float WaiterLvlUpPro(int level)
    {
        return LvlUpPro(WaiterLevels, level);
    }

    public float ChefLvlUpPro(int level)
    {
        return LvlUpPro(ChefLevels, level);
    }
    #endregion
}
