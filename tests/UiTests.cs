/*
 * UI tests that drive the whole game through TestWorld. Each test starts the world, skips or keeps
 * the guide, then either clicks nodes or pushes panels directly, advances time with Play or
 * Frame.Play, and checks player data, which panels are open and what was written to PlayerPrefs.
 * Tests that call TestWorld.Start with keepSaves: true check what the earlier run saved. All tests
 * share the static GameManager state and the same save key.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestWorld;

/// <summary>
/// xunit runs the tests of one named collection one after another, which matters because
/// GameManager, the player data and PlayerPrefs are shared static state.
/// </summary>
[Collection("Game")]
public class UiTests
{
    #region helpers
    /// <summary>
    /// A property rather than a cached field, so after a restart it returns the new world's player
    /// data.
    /// </summary>
    static DataRt_Player Player => GameManager.M_DataRt.PlayerData;

    /// <summary>
    /// With guidePlayed true the guide is skipped when shown, which leaves Panel_Main on top; with
    /// false the guide stays open.
    /// </summary>
    static void StartGame(bool guidePlayed = true)
    {
        TestWorld.Start();
        // Panel returns null for a closed panel, so the skip click happens only when the guide
        // actually opened.
        if (guidePlayed && Panel(UIPanelType.guide) != null) Click(Node(UIPanelType.guide, "btn_skip"));
        Play(0.5f); // the ad loads
    }

    /// <summary>
    /// Assumes the named node carries a Text component.
    /// </summary>
    static string Label(UIPanelType type, string name) => Node(type, name).GetComponent<Text>().text;

    // Panel_Main makes its award motion nodes (copies of ActionNode) only on resume
    static int MotionNodes() =>
        Enumerable.Range(0, Panel(UIPanelType.main).transform.childCount)
            .Count(i => Panel(UIPanelType.main).transform.GetChild(i).name == "ActionNode(Clone)");
    #endregion

    // The chest (and the stack: push, GetPanel, pop with resume): the hairball opens a chest; claim or double by ad.
    [Theory]
    [InlineData(false, 1)]
    [InlineData(true, 2)]
    public void HairballOpensChestAndClaimResumesMain(bool byAd, int times)
    {
        // Tops the key currency up to exactly the chest price: with a price of 10 and 3 held, 7 is
        // added, so the zero check below proves the full price was taken.
        StartGame();
        MapLevelRt rt = MapLevelLib.GetNewestMapRt();
        string keyId = rt.ProtoData.OpenChestCost.CurrentID;
        GameManager.M_Main.GeneralContral.AddMoney(keyId, rt.ProtoData.OpenChestCost.Price - Player.GetMoneyAmount(keyId), true);

        Click(Node(UIPanelType.main, "panel_hairball").transform.Find("Button").gameObject);

        Assert.Equal(0, Player.GetMoneyAmount(keyId));
        Panel_OpenChest chest = (Panel_OpenChest)Panel(UIPanelType.openChest);
        Assert.NotNull(chest);
        Assert.True(chest.gameObject.activeSelf);
        // Reads the private awardList field by reflection.
        List<Award> awards = TestWorld.GetField<List<Award>>(chest, "awardList");
        Assert.InRange(awards.Count, 1, 2);
        // The card list holds one child more than there are awards.
        Assert.Equal(awards.Count + 1, chest.GetNode("CardList").transform.childCount);
        // Snapshots the balance per itemId, using money for currency awards and specialty count
        // otherwise; grouping first keeps ToDictionary from throwing when two awards share an id.
        var before = awards.GroupBy(a => a.itemId).ToDictionary(g => g.Key, g => g.First().awardType == AwardType.current ? Player.GetMoneyAmount(g.Key) : Player.GetSpecialtyCount(g.Key));

        // The double button plays an ad first, so the chest stays open until Play lets the ad
        // finish.
        Click(chest.GetNode(byAd ? "DoubleAward" : "GetAward"));
        if (byAd)
        {
            Assert.NotNull(Panel(UIPanelType.openChest)); // the ad plays first
            Play(0.2f);
        }
        // One more frame lets the pop and Panel_Main's resume take effect.
        Frame.Play(FrameTime);

        Assert.Null(Panel(UIPanelType.openChest));
        Assert.True(MotionNodes() > 0); // Panel_Main.OnResume got the awards' motion
        foreach (var group in awards.GroupBy(a => a.itemId))
        {
            // The sum of one item's amounts times the multiplier: awards of 30 and 20, doubled,
            // add 100.
            long added = group.Sum(a => a.amount) * times;
            // Currency grows without limit, but a specialty's count is capped at FullNumber: 90
            // held plus 30 added against a full of 100 gives 100.
            if (group.First().awardType == AwardType.current)
                Assert.Equal(before[group.Key] + added, Player.GetMoneyAmount(group.Key));
            else
                Assert.Equal(System.Math.Min(before[group.Key] + added, SpeDishesLib.GetProtoById(group.Key).FullNumber()), Player.GetSpecialtyCount(group.Key));
        }
    }

    // The chest's claim tells Panel_Main which specialties rose a star; Panel_Main shows them in the level-up panel.
    [Fact]
    public void ChestSpecialtyStarUpOpensLevelUpPanelAfterMotion()
    {
        StartGame();
        string speId = Player.RandomeGetASpecialty();
        SpeDishesProto proto = SpeDishesLib.GetProtoById(speId);
        // The exact count for the first star, so one claim lifts the level from 0 to 1.
        long toFirstStar = proto.GetCountToLevel(1);
        // Pushing the chest with its award list skips the hairball and its cost.
        GameManager.M_UI.PushPanel(UIPanelType.openChest, new List<Award> { new Award(AwardType.specialty, speId, toFirstStar) });

        Click(Node(UIPanelType.openChest, "GetAward"));
        Assert.Equal(1, Player.GetSpecialtyLevel(speId));
        // Five seconds lets the award motion end, after which the level-up panel opens.
        Play(5f);

        var levelUp = Panel(UIPanelType.specialtyLevelUp);
        Assert.NotNull(levelUp);
        Assert.True(levelUp.GetNode("panel_get").activeSelf);
        Assert.Equal(proto.Name, levelUp.GetNode("panel_get").transform.Find("card/name").GetComponent<Text>().text);
        Click(levelUp.GetNode("btn_close"));
        Assert.Null(Panel(UIPanelType.specialtyLevelUp));
    }

    // Message dialogs run the confirm or the cancel callback, then close.
    [Theory]
    [InlineData("btn_confirm", "confirm")]
    [InlineData("btn_cancel", "cancel")]
    public void MessageDialogRunsTheChosenCallback(string button, string expected)
    {
        StartGame();
        // The callbacks append to this string, so a doubled or crossed call yields a different
        // string and fails the equality check.
        string called = "";
        var msg = new Confirm_Cancel_Msg
        {
            content = "sure?", showConfirmBtn = true, showCancelBtn = true,
            confirmCall = () => called += "confirm", cancelCall = () => called += "cancel",
        };
        GameManager.M_UI.PushPanel(UIPanelType.msg, msg);
        Assert.Equal("sure?", Label(UIPanelType.msg, "txt_content"));
        // No title was set, so the title node stays hidden.
        Assert.False(Node(UIPanelType.msg, "txt_title").activeSelf);

        Click(Node(UIPanelType.msg, button));

        Assert.Equal(expected, called);
        Assert.Null(Panel(UIPanelType.msg));
        // Popping the dialog leaves Panel_Main underneath.
        Assert.NotNull(Panel(UIPanelType.main));
    }

    [Fact]
    public void TitledMessageHasOnlyConfirm()
    {
        StartGame();
        bool confirmed = false;
        GameManager.M_UI.PushPanel(UIPanelType.msg, new Title_Content_Msg("title", "body", () => confirmed = true));

        Assert.Equal("title", Label(UIPanelType.msg, "txt_title"));
        // A titled message hides the cancel button.
        Assert.False(Node(UIPanelType.msg, "btn_cancel").activeSelf);
        Click(Node(UIPanelType.msg, "btn_confirm"));
        Assert.True(confirmed);
        Assert.Null(Panel(UIPanelType.msg));
    }

    // Award panel (offline income, hot speed-up, super eater): get adds the amount, double by ad adds twice.
    [Theory]
    [InlineData(AwardType_UI.offline, "btn_get", 1)]
    [InlineData(AwardType_UI.superEater, "btn_getDouble", 2)]
    public void AwardPanelGrantsItsAmount(AwardType_UI type, string button, int times)
    {
        StartGame();
        long before = Player.GetMoneyAmount(DishesLib.BillingCurrency);
        // The label shows the amount scaled to thousands: 1500 becomes "x1.5K".
        GameManager.M_UI.PushPanel(UIPanelType.award, type, DishesLib.BillingCurrency, 1500L);
        Assert.Equal("x1.5K", Label(UIPanelType.award, "txt_award"));

        Click(Node(UIPanelType.award, button));
        // Gives the double button's ad time to play before the panel closes.
        Play(0.2f);

        Assert.Null(Panel(UIPanelType.award));
        // The double button adds 1500 twice, 3000 in all.
        Assert.Equal(before + 1500 * times, Player.GetMoneyAmount(DishesLib.BillingCurrency));
    }

    // The hot speed-up's end: its award is announced as token, and Panel_Main hides its counter.
    [Fact]
    public void HotSpeedUpAwardHidesMainCounter()
    {
        StartGame();
        // Forces the counter visible so that hiding it can be observed.
        Node(UIPanelType.main, "panel_hotSpeedUp").SetActive(true);
        GameManager.M_UI.PushPanel(UIPanelType.award, AwardType_UI.hotSpeedUp, DishesLib.BillingCurrency, 10L);

        // No time is played, so the counter must be hidden as part of the click itself.
        Click(Node(UIPanelType.award, "btn_get"));

        Assert.False(Node(UIPanelType.main, "panel_hotSpeedUp").activeSelf);
    }

    // Two award pushes within 0.2 s open one panel; later pushes open again.
    [Fact]
    public void AwardPushIsDebounced()
    {
        StartGame();
        // This push lands within 0.2 s of the first and is dropped, so the single PopPanel below
        // leaves no award panel.
        GameManager.M_UI.PushPanel(UIPanelType.award, AwardType_UI.offline, DishesLib.BillingCurrency, 1L);
        GameManager.M_UI.PushPanel(UIPanelType.award, AwardType_UI.superEater, DishesLib.BillingCurrency, 2L);
        GameManager.M_UI.PopPanel();
        Assert.Null(Panel(UIPanelType.award));

        // 0.3 s is past the 0.2 s window, so the next push opens again.
        Play(0.3f);
        GameManager.M_UI.PushPanel(UIPanelType.award, AwardType_UI.superEater, DishesLib.BillingCurrency, 2L);
        Assert.NotNull(Panel(UIPanelType.award));
    }

    // Gold fish buy N minutes of income, after the confirm dialog; short of gold fish the card can't be clicked.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ShopBuysMinutesOfIncome(bool enoughGold)
    {
        StartGame();
        MerchandiseProto proto = ShopLib.MerchandiseDict.Values.First();
        long gold = Player.GetMoneyAmount("gold_fish");
        // With enough gold the price is added on top of the holdings; otherwise the whole gold
        // balance is spent.
        if (enoughGold) GameManager.M_Main.GeneralContral.AddMoney("gold_fish", proto.Price, true);
        else GameManager.M_Main.GeneralContral.ConsumeMoney("gold_fish", gold);
        // Re-read after the change, so the expected values below start from the adjusted balance.
        gold = Player.GetMoneyAmount("gold_fish");
        long silver = Player.GetMoneyAmount("silver_fish");
        Click(Node(UIPanelType.main, "btn_shop"));
        GameObject card = Node(UIPanelType.shop, "cardList").transform.GetChild(0).gameObject;
        // The card is interactable only when the gold covers the price.
        Assert.Equal(enoughGold, card.GetComponent<Button>().interactable);

        if (enoughGold)
        {
            Click(card);
            // The purchase happens only after the confirm dialog is accepted.
            Click(Node(UIPanelType.msg, "btn_confirm"));
        }

        // Closing the confirm dialog leaves the shop open.
        Assert.NotNull(Panel(UIPanelType.shop));
        // Per-minute income times ConversionTime divided by 60, with integer division: 120 per
        // minute and 300 give 600.
        long income = enoughGold ? MapLevelLib.GetIncomePerMinu() * proto.ConversionTime / 60 : 0;
        Assert.Equal(gold - (enoughGold ? proto.Price : 0), Player.GetMoneyAmount("gold_fish"));
        Assert.Equal(silver + income, Player.GetMoneyAmount("silver_fish"));
    }

    // Role info's music and sound switches are saved; the test button adds 1000000.
    [Fact]
    public void RoleInfoSwitchesAreSaved()
    {
        StartGame();
        Click(Node(UIPanelType.main, "btn_head"));
        var music = Node(UIPanelType.roleInfo, "toggle_music").GetComponent<Toggle>();
        var sound = Node(UIPanelType.roleInfo, "toggle_sound").GetComponent<Toggle>();
        Assert.True(music.isOn);

        // Setting isOn raises the toggle's change event, and the panel writes the save from that
        // event.
        music.isOn = false;
        sound.isOn = false;

        Assert.Equal("音乐/开", Node(UIPanelType.roleInfo, "toggle_music").transform.Find("Text").GetComponent<Text>().text);
        // Reads the saved JSON straight from PlayerPrefs to check what was persisted.
        RecordPlayer saved = JsonUtility.FromJson<RecordPlayer>(PlayerPrefs.GetString("chuanchuan_save"));
        Assert.False(saved.musicOn);
        Assert.False(saved.soundOn);

        long silver = Player.GetMoneyAmount("silver_fish");
        // The test button also closes the role panel.
        Click(Node(UIPanelType.roleInfo, "btn_reset2"));
        Assert.Equal(silver + 1000000, Player.GetMoneyAmount("silver_fish"));
        Assert.Null(Panel(UIPanelType.roleInfo));

        // the next start takes the switches back: silent
        TestWorld.Start(keepSaves: true);
        // With the saves kept, the audio state comes from the saved switches: sound off and no
        // background music.
        Assert.False(AudioManager.Am.SoundOn);
        Assert.False(AudioManager.Am.BGMPlayer.isPlaying);
    }

    // Reset deletes the save and quits; the next start is a new game.
    [Fact]
    public void ResetDeletesTheSaveAndTheNextStartIsANewGame()
    {
        StartGame();
        // Money and level are raised so that a new game is distinguishable from the old one.
        GameManager.M_Main.GeneralContral.AddMoney("silver_fish", 5000);
        Player.Level = 3;
        Click(Node(UIPanelType.main, "btn_head"));

        Click(Node(UIPanelType.roleInfo, "btn_reset"));
        Play(60f); // the player has quit: no sale saves again
        // The key is still absent after a minute of play, so nothing wrote the save again.
        Assert.False(PlayerPrefs.HasKey("chuanchuan_save"));

        TestWorld.Start(keepSaves: true);
        Assert.Equal(1, Player.Level);
        // A new game starts with the configured initial silver amount.
        Assert.Equal(RoleLib.Conf.initialize.reputation.First(r => r.id == "silver_fish").value, Player.GetMoneyAmount("silver_fish"));
        // The new save has guidePlayed false, so the guide shows again.
        Assert.NotNull(Panel(UIPanelType.guide));
    }

    // The specialty collection shows owned specialties; the detail card opens from an owned one.
    [Fact]
    public void SpecialtyCollectionOpensDetailOfOwnedDish()
    {
        StartGame();
        string speId = Player.RandomeGetASpecialty();
        SpeDishesProto proto = SpeDishesLib.GetProtoById(speId);
        // Reaching the first star makes this specialty owned; the Single check requires it to be
        // the only owned one after a fresh start.
        Player.AddSpecialty(speId, proto.GetCountToLevel(1));

        Click(Node(UIPanelType.main, "btn_specialty"));
        // Searches inactive children too, then keeps only the active dish buttons; interactable
        // marks the owned ones.
        var dishes = Panel(UIPanelType.specialty).GetComponentsInChildren<Button>(true)
            .Where(b => b.gameObject.name.StartsWith("dishPrefab") && b.gameObject.activeSelf).ToList();
        var owned = dishes.Where(b => b.interactable).ToList();
        Assert.Single(owned);
        Assert.Equal(proto.Name, owned[0].transform.Find("name").GetComponent<Text>().text);

        // Invokes the button's listeners directly.
        owned[0].onClick.Invoke();
        var detail = Panel(UIPanelType.specialtyDetail);
        Assert.NotNull(detail);
        Assert.Equal(proto.Name, detail.GetNode("card").transform.Find("name").GetComponent<Text>().text);
        Click(detail.GetNode("btn_close"));
        Assert.Null(Panel(UIPanelType.specialtyDetail));
        // Closing the detail returns to the specialty collection, which stays open.
        Assert.NotNull(Panel(UIPanelType.specialty));
    }

    // The guide shows on first play; skip ends it and is saved.
    [Fact]
    public void GuideShowsOnFirstPlayAndSkipIsSaved()
    {
        // Starts without StartGame so the guide is left up.
        TestWorld.Start();
        Assert.NotNull(Panel(UIPanelType.guide));

        Click(Node(UIPanelType.guide, "btn_skip"));

        Assert.Null(Panel(UIPanelType.guide));
        Assert.True(Player.GuidePlayed);
        // Checks both the in-memory flag and the persisted save.
        Assert.True(JsonUtility.FromJson<RecordPlayer>(PlayerPrefs.GetString("chuanchuan_save")).guidePlayed);
    }

    // Next walks the butterfly through every guide position, then the guide ends.
    [Fact]
    public void GuideNextWalksEveryStep()
    {
        TestWorld.Start();
        // Each Next moves to the following step: with GuidePosCount 4, clicks at steps 1, 2 and 3
        // expect tips 2, 3 and 4, and a fourth click ends the guide.
        for (int step = 1; step < TestPanels.GuidePosCount; step++)
        {
            Click(Node(UIPanelType.guide, "btn_next"));
            // 1.2 s lets the butterfly reach its next position.
            Play(1.2f);
            Assert.Equal(StringLib.GetString("Str_newhand_" + (step + 1) + "_des"), Label(UIPanelType.guide, "tip"));
        }
        Click(Node(UIPanelType.guide, "btn_next"));
        Assert.Null(Panel(UIPanelType.guide));
        Assert.True(Player.GuidePlayed);
    }

    // Fishing's end: the fishing awards of one specialty count together for its star-up, shown back on the main panel.
    [Fact]
    public void FishingAcquireCountsSpecialtyAwardsTogetherForStarUp()
    {
        StartGame();
        TestFishing.RegisterScene();
        // Raises the level to the fishing unlock so the fish button opens fishing.
        Player.SetPlayerLevel(GameConfig.Level_UnlockFishing);
        Click(Node(UIPanelType.main, "btn_fish"));
        string speId = Player.RandomeGetASpecialty();
        SpeDishesProto proto = SpeDishesLib.GetProtoById(speId);
        Player.AddSpecialty(speId, proto.GetCountToLevel(1));
        // The count between the first and second star; with 5, the awards below are 2 and 3, each
        // short alone but 5 together.
        long toStar2 = proto.GetCountToLevel(2) - proto.GetCountToLevel(1);
        Assert.True(toStar2 >= 2); // each award alone stays short of the star
        var awards = GameManager.M_Main.FishingContral.AwardList;
        awards.Add(new Award(AwardType.specialty, speId, toStar2 / 2));
        awards.Add(new Award(AwardType.specialty, speId, toStar2 - toStar2 / 2));
        // The awards were added to the list directly, so the event tells listeners that new awards
        // exist.
        EventHelper.Dispatch(GameEventType.NewFishAward);

        Click(Node(UIPanelType.mainFish, "btn_leaveWithRewards"));
        // One child more than the two awards, as with the chest's card list.
        Assert.Equal(3, Node(UIPanelType.acquire, "CardList").transform.childCount);
        Click(Node(UIPanelType.acquire, "GetAward"));
        Play(1f);

        Assert.NotNull(Panel(UIPanelType.main));
        // One motion node for each of the two awards.
        Assert.Equal(2, MotionNodes());
        Assert.Equal(2, Player.GetSpecialtyLevel(speId));
        Assert.True(Node(UIPanelType.specialtyLevelUp, "panel_levelUp").activeSelf);
        Click(Node(UIPanelType.specialtyLevelUp, "btn_close")); // shown once, not once per specialty award
        Assert.Null(Panel(UIPanelType.specialtyLevelUp));
        // No exception was logged during the run.
        Assert.Equal(0, Debug.ExceptionCount);
    }
}
