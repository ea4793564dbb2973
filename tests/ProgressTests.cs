using System.Linq;
using Google.Protobuf.Collections;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class ProgressTests
{
    const string SaveKey = "chuanchuan_save";

    static DataRt_Player Player => GameManager.M_DataRt.PlayerData;

    static void NewGame()
    {
        TestWorld.Start();
    }

    // rewrites the saved game as if it had been left some seconds ago
    static void SaveLeftAgo(long seconds, System.Action<RecordPlayer> change = null)
    {
        GameManager.M_DataRt.save();
        RecordPlayer record = JsonUtility.FromJson<RecordPlayer>(PlayerPrefs.GetString(SaveKey));
        record.lastExitTime = Util_Normal.GetTimeStamp() - seconds;
        if (change != null) change(record);
        PlayerPrefs.SetString(SaveKey, JsonUtility.ToJson(record));
    }

    // A new game starts from RoleLib's currencies on the first map; its progress is saved and loads back at the next start with the offline income, capped by GameConfig.
    [Fact]
    public void NewGameSavesAndLoadsBackWithOfflineIncome()
    {
        NewGame();
        Assert.Equal(1, Player.Level);
        foreach (RoleLib.Reputation r in RoleLib.Conf.initialize.reputation)
            Assert.Equal(r.value, Player.GetMoneyAmount(r.id));
        MapLevelRt rt = Assert.Single(MapLevelLib.MapRts.Values);
        Assert.Equal("schoolGate", rt.ProtoID);
        Assert.Same(rt, rt.Bar.DataRt);

        // progress
        GameManager.M_Main.GeneralContral.AddMoney("silver_fish", 5000);
        Assert.True(GameManager.M_Main.GeneralContral.ConsumeMoney("silver_fish", 1000));
        rt.UpgradeWaiter();
        rt.UpgradeDish(0);
        rt.UpgradeDish(1);
        rt.UnlockTable();
        rt.SetChefSpeedUpTimeAD(100);
        Player.Level = 2;
        Player.AddExp(77);
        Player.AddSpecialty("spe_lamb", 4);
        long income = MapLevelLib.GetIncomePerMinu();
        long silver = Player.GetMoneyAmount("silver_fish");
        SaveLeftAgo(3 * 3600);

        TestWorld.Start(keepSaves: true);
        rt = Assert.Single(MapLevelLib.MapRts.Values);
        Assert.Equal(2, rt.WaiterLevel);
        Assert.Equal(2, rt.GetDishLevel("dish_meat"));
        Assert.Equal(1, rt.GetDishLevel("dish_wing"));
        Assert.Equal(2, rt.TableNumUnlocked);
        Assert.Equal(100f, rt.ChefSpeedUpTimeLeft_AD);
        Assert.Equal(2, Player.Level);
        Assert.Equal(77, Player.Exp);
        Assert.Equal(4, Player.GetSpecialtyCount("spe_lamb"));
        Assert.Equal(2, Player.GetSpecialtyLevel("spe_lamb"));
        Assert.Equal(silver, Player.GetMoneyAmount("silver_fish"));
        Assert.Equal(5000, Player.AllEarnings);

        // three hours away pay the two-hour cap, through the award panel
        Assert.Equal(GameConfig.OfflineIncomeTime_Max / 60 * income, Player.OfflineReawrd);
        TestWorld.Play(4.5f);
        Assert.NotNull(GameManager.M_UI.GetPanel(UIPanelType.award));
        Assert.Equal(0, Debug.ExceptionCount);
    }

    // The chef speed-up's free chances and time come back on a new day, not on the same day; a short absence pays nothing.
    [Fact]
    public void ChefSpeedUpResetsOnANewDayOnly()
    {
        NewGame();
        Player.ConsumeChefSpeedUpTime(GameConfig.PressSpeedUp_SingleTime + 1);
        Player.ConsumeChefSpeedUpChanceForTime();
        Player.ConsumeChefSpeedUpTime(5);
        int chances = Player.ChefSpeedUpChanceLeft;
        float left = Player.ChefSpeedUpTimeLeft;
        Assert.Equal(GameConfig.PressSpeedUp_FreeChance - 2, chances);

        long secondsToday = Util_Normal.GetTimeStamp() % (24 * 3600);
        SaveLeftAgo(secondsToday > 10 ? 5 : 0);
        TestWorld.Start(keepSaves: true);
        Assert.Equal(chances, Player.ChefSpeedUpChanceLeft);
        Assert.Equal(left, Player.ChefSpeedUpTimeLeft);
        Assert.Equal(0, Player.OfflineReawrd);

        SaveLeftAgo(secondsToday + 60);
        TestWorld.Start(keepSaves: true);
        Assert.Equal(GameConfig.PressSpeedUp_FreeChance - 1, Player.ChefSpeedUpChanceLeft);
        Assert.Equal(GameConfig.PressSpeedUp_SingleTime, Player.ChefSpeedUpTimeLeft);
    }

    // Chest keys and catmint stop at the newest map's prices; a spend beyond the purse fails and takes nothing; specialties stop at full stars.
    [Fact]
    public void CurrenciesAndSpecialtiesKeepTheirCaps()
    {
        NewGame();
        MapLevelProto map = MapLevelLib.GetNewestMapRt().ProtoData;
        long cap = map.OpenChestCost.Price;
        Assert.Equal(cap - 2, Player.AddMoney("hairball", cap - 2));
        Assert.Equal(2, Player.AddMoney("hairball", 5));
        Assert.Equal(cap, Player.GetMoneyAmount("hairball"));
        Assert.Equal(0, Player.AddMoney("hairball", 1));
        Player.AddMoney("catmint", map.SpeedUpCost.Price * 3);
        Assert.Equal(map.SpeedUpCost.Price, Player.GetMoneyAmount("catmint"));
        Assert.Equal(0, Player.AddMoney("no_such_current", 10));

        long gold = Player.GetMoneyAmount("gold_fish");
        Assert.False(GameManager.M_Main.GeneralContral.ConsumeMoney("gold_fish", gold + 1));
        Assert.Equal(gold, Player.GetMoneyAmount("gold_fish"));

        SpeDishesProto lamb = SpeDishesLib.GetProtoById("spe_lamb");
        Player.AddSpecialty("spe_lamb", lamb.FullNumber() + 10);
        Assert.Equal(lamb.FullNumber(), Player.GetSpecialtyCount("spe_lamb"));
        Assert.Equal(lamb.LevelUpList.Count, Player.GetSpecialtyLevel("spe_lamb"));
        Assert.Equal(new[] { "spe_lamb" }, Player.GetUnlockSpecialtyIds());
    }

    // A map is passed once its role level is reached and every upgrade is at its max; the last map stays passed.
    [Fact]
    public void MapPassNeedsEveryUpgradeAndTheRoleLevel()
    {
        NewGame();
        MapLevelRt rt = MapLevelLib.GetNewestMapRt();
        for (int i = 0; i < 12; i++)
        {
            rt.UpgradeWaiter();
            rt.UpgradeChef();
            rt.UpgradeMarketing();
            rt.UnlockTable();
            for (int d = 0; d < rt.ProtoData.DishesList.Count - 1; d++) rt.UpgradeDish(d);
        }
        Player.Level = rt.ProtoData.PassRoleLevel;
        Assert.False(rt.checkPassLevel()); // the last dish is still below its max
        for (int i = 0; i < 12; i++) rt.UpgradeDish(rt.ProtoData.DishesList.Count - 1);
        Player.Level = rt.ProtoData.PassRoleLevel - 1;
        Assert.False(rt.checkPassLevel());
        Player.Level = rt.ProtoData.PassRoleLevel;
        Assert.True(rt.checkPassLevel());

        MapLevelRt last = new MapLevelRt("oldStreet");
        MapLevelLib.AddRt(last);
        Assert.False(last.checkPassLevel());
        Assert.Equal(GameManager.SceneInterval, last.ScenePos.y);
        Assert.Equal(0f, rt.ScenePos.y);
    }

    // Awards are picked by weight; a specialty award draws a specialty not yet full, and none is drawn once all are full.
    [Fact]
    public void AwardsArePickedByWeightAndSpecialtiesOnlyWhileNotFull()
    {
        NewGame();
        RepeatedField<AwardProto> list = ShopLib.DataOpenChest.AwardList;
        int[] counts = new int[list.Count];
        for (int i = 0; i < 4000; i++) counts[list.IndexOf(AwardLib.RandomAwardProto(list))]++;
        int total = list.Sum(a => a.Weight);
        for (int i = 0; i < list.Count; i++)
            Assert.InRange(counts[i] / 4000f, list[i].Weight / (float)total - 0.04f, list[i].Weight / (float)total + 0.04f);

        AwardProto specialty = list.First(a => a.Type == AwardType.specialty);
        foreach (var group in SpeDishesLib.ProtoDishes.Values)
            foreach (var dish in group.Values)
                if (dish.ID != "spe_fish") Player.AddSpecialty(dish.ID, dish.FullNumber());
        Award award = specialty.MakeAward();
        Assert.Equal(AwardType.specialty, award.awardType);
        Assert.Equal("spe_fish", award.itemId);
        Assert.Equal(specialty.Amount, award.amount);

        Player.AddSpecialty("spe_fish", 1000);
        Assert.True(Player.SpecialtyFull());
        for (int i = 0; i < 200; i++) Assert.Equal(AwardType.current, AwardLib.RandomAwardProto(list).Type);
        Award silver = list.First(a => a.ItemId == "silver_fish").MakeAward();
        Assert.Equal(AwardType.current, silver.awardType);
        Assert.Equal("silver_fish", silver.itemId);
    }
}
