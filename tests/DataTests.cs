/*
 * Checks the loaded data tables and the per-map runtime record without starting the game.
 * LoadTables calls GameManager_Database's private static loadDataXml by reflection, after which
 * the static libraries answer lookups. The first test checks fixed ids and orders and that ids
 * named in one table resolve in another. The other tests build MapLevelRt objects and check
 * upgrade caps, dish and specialty level lookups, income and the ad chef speed-up.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class DataTests
{
    // the tables as GameManager_Database.Init loads them, without the rest of the start
    internal static void LoadTables()
    {
        Frame.Reset();
        // The method is private and static, so it is found with NonPublic and Static binding flags
        // and invoked with no target and no arguments. If it were renamed, GetMethod would return
        // null and the call would throw.
        typeof(GameManager_Database).GetMethod("loadDataXml", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
    }

    // Every table loads from its shipped file, and every id one table names is found in the table it points to.
    [Fact]
    public void TablesLoadFromShippedFilesAndTheirIdsResolve()
    {
        LoadTables();

        Assert.Equal(new[] { "schoolGate", "schoolPlayground", "oldStreet" }, MapLevelLib.UnlockOrder);
        // The first two maps share scene 0 and the third is on scene 1. The next-map test in
        // BarTests depends on this mix of same-scene and new-scene transitions.
        Assert.Equal(new[] { 0, 0, 1 }, MapLevelLib.UnlockOrder.Select(MapLevelLib.GetSceneOrder));
        Assert.Equal("silver_fish", MapLevelLib.UpgradeCurrency);
        Assert.Equal("silver_fish", DishesLib.BillingCurrency);

        // Every chest cost and speed-up cost must be paid in a currency from the initial
        // reputation list.
        List<string> initial = RoleLib.Conf.initialize.reputation.Select(r => r.id).ToList();
        foreach (string id in MapLevelLib.UnlockOrder)
        {
            MapLevelProto map = MapLevelLib.GetProtoById(id);
            // StringLib returns something other than the key itself, which shows that the name key
            // has a string entry.
            Assert.NotEqual(StringLib.GetString(map.Name), map.Name);
            Assert.True(map.DishesList.Count >= 4, id);
            Assert.All(map.DishesList, d => Assert.NotNull(DishesLib.GetProtoById(d)));
            // Regular customers are never fat, while each map's super eater must be.
            Assert.All(map.CustomerList, c => Assert.False(CustomerLib.GetProtoById(c).Fat));
            Assert.True(CustomerLib.GetProtoById(map.SuperEater).Fat);
            Assert.All(map.WaiterList, w => Assert.NotNull(WaiterLib.GetProtoById(w)));
            Assert.All(map.ChefList, c => Assert.NotNull(ChefLib.GetProtoById(c)));
            // Each map's first table costs nothing.
            Assert.Equal(0, map.TableUnlockList[0].Consume);
            foreach (MapLevelProto.CurrentCost cost in new[] { map.OpenChestCost, map.SpeedUpCost })
            {
                Assert.NotNull(CurrentLib.GetProtoById(cost.CurrentID));
                Assert.Contains(cost.CurrentID, initial);
            }
        }
        Assert.Equal(new[] { "silver_fish", "gold_fish", "hairball", "catmint" }, initial);

        // This compares the keys in enumeration order, so the dictionary's order must match too.
        Assert.Equal(new[] { "fish_small", "fish_mid", "fish_big", "fish_ball" }, FishLib.InitFishShadowNum.Keys);
        foreach (string shadow in FishLib.InitFishShadowNum.Keys)
        {
            FishShadowProto fish = FishLib.GetProtoById(shadow);
            Assert.StartsWith("Prefab_FishShadow", fish.Prefab);
            Assert.StartsWith("Prefab_", fish.GetFishSprite());
            Assert.NotEmpty(fish.AwardList);
        }
        Assert.NotEmpty(ShopLib.DataOpenChest.AwardList);
        Assert.All(ShopLib.MerchandiseDict.Values, m => Assert.True(m.Price > 0 && m.ConversionTime >= 60));
        Assert.Equal(2, SpeDishesLib.ProtoDishes.Count);
        Assert.Equal("烧烤大餐", SpeDishesLib.GetDishGroupById("bbq").Name);
        Assert.NotEqual("Str_newhand_1_des", StringLib.GetString("Str_newhand_1_des"));

        Assert.True(GameConfig.OfflineIncomeTime_Max > 0 && GameConfig.PressSpeedUp_FreeChance > 0);
        // 15 * 60 = 900 seconds for one ad speed-up.
        Assert.Equal(15 * 60f, GameConfig.PressSpeedUp_SingleTimeAD);
        Assert.True(RoleLib.MaxLevel > MapLevelLib.GetProtoById("oldStreet").PassRoleLevel);
    }

    // A new map has its first dish, one table and level 1 everywhere; upgrades stop at their max, where the next one costs nothing.
    [Fact]
    public void MapUpgradesStopAtTheirMax()
    {
        LoadTables();
        MapLevelRt rt = new MapLevelRt("schoolGate");
        MapLevelProto proto = rt.ProtoData;
        Assert.Equal(new[] { "dish_meat" }, rt.GetUnlockDishId());
        Assert.Equal(1, rt.TableNumUnlocked);
        Assert.Equal(proto.WaiterCount(1), rt.WaiterNumUnlocked);

        // Twenty rounds of every upgrade go past each maximum. Every count has to stop at its cap,
        // and at the cap the next consume reads 0.
        for (int i = 0; i < 20; i++)
        {
            rt.UpgradeWaiter();
            rt.UpgradeChef();
            rt.UpgradeMarketing();
            rt.UnlockTable();
            rt.UpgradeDish(1);
        }
        Assert.Equal(proto.MaxWaiterLevel, rt.WaiterLevel);
        Assert.Equal(proto.MaxChefLevel, rt.ChefLevel);
        Assert.Equal(proto.MaxAdLevel, rt.AdLevel);
        Assert.Equal(proto.TableUnlockList.Count, rt.TableNumUnlocked);
        Assert.Equal(DishesLib.GetProtoById("dish_wing").LevelUpList.Count, rt.GetDishLevel("dish_wing"));
        Assert.Equal(0, proto.WaiterUpgradeConsume(rt.WaiterLevel));
        Assert.Equal(0, proto.ChefUpgradeConsume(rt.ChefLevel));
        Assert.Equal(0, proto.AdUpgradeConsume(rt.AdLevel));
        Assert.Equal(0, DishesLib.GetProtoById("dish_wing").GetLevelUpConsume(rt.GetDishLevel("dish_wing")));
        // counts past the max read the last level
        Assert.Equal(proto.WaiterCount(proto.MaxWaiterLevel), proto.WaiterCount(proto.MaxWaiterLevel + 1));
        // Index 2 reads the chef list's first name.
        Assert.Equal(3, rt.ChefNumUnlocked);
        Assert.Equal(proto.ChefList[0], rt.GetChefNameByIndex(2));
    }

    // Dish prices and specialty stars follow their level lists; a locked dish costs its unlock price and sells for nothing.
    [Fact]
    public void DishAndSpecialtyLevelsFollowTheirLists()
    {
        LoadTables();
        DishesProto wing = DishesLib.GetProtoById("dish_wing");
        // Level 0 is the locked state: its consume is the unlock cost and its price is 0.
        Assert.Equal(wing.UnlockCost, wing.GetLevelUpConsume(0));
        Assert.Equal(0, wing.GetPrice(0));
        Assert.True(wing.GetPrice(2) > wing.GetPrice(1));
        Assert.NotEqual(wing.GetSprite(5), wing.GetSprite(6));

        SpeDishesProto lamb = SpeDishesLib.GetProtoById("spe_lamb");
        Assert.Equal(0, lamb.GetStarLevel(0));
        // Stars rise only when a level's count is reached. One below level 2's count is still 1
        // star, and the full count gives the last level.
        Assert.Equal(1, lamb.GetStarLevel(lamb.GetCountToLevel(1)));
        Assert.Equal(1, lamb.GetStarLevel(lamb.GetCountToLevel(2) - 1));
        Assert.Equal(lamb.LevelUpList.Count, lamb.GetStarLevel(lamb.FullNumber()));
        // The price time past the last level stays equal to the last level's value.
        Assert.Equal(lamb.GetPriceTime(lamb.LevelUpList.Count), lamb.GetPriceTime(lamb.LevelUpList.Count + 1));
    }

    // Income per minute rises with dish levels and marketing; the ad chef speed-up runs out and reports it.
    [Fact]
    public void IncomeRisesWithUpgradesAndTheAdSpeedUpRunsOut()
    {
        LoadTables();
        MapLevelRt rt = new MapLevelRt("schoolGate");
        // AddRt registers the map, so the library-wide income includes it.
        MapLevelLib.AddRt(rt);
        long income = MapLevelLib.GetIncomePerMinu();
        Assert.True(income > 0);
        rt.UpgradeDish(0);
        Assert.True(rt.IncomePerMinu > income);
        income = rt.IncomePerMinu;
        float interval = rt.CustomerComeInterval;
        rt.UpgradeMarketing();
        Assert.True(rt.CustomerComeInterval < interval);
        Assert.True(rt.IncomePerMinu > income);

        // With a full 900 seconds set, progress is 0. Using 450 returns true and progress 0.5.
        // Using 900 more returns false and leaves 0 remaining.
        rt.SetChefSpeedUpTimeAD(GameConfig.PressSpeedUp_SingleTimeAD);
        Assert.Equal(0f, rt.ChefSpeedUpProcess_AD);
        Assert.True(rt.ConsumeChefSpeedUpTimeAD(GameConfig.PressSpeedUp_SingleTimeAD / 2));
        Assert.Equal(0.5f, rt.ChefSpeedUpProcess_AD, 3);
        Assert.False(rt.ConsumeChefSpeedUpTimeAD(GameConfig.PressSpeedUp_SingleTimeAD));
        Assert.Equal(0f, rt.ChefSpeedUpTimeLeft_AD);
    }
}
