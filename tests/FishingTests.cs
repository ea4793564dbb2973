using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestWorld;

[Collection("Game")]
public class FishingTests
{
    #region helpers
    static DataRt_Player Player => GameManager.M_DataRt.PlayerData;
    static Contral_Fishing Fishing => GameManager.M_Main.FishingContral;
    /// <summary>
    /// fishPool is private; its ids are used to look up the shadows in Lib_Fish.
    /// </summary>
    static List<long> Pool => TestWorld.GetField<List<long>>(Fishing, "fishPool");

    static void Click(UIPanelType type, string node)
    {
        TestWorld.Click(Node(type, node));
    }

    // the game with the guide skipped, the ad loaded and the fishing scene registered
    static void StartGame()
    {
        TestWorld.Start();
        TestFishing.RegisterScene();
        // The guide is skipped only if its panel is open.
        if (Panel(UIPanelType.guide) != null) Click(UIPanelType.guide, "btn_skip");
        TestWorld.Play(0.5f);
    }

    // at the role level that opens it, the main panel's fish button goes fishing
    static void EnterFishing()
    {
        // Level_UnlockFishing is the lowest level that opens fishing; one level below it shows a
        // message instead.
        Player.SetPlayerLevel(GameConfig.Level_UnlockFishing);
        Click(UIPanelType.main, "btn_fish");
        Assert.True(GameManager.M_Main.IsFishing);
        Assert.Equal("BGMforest", AudioManager.Am.BGMPlayer.clip.name); // the forest's music over the waves
        Assert.True(AudioManager.Am.AssistantBGMPlayer.isPlaying);
    }

    static DataRt_FishShadow Shadow(string protoId) =>
        Pool.Select(id => GameManager.M_Database.Lib_Fish.GetFishShadow(id)).First(s => s.ProtoID == protoId);

    /// <summary>
    /// Sends the shadow the message a mouse click would, with no pointer involved.
    /// </summary>
    static void ClickShadow(DataRt_FishShadow shadow) => shadow.Helper.gameObject.SendMessage("OnMouseUpAsButton");

    static bool PlayUntilState(FishState state, float maxSeconds) => TestWorld.PlayUntil(() => Fishing.State == state, maxSeconds);

    // a fish_small that never booms, from the click to its award (closing the award's panel)
    static Award CatchOne()
    {
        // BoomPct 0 keeps the catch from booming, so an award always comes.
        FishLib.GetProtoById("fish_small").BoomPct = 0;
        ClickShadow(Shadow("fish_small"));
        Assert.True(TestWorld.PlayUntil(() => Fishing.AwardList.Count == 1, 10));
        Award award = Fishing.AwardList[0];
        Click(UIPanelType.itemShow, "btn_close");
        return award;
    }
    #endregion

    // Fishing opens at its role level; a shadow click casts (cat animation), the fish bites (shadow animation),
    // struggles, is reeled out and shown; its award comes from the shadow's list and a new shadow takes its place.
    [Fact]
    public void ShadowClickCatchesAFishWithAnAwardFromItsList()
    {
        StartGame();
        Player.SetPlayerLevel(GameConfig.Level_UnlockFishing - 1);
        Click(UIPanelType.main, "btn_fish");
        Assert.False(GameManager.M_Main.IsFishing);
        Assert.NotNull(Panel(UIPanelType.msg));
        // The message panel is popped so the next click reaches the main panel.
        GameManager.M_UI.PopPanel();

        EnterFishing();
        Assert.NotNull(Panel(UIPanelType.mainFish));
        // The pool holds the sum of the initial counts of every shadow kind.
        Assert.Equal(FishLib.InitFishShadowNum.Values.Sum(), Pool.Count);
        Assert.Equal(FishState.prepare, Fishing.State);

        FishLib.GetProtoById("fish_small").BoomPct = 0;
        DataRt_FishShadow shadow = Shadow("fish_small");
        long id = shadow.ID;
        ClickShadow(shadow);
        ClickShadow(Shadow("fish_mid")); // ignored while a catch goes on
        // The aim stays on the first shadow.
        Assert.Equal(id, TestWorld.GetField<long>(Fishing, "aimFishShadowId"));

        // the cast ends with the cat's animation: the float is at the shadow
        Assert.True(PlayUntilState(FishState.waiting, 1.5f));
        Assert.True(Fishing.Scene.FishingFloat.activeSelf);
        // Compared to 3 decimals.
        Assert.Equal(shadow.Helper.transform.position.x, Fishing.Scene.FishingFloat.transform.position.x, 3);
        // the bite ends with the shadow's animation: it struggles
        Assert.True(PlayUntilState(FishState.fishSwollow, 1.5f));
        Assert.Equal("shanggou", shadow.Helper.GetComponentInChildren<SkeletonAnimation>().AnimationName);
        // reeled out, caught, shown, awarded
        Assert.True(PlayUntilState(FishState.showing, 5));
        Assert.True(TestWorld.PlayUntil(() => Fishing.AwardList.Count == 1, 2));

        Award award = Fishing.AwardList[0];
        Assert.Contains(FishLib.GetProtoById("fish_small").AwardList, p => p.ItemId == award.itemId && p.Amount == award.amount);
        Assert.Same(award, TestWorld.GetField<Award>(Panel(UIPanelType.itemShow), "awardData"));
        Assert.Equal(FishState.prepare, Fishing.State);
        // The caught shadow is gone from the library and the pool, and a new shadow keeps the
        // count.
        Assert.Null(GameManager.M_Database.Lib_Fish.GetFishShadow(id));
        Assert.DoesNotContain(id, Pool);
        Assert.Equal(FishLib.InitFishShadowNum.Values.Sum(), Pool.Count);

        Click(UIPanelType.itemShow, "btn_close");
        // Silver fish has its own counter on the fishing panel; any other award is read from the
        // gold fish counter.
        string label = award.itemId == "silver_fish" ? "num_silverFish" : "num_goldFish";
        Assert.Equal("x" + award.amount.ToLargeNum(), Panel(UIPanelType.mainFish).GetNode(label).GetComponent<Text>().text);
        Assert.Equal(0, Debug.ExceptionCount);
    }

    // A boom (by the shadow's chance, or the boom rate reaching 100) shows the puffer, then revive: the first is free, the next takes an ad.
    [Fact]
    public void BoomOffersReviveFreeOnceThenByAd()
    {
        StartGame();
        EnterFishing();
        FishShadowProto small = FishLib.GetProtoById("fish_small");
        // BoomPct 100 makes the shadow's own chance boom every time.
        small.BoomPct = 100;
        ClickShadow(Shadow("fish_small"));
        Assert.True(PlayUntilState(FishState.revive, 10));
        Assert.Equal("Prefab_Puffer", TestWorld.GetField<Probe_Helper_Fish>(Fishing, "fishHelper").HelperName);
        Assert.Empty(Fishing.AwardList);
        Assert.True(Panel(UIPanelType.revive).GetNode("revive_tip").activeSelf);

        Click(UIPanelType.revive, "btn_revive");
        Assert.Equal(1, Fishing.ReviveCount);
        // A revive clears the boom rate and returns to prepare.
        Assert.Equal(0, Fishing.BoomRate);
        Assert.Equal(FishState.prepare, Fishing.State);
        Assert.Null(Panel(UIPanelType.revive));

        small.BoomPct = 0;
        // With no chance of its own, the shadow booms only because the increment brings the boom
        // rate to 100.
        small.BoomRateIncrement = 100;
        ClickShadow(Shadow("fish_small"));
        Assert.True(PlayUntilState(FishState.revive, 10));
        // The tip shows only while the revive is free.
        Assert.False(Panel(UIPanelType.revive).GetNode("revive_tip").activeSelf);
        Click(UIPanelType.revive, "btn_revive");
        Assert.Equal(1, Fishing.ReviveCount); // the ad plays first
        // 0.2 s lets the ad finish and the revive land.
        TestWorld.Play(0.2f);
        Assert.Equal(2, Fishing.ReviveCount);
        Assert.Null(Panel(UIPanelType.revive));
        Assert.Equal(FishState.prepare, Fishing.State);
        Assert.Equal(0, Debug.ExceptionCount);
    }

    // Leaving with the awards pays them (twice after an ad) and goes back to the bar; the shadows are put away.
    [Theory]
    [InlineData(false, 1)]
    [InlineData(true, 2)]
    public void LeavingWithTheAwardsPaysThemAndReturnsToTheBar(bool byAd, int times)
    {
        StartGame();
        EnterFishing();
        Award award = CatchOne();
        long before = Player.GetMoneyAmount(award.itemId);
        // The pool is copied now, because leaving puts its shadows away.
        List<long> shadows = new List<long>(Pool);

        Click(UIPanelType.mainFish, "btn_leaveWithRewards");
        Assert.NotNull(Panel(UIPanelType.acquire));
        Click(UIPanelType.acquire, byAd ? "DoubleAward" : "GetAward");
        // Half a second for the ad, when chosen, and for the return to the bar.
        TestWorld.Play(0.5f);

        // times is 1 for GetAward and 2 for DoubleAward.
        Assert.Equal(before + award.amount * times, Player.GetMoneyAmount(award.itemId));
        Assert.False(GameManager.M_Main.IsFishing);
        Assert.Null(Panel(UIPanelType.acquire));
        Assert.Null(Panel(UIPanelType.mainFish));
        Assert.NotNull(Panel(UIPanelType.main));
        Assert.True(GameManager.MainCamera.orthographic);
        Assert.Equal("BGMcity", AudioManager.Am.BGMPlayer.clip.name);
        Assert.True(AudioManager.Am.BGMPlayer.isPlaying);
        Assert.False(AudioManager.Am.AssistantBGMPlayer.isPlaying);
        Assert.All(shadows, id => Assert.Null(GameManager.M_Database.Lib_Fish.GetFishShadow(id)));
        Assert.Equal(0, Debug.ExceptionCount);
    }
}
