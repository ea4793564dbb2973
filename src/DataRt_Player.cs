/*
 * Holds the player's runtime state: level, experience, total earnings, currency balances by id,
 * specialty dish counts and a daily chef speed-up budget. InitData builds a fresh state from
 * config, or LoadData copies one from a RecordPlayer record; both register maps with MapLevelLib.
 * Most money, specialty and experience changes call GameManager.M_DataRt.save() right away, but
 * SetPlayerLevel, ResetSpecialCurrent, the speed-up methods and the map list methods don't.
 * Currencies used for the newest map's chest and speed-up costs are capped at those prices.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 玩家数据，主要是存玩家的等级、经验、货币、特色菜和加速等数据.
/// </summary>
public class DataRt_Player
{
    /// <summary>
    /// Balance per currency id. Ids missing here make GetMoneyAmount return -1 and AddMoney and
    /// ConsumeMoney do nothing.
    /// </summary>
    public Dictionary<string,long> currentAmount = new Dictionary<string,long>();
    public List<MapLevelRt> mapList = new List<MapLevelRt>();
    /// <summary>
    /// Count per specialty id, clamped to the proto's FullNumber in AddSpecialty; star levels are
    /// derived from it.
    /// </summary>
    Dictionary<string,long> specialtyCounts = new Dictionary<string, long>();

    private int roleLevel;
    private long roleExp;
    private long allEarnings;
    bool guidePlayed;


    //speedup
    public int chefSpeedUpChanceLeft;//剩余免费次数
    public float chefSpeedUpTimeLeft;  // 剩余加速时长
    /// <summary>
    /// Accumulated in ChargeChefSpeedUp up to GameConfig.PressSpeedUp_ChargeTime, then reset to 0.
    /// </summary>
    public float chefSpeedUpChargeTime;


    public void InitData()
    {
        roleLevel = 1;
        roleExp = 0;
        allEarnings = 0;
        ResetPressSpeedUpData();

        foreach (var item in RoleLib.Conf.initialize.reputation)
        {
           // Dictionary.Add throws if the reputation list repeats an id.
           currentAmount.Add(item.id,item.value);
        }

        //食物食材，在mapLevelRT中新进入时创建
        MapLevelLib.AddRt(new MapLevelRt(MapLevelLib.GetProtoIdByUnlockOrder(0)));
    }



    public void LoadData(RecordPlayer player)
    {
        roleLevel = player.roleLevel;
        roleExp = player.roleExp;
        allEarnings = player.totalMoney;
        guidePlayed = player.guidePlayed;

        for (int i = 0; i < player.specialtyLevel.specialtyKey.Count; i++)
        {
            string id = player.specialtyLevel.specialtyKey[i];
            long count = player.specialtyLevel.specialtyCount[i];
            // Keys and counts are paired by index, so specialtyCount must be at least as long as
            // specialtyKey. A repeated key makes Add throw.
            specialtyCounts.Add(id, count);
        }

        for (int i = 0; i < player.mapList.Count; i++)
        {
            MapLevelRt mapLevelRt = new MapLevelRt(player.mapList[i]);
            MapLevelLib.AddRt(mapLevelRt);
        }

        // Indexer assignment rather than Add, so loaded balances overwrite existing entries or add
        // new ones.
        for (int i = 0; i < player.currentAmount.currentId.Count; i++)
        {
            string id = player.currentAmount.currentId[i];
            long count = player.currentAmount.amount[i];
            currentAmount[id] = count;
        }

        //press speed up
        chefSpeedUpChanceLeft = player.chefSpeedUpChanceLeft;
        chefSpeedUpTimeLeft = player.chefSpeedUpTimeLeft;
        chefSpeedUpChargeTime = player.chefSpeedUpChargeTime;

        //每天重置speedup
        long curStamp = Util_Normal.GetTimeStamp();
        long secondsPerDay = 24 * 60 * 60;
        // Resets when a full day has passed or the day index (stamp / 86400) changed. Example:
        // last exit 86399 and now 86401 differ by only 2, but the day indexes are 0 and 1, so the
        // budget resets.
        if (curStamp-player.lastExitTime >= secondsPerDay || curStamp/secondsPerDay != player.lastExitTime/secondsPerDay)
        {
            ResetPressSpeedUpData();
        }
    }

    public void ResetPressSpeedUpData()
    {
        // One free chance is treated as already loaded into the time left. Example: FreeChance 3
        // gives 2 chances left plus one full SingleTime.
        chefSpeedUpChanceLeft = GameConfig.PressSpeedUp_FreeChance - 1;
        chefSpeedUpTimeLeft = GameConfig.PressSpeedUp_SingleTime;
        chefSpeedUpChargeTime = 0;
    }

    public long AllEarnings
    {
        get
        {
            return allEarnings;
        }
        set
        {
            allEarnings = value;
        }
    }
    public bool GuidePlayed
    {
        get
        {
            return guidePlayed;
        }
    }

    public long OfflineReawrd
    {
        get;set;
    }

    public int Level
    {
        get
        {
            return roleLevel;
        }
        set
        {
            roleLevel = value;
        }
    }

    public long Exp
    {
        get
        {
            return roleExp;
        }
        set
        {
            roleExp = value;
        }
    }

    public int ChefSpeedUpChanceLeft
    {
        get
        {
            return chefSpeedUpChanceLeft;
        }
    }
    public float ChefSpeedUpTimeLeft
    {
        get
        {
            return chefSpeedUpTimeLeft;
        }
    }
    public bool IsChargingChefSpeedUpTime
    {
        get
        {
            // Charging means the current time is used up but chances remain.
            return chefSpeedUpChanceLeft > 0 && chefSpeedUpTimeLeft <= 0;
        }
    }
    public bool AllChefSpeedUpTimeCost
    {
        get
        {
            return chefSpeedUpChanceLeft <= 0 && chefSpeedUpTimeLeft <= 0;
        }
    }
    public float ChefSpeedUpProcess // 0 --> 1
    {
        get
        {
            // Example: SingleTime 10 and 2.5 left gives 0.75.
            return 1 - ChefSpeedUpTimeLeft / GameConfig.PressSpeedUp_SingleTime;
        }
    }
    public Dictionary<string, long> SpecialtyCount
    {
        get
        {
            return specialtyCounts;
        }
    }


    public void OnGuidePlayed()
    {
        guidePlayed = true;
    }

    //货币系统

    public long GetMoneyAmount(string currentId)
    {
        if (currentAmount.ContainsKey(currentId))
        {
            return currentAmount[currentId];
        }

        // -1 marks an unknown currency, distinct from a zero balance.
        return -1;
    }

    public long AddMoney(string currentId, long dAmount)
    {
        if (currentAmount.ContainsKey(currentId))
        {
            var newestMapRt = MapLevelLib.GetNewestMapRt();


            long cap = 0;
            //特殊货币有上限
            if (currentId == newestMapRt.ProtoData.OpenChestCost.CurrentID)
            {
                cap = newestMapRt.ProtoData.OpenChestCost.Price;
            }
            else if (currentId == newestMapRt.ProtoData.SpeedUpCost.CurrentID)
            {
                cap = newestMapRt.ProtoData.SpeedUpCost.Price;
            }

            // Already at or over the cap: nothing is added, nothing is saved, and 0 is returned.
            if (cap > 0 && currentAmount[currentId] >= cap) return 0;

            //add
            currentAmount[currentId] += dAmount;
            long drop = 0;

            //超过货币上限
            if (cap > 0 && currentAmount[currentId] > cap)
            {
                // Example: cap 100, balance 90, add 30 gives 120, so drop is 20, the balance
                // becomes 100 and the method returns 10.
                drop = currentAmount[currentId] - cap;
                currentAmount[currentId] = cap;   
            }

            //更改同时赚取的总金币
            if (currentId == DishesLib.BillingCurrency)// 金币
            {
                // The full dAmount is added to the total, not dAmount - drop.
                AllEarnings += dAmount;
            }

            GameManager.M_DataRt.save();
            return dAmount-drop;
        }


        return 0;
    }

    public void AddSpecialty(string specialtyId, long amount)
    {
        if (!specialtyCounts.ContainsKey(specialtyId))
        {
            specialtyCounts.Add(specialtyId, 0);
        }
        specialtyCounts[specialtyId] += amount;

        SpeDishesProto myProto = SpeDishesLib.GetProtoById(specialtyId);
        // FullNumber acts as the maximum count for the dish.
        if (specialtyCounts[specialtyId] > myProto.FullNumber())
            specialtyCounts[specialtyId] = myProto.FullNumber();
        GameManager.M_DataRt.save();
    }

    public bool ConsumeMoney(string currentId, long damount)
    {
        if (currentAmount.ContainsKey(currentId))
        {
            // Insufficient balance returns false and leaves it unchanged; there is no partial
            // spend.
            if (currentAmount[currentId] >= damount)
            {
                currentAmount[currentId] -= damount;
                GameManager.M_DataRt.save();
                return true;
            }
        }

        return false;
    }



    //ui设置

    public void SetPlayerLevel(int level)
    {
        roleLevel = level;
    }

    public void AddExp(long addExp)
    {
        roleExp += addExp;
        GameManager.M_DataRt.save();
    }
    public bool CostExp(long exp)
    {
        // Same rule as ConsumeMoney: all or nothing.
        if (roleExp >= exp)
        {
            roleExp -= exp;
            GameManager.M_DataRt.save();
            return true;
        }

        return false;
    }

    public void AddMap(MapLevelRt newMap)
    {
        if (!mapList.Contains(newMap))
        {
            mapList.Add(newMap);
        }
    }
    public void DelMap(MapLevelRt map)
    {
        if (mapList.Contains(map))
        {
            mapList.Remove(map);
        }
    }

    public int GetSpecialtyLevel(string id)
    {
        if (specialtyCounts.ContainsKey(id))
        {
            return SpeDishesLib.GetProtoById(id).GetStarLevel(specialtyCounts[id]);
        }
        return 0;
    }

    public long GetSpecialtyCount(string id)
    {
        if (specialtyCounts.ContainsKey(id))
        {
            return specialtyCounts[id];            
        }
        return 0;
    }
    /// <summary>
    /// 得到已解锁的
    /// </summary>
    /// <returns> value > 0 </returns>
    public List<string> GetUnlockSpecialtyIds()
    {
        List<string> ret = new List<string>();
        foreach (var item in specialtyCounts)
        {
            // Entries with a count of 0 can exist, because AddSpecialty creates the key before
            // adding the amount.
            if (item.Value > 0)
            {
                ret.Add(item.Key);
            }
        }
        return ret;
    }

    public string RandomeGetASpecialty()
    {
        List<string> ret = new List<string>();
        foreach (var group in SpeDishesLib.ProtoDishes)
        {
            foreach (var dish in group.Value)
            {
                // A dish is a candidate when it is absent or still below its FullNumber; the same
                // test drives SpecialtyFull.
                if (!specialtyCounts.ContainsKey(dish.Key) || specialtyCounts[dish.Key] < dish.Value.FullNumber())
                {
                    ret.Add(dish.Key);
                }
            }
        }
        if (ret.Count > 0)
        {
            return ret[UnityEngine.Random.Range(0, ret.Count)];
        }
        // Empty string when every dish is full, the same case in which SpecialtyFull returns true.
        return string.Empty;
    }

    public bool SpecialtyFull()
    {
        foreach (var group in SpeDishesLib.ProtoDishes)
        {
            foreach (var dish in group.Value)
            {
                if (!specialtyCounts.ContainsKey(dish.Key) || specialtyCounts[dish.Key] < dish.Value.FullNumber())
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// 货币数量超过上限时，重置为上限
    /// </summary>

    public void ResetSpecialCurrent()
    {
        var newestMapRt = MapLevelLib.GetNewestMapRt();
        if (newestMapRt != null)
        {
            string currentSpeedUp = newestMapRt.ProtoData.SpeedUpCost.CurrentID;
            long numSpeedUp = newestMapRt.ProtoData.SpeedUpCost.Price;
            // The indexer throws KeyNotFoundException if the cost currency is not in
            // currentAmount.
            if (currentAmount[currentSpeedUp] > numSpeedUp)
                currentAmount[currentSpeedUp] = numSpeedUp;

            string currentOpenChest = newestMapRt.ProtoData.OpenChestCost.CurrentID;
            long numOpenChest = newestMapRt.ProtoData.OpenChestCost.Price;
            if (currentAmount[currentOpenChest] > numOpenChest)
                currentAmount[currentOpenChest] = numOpenChest;
        }
    }

    public bool ConsumeChefSpeedUpTime(float dtime)
    {
        // Returns false once the time runs out and clamps it to 0.
        chefSpeedUpTimeLeft -= dtime;
        if (chefSpeedUpTimeLeft <= 0)
        {
            chefSpeedUpTimeLeft = 0;
            return false;
        }
        return true;
    }

    public void ConsumeChefSpeedUpChanceForTime()
    {
        if (chefSpeedUpChanceLeft > 0)
        {
            chefSpeedUpChanceLeft -= 1;
            // Adds to whatever time remains instead of replacing it.
            chefSpeedUpTimeLeft += GameConfig.PressSpeedUp_SingleTime;
        }
    }

    public float ChargeChefSpeedUp(float dtime)
    {
        chefSpeedUpChargeTime += dtime;
        if (chefSpeedUpChargeTime >= GameConfig.PressSpeedUp_ChargeTime)
        {
            chefSpeedUpChargeTime = 0;
            // Returns 1 when a charge completes, otherwise the fraction. Example: ChargeTime 20
            // with 5 accumulated gives 0.25. Time past the threshold is discarded by the reset.
            return 1;
        }
        return chefSpeedUpChargeTime / GameConfig.PressSpeedUp_ChargeTime;
    }
}
