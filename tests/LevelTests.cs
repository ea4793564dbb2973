using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestWorld;

// The next map and the role level as a player meets them: the map-through, map and "more" panels; the role level-up button and panel.
[Collection("Game")]
public class LevelTests
{
    #region helpers
    static DataRt_Player Player => GameManager.M_DataRt.PlayerData;

    // a new game, guide skipped, ad loaded; returns the rewards paid at once (sales pay with refreshMoneyAtonce false)
    static List<long> StartGame()
    {
        TestWorld.Start();
        if (Panel(UIPanelType.guide) != null) Click(Node(UIPanelType.guide, "btn_skip"));
        TestWorld.Play(0.5f);
        List<long> rewards = new List<long>();
        // Only incomes paid at once are recorded, so sales made while the test plays stay out of
        // the list.
        EventHelper.AddListener<string, long, bool>(GameEventType.Income, (id, amount, atOnce) => { if (atOnce) rewards.Add(amount); });
        return rewards;
    }

    // every upgrade of the map at its max but the marketing's last level (its upgrade then finishes the map)
    static void UpgradeAllButTheLastMarketing(MapLevelRt rt)
    {
        // Twenty rounds exceed every max in the shipped tables; calls made at the max change
        // nothing.
        for (int i = 0; i < 20; i++)
        {
            rt.UpgradeWaiter();
            rt.UpgradeChef();
            rt.UnlockTable();
            for (int d = 0; d < rt.ProtoData.DishesList.Count; d++) rt.UpgradeDish(d);
        }
        while (rt.AdLevel < rt.ProtoData.MaxAdLevel - 1) rt.UpgradeMarketing();
    }

    static void UpgradeMarketingOnMainPanel()
    {
        // Enough currency that the upgrade goes through whatever its cost.
        Player.currentAmount[MapLevelLib.UpgradeCurrency] = 100000000;
        Click(Node(UIPanelType.main, "panel_customer").GetComponent<UpgradePanel>().GetNode("btn_enable"));
    }
    #endregion

    // The first map is finished by a role level-up (same scene: the bar restarts with the next map and goes on
    // selling under the main panel), the second by an upgrade (a new bar above; the reward doubled by ad; the camera
    // moves to it); each map-through pays its reward and shows the map panel, which unlocks the new map and closes;
    // after the last map the "more" panel shows.
    [Fact]
    public void AFinishedMapOpensTheNextThroughItsPanelsUntilTheMorePanel()
    {
        List<long> rewards = StartGame();
        Panel_Main main = GameManager.M_UI.GetMainPanel();

        MapLevelRt first = MapLevelLib.GetNewestMapRt();
        UpgradeAllButTheLastMarketing(first);
        first.UpgradeMarketing();
        // One level below the pass level, so this level-up reaches it and finishes the map.
        Player.Level = first.ProtoData.PassRoleLevel - 1;
        RoleLib.Conf.levels.Find(l => l.level == Player.Level + 1).reward = 3000000000L; // past the int range
        // Exactly the experience the next level costs.
        GameManager.M_Main.GeneralContral.AddExp(RoleLib.getExp(Player.Level + 1));
        Click(Node(UIPanelType.main, "btn_roleLvUp"));
        // Cleared after opening the panel so only the panel's own reward is counted.
        rewards.Clear();
        Click(Node(UIPanelType.roleUpgrade, "btn_get"));
        Assert.Equal(new[] { 3000000000L }, rewards);
        MapLevelRt second = MapLevelLib.GetNewestMapRt();
        Assert.Equal(MapLevelLib.GetProtoIdByUnlockOrder(1), second.ProtoID);
        // Maps 0 and 1 share scene 0, so the same bar restarts with the new map.
        Assert.Same(first.Bar, second.Bar);
        Assert.Equal(second.ID, main.CurBarId);
        Assert.NotNull(Panel(UIPanelType.mapThrough));
        TestWorld.Play(40); // sales on the restarted bar
        Assert.Equal(0, Debug.ExceptionCount);

        rewards.Clear();
        Click(Node(UIPanelType.mapThrough, "btn_get"));
        // The map-through pays the current role level's reward, once.
        Assert.Equal(new[] { RoleLib.getReward(Player.Level) }, rewards);
        Assert.Null(Panel(UIPanelType.mapThrough));
        Assert.False(Node(UIPanelType.map, "btn_close").activeSelf); // the unlock mode
        // In unlock mode the panel closes on its own within 5 s.
        Assert.True(TestWorld.PlayUntil(() => Panel(UIPanelType.map) == null, 5), "the map panel did not close");

        UpgradeAllButTheLastMarketing(second);
        // Already at the pass level, so the last marketing upgrade alone finishes the map.
        Player.Level = second.ProtoData.PassRoleLevel;
        UpgradeMarketingOnMainPanel();
        MapLevelRt third = MapLevelLib.GetNewestMapRt();
        Assert.Equal(MapLevelLib.GetProtoIdByUnlockOrder(2), third.ProtoID);
        // Map 2 has scene 1, so it gets a bar of its own.
        Assert.NotSame(second.Bar, third.Bar);
        rewards.Clear();
        Click(Node(UIPanelType.mapThrough, "btn_getDouble"));
        // 0.3 s for the ad before the doubled reward is paid.
        TestWorld.Play(0.3f);
        Assert.Equal(new[] { 2 * RoleLib.getReward(Player.Level) }, rewards);
        Assert.NotNull(Panel(UIPanelType.map));
        // The camera follows the new bar.
        Assert.Equal(third.Bar.Scene.CameraPos.y, GameManager.MainCamera.transform.position.y);
        Assert.NotEqual(second.Bar.Scene.CameraPos.y, third.Bar.Scene.CameraPos.y);
        Assert.Equal(third.ID, main.CurBarId);
        Assert.True(TestWorld.PlayUntil(() => Panel(UIPanelType.map) == null, 5), "the map panel did not close");

        UpgradeAllButTheLastMarketing(third);
        Player.Level = third.ProtoData.PassRoleLevel;
        UpgradeMarketingOnMainPanel();
        // There is no map after the last one, so the newest stays the third.
        Assert.Same(third, MapLevelLib.GetNewestMapRt());
        Click(Node(UIPanelType.mapThrough, "btn_get"));
        // After the last map no map panel opens; the "more" panel shows instead.
        Assert.Null(Panel(UIPanelType.map));
        Click(Node(UIPanelType.more, "close"));
        Assert.Null(Panel(UIPanelType.more));

        // the unlock mode of the first map (order 0): no points before it, the cat stays on the first
        GameManager.M_UI.PushPanel(UIPanelType.map, MapUIMode.upgrade, MapLevelLib.GetProtoIdByUnlockOrder(0));
        Assert.True(TestWorld.PlayUntil(() => Panel(UIPanelType.map) == null, 5), "the map panel did not close");
        Assert.Equal(0, Debug.ExceptionCount);
    }

    // The level-up waits for its experience cost and spends it; the reward is doubled by ad; the max level stops.
    [Fact]
    public void RoleLevelUpSpendsItsExperienceDoublesByAdAndStopsAtMax()
    {
        List<long> rewards = StartGame();
        int level = Player.Level;
        long cost = RoleLib.getExp(level + 1);

        // One short of the cost: the button stays hidden and UpgradeRole does nothing.
        GameManager.M_Main.GeneralContral.AddExp(cost - 1);
        Assert.False(Node(UIPanelType.main, "btn_roleLvUp").activeSelf);
        GameManager.M_Main.GeneralContral.UpgradeRole();
        Assert.Equal(level, Player.Level);
        Assert.Null(Panel(UIPanelType.roleUpgrade));

        // cost - 1 + 11 leaves 10 over the cost, which is what stays after the level-up.
        GameManager.M_Main.GeneralContral.AddExp(11);
        Assert.True(Node(UIPanelType.main, "btn_roleLvUp").activeSelf);
        Click(Node(UIPanelType.main, "btn_roleLvUp"));
        Assert.Equal(level + 1, Player.Level);
        Assert.Equal(10, Player.Exp);
        rewards.Clear();
        // The reward is changed after the level-up but before the click, so it is read when paid.
        // 3000000000 is above int.MaxValue (2147483647).
        RoleLib.Conf.levels.Find(l => l.level == level + 1).reward = 3000000000L; // past the int range
        Click(Node(UIPanelType.roleUpgrade, "btn_getDouble"));
        TestWorld.Play(0.3f);
        Assert.Null(Panel(UIPanelType.roleUpgrade));
        Assert.Equal(new[] { 2 * RoleLib.getReward(level + 1) }, rewards);

        // At the max level UpgradeRole neither levels up nor spends experience.
        Player.Level = RoleLib.MaxLevel;
        GameManager.M_Main.GeneralContral.AddExp(RoleLib.getExp(RoleLib.MaxLevel) * 10);
        long exp = Player.Exp;
        GameManager.M_Main.GeneralContral.UpgradeRole();
        Assert.Equal(RoleLib.MaxLevel, Player.Level);
        Assert.Equal(exp, Player.Exp);
        Assert.Null(Panel(UIPanelType.roleUpgrade));
        Assert.Equal(0, Debug.ExceptionCount);
    }
}
