/*
 * Drives the first map's snack bar through the running game. Each test starts a fresh world with
 * TestWorld.Start, advances time with TestWorld.Play or PlayUntil, and watches the bar either
 * through EventHelper listeners or through private fields read with TestWorld.GetField. The
 * helpers at the top read the bar and the player's runtime data. SetMoney writes a currency
 * balance directly, so a cost can be set exactly one short or exactly met. The tests cover the
 * service loop, drops, specialties, upgrades and table unlocks, the next map, both speed-ups and
 * the super eater, and each ends by checking that no exception was logged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Game")]
public class BarTests
{
    /// <summary>
    /// Calls GetBarContral(0) again on every access, so it returns whichever bar sits at index 0 at
    /// that moment.
    /// </summary>
    private static Contral_SnackBar Bar { get { return GameManager.M_Main.GetBarContral(0); } }
    private static DataRt_Player Player { get { return GameManager.M_DataRt.PlayerData; } }

    /// <summary>
    /// Maps a seat number to the id of the customer sitting there. Tests use it to check that a
    /// seat was taken by a given customer and later released by that customer.
    /// </summary>
    private static Dictionary<int, long> Seats(Contral_SnackBar bar)
    {
        return TestWorld.GetField<Dictionary<int, long>>(bar, "seatOccupiedData");
    }

    /// <summary>
    /// Overwrites the balance instead of adding to it. For example, with a cost of 100, setting 99
    /// makes the purchase fail, and setting 105 lets it succeed and leave 5.
    /// </summary>
    private static void SetMoney(string currentId, long amount)
    {
        Player.currentAmount[currentId] = amount;
    }

    #region service
    // A customer comes (board click), sits and orders; a waiter takes the order, a chef cooks it, a waiter serves it;
    // the customer eats, pays silver fish and experience, leaves; a waiter cleans and the seat is free again.
    [Fact]
    public void ACustomerIsServedPaysLeavesAndAWaiterFreesTheSeat()
    {
        TestWorld.Start();
        Contral_SnackBar bar = Bar;
        // These lists collect each event's payload in the order the events arrive. The served and
        // price variables keep only the first order that passes the filter below.
        var incomes = new List<(string, long)>();
        var exps = new List<long>();
        var taken = new List<long>();
        var cooked = new List<DataRt_SnackOrder>();
        var done = new List<long>();
        var cleaned = new List<long>();
        DataRt_SnackOrder served = null;
        long price = 0;
        EventHelper.AddListener<string, long, bool>(GameEventType.Income, (id, amount, atOnce) => incomes.Add((id, amount)));
        EventHelper.AddListener<long>(GameEventType.ExpUp, exps.Add);
        EventHelper.AddListener<long>(GameEventType.WaiterTakeOrderDone, taken.Add);
        EventHelper.AddListener<DataRt_SnackOrder>(GameEventType.DishCookDone, cooked.Add);
        EventHelper.AddListener<long>(GameEventType.CustomerDone, done.Add);
        EventHelper.AddListener<long>(GameEventType.WaiterCleanDone, cleaned.Add);
        EventHelper.AddListener<DataRt_SnackOrder>(GameEventType.DishServed, o =>
        {
            // Accepts only an order from this bar that was cooked after the listeners were
            // attached, and only once some waiter has taken an order. An order already in flight
            // at start therefore cannot count. The price is read when the order is served.
            if (served == null && o.BarID == bar.DataRtID && cooked.Contains(o) && taken.Count > 0) { served = o; price = o.GetPrice(); }
        });

        // Invokes the board's private button directly, which brings a customer to the bar just as
        // a tap would.
        TestWorld.GetField<GameObject>(bar.Scene.Board, "button").GetComponent<Button>().onClick.Invoke();
        // an order taken before the listeners came may be served first: the one checked comes after a waiter took one
        Assert.True(TestWorld.PlayUntil(() => served != null, 240), "no order was taken, cooked and served");
        Assert.Equal(DataRt_SnackOrder.OrderState.served, served.State);
        Assert.True(price > 0);
        // The income event must carry the billing currency and exactly the dish price, and the
        // experience gained must equal that same price.
        Assert.Contains((DishesLib.BillingCurrency, price), incomes);
        Assert.Contains(price, exps);
        long customerId = served.CustomerID;
        int seat = served.SeatNumber;
        // While the customer is eating, the seat table still maps the order's seat to this
        // customer.
        Assert.Equal(customerId, Seats(bar)[seat]);

        Assert.True(TestWorld.PlayUntil(() => done.Contains(customerId), 60), "the customer did not finish his meal");
        Assert.Equal(DataRt_SnackOrder.OrderState.done, served.State);
        // Cleaning is recognised by the order leaving the order library. The clean event count is
        // compared with its value from before that point, so the check does not depend on earlier
        // cleanings.
        int cleanedBefore = cleaned.Count;
        Assert.True(TestWorld.PlayUntil(() => GameManager.M_Database.Lib_Orders.GetOrder(served.ID) == null, 60), "the table was not cleaned");
        Assert.True(cleaned.Count > cleanedBefore);
        // Afterwards the seat is either empty or occupied by a different customer.
        Assert.False(Seats(bar).TryGetValue(seat, out long occupant) && occupant == customerId);
        Assert.True(TestWorld.PlayUntil(() => GameManager.M_Database.Lib_Customers.GetCustomer(customerId) == null, 60), "the customer did not leave");
        Assert.Equal(0, Debug.ExceptionCount);
    }

    // Clicking a talk box hands the order to the kitchen with no waiter; clicking a finished dish frees the seat at once.
    [Fact]
    public void TalkBoxAndDishClicksHurryTheService()
    {
        TestWorld.Start();
        Contral_SnackBar bar = Bar;
        var cookBegun = new List<DataRt_SnackOrder>();
        EventHelper.AddListener<DataRt_SnackOrder>(GameEventType.DishCookBegin, cookBegun.Add);
        // Orders wait in this private queue until a waiter takes them.
        List<DataRt_SnackOrder> toReceive = TestWorld.GetField<List<DataRt_SnackOrder>>(bar, "queueOrderToReceive");
        Assert.True(TestWorld.PlayUntil(() => toReceive.Count > 0, 60));

        DataRt_SnackOrder order = toReceive[0];
        DataRt_Customer customer = GameManager.M_Database.Lib_Customers.GetCustomer(order.CustomerID);
        // Clicking the talk box removes the order from the queue at once. The order's WaiterID
        // stays -1 because no waiter is involved, and the customer goes straight to waiting for
        // food.
        customer.Role.TransVisibleUI.GetComponentInChildren<Button>().onClick.Invoke();
        Assert.DoesNotContain(order, toReceive);
        Assert.Equal(-1, order.WaiterID);
        Assert.Equal(DataRt_Customer.CustomerState.waitingForFood, customer.State);
        Assert.True(TestWorld.PlayUntil(() => cookBegun.Contains(order), 30), "the clicked order was not cooked");

        Assert.True(TestWorld.PlayUntil(() => order.State == DataRt_SnackOrder.OrderState.done, 120));
        int seat = order.SeatNumber;
        // SendMessage calls the dish's OnMouseUpAsButton handler without playing a frame. The
        // order is then already gone and the seat released, with no waiter cleaning.
        order.OrderHelp.gameObject.SendMessage("OnMouseUpAsButton");
        Assert.Null(GameManager.M_Database.Lib_Orders.GetOrder(order.ID));
        Assert.False(Seats(bar).ContainsKey(seat) && Seats(bar)[seat] == order.CustomerID);
        Assert.Equal(0, Debug.ExceptionCount);
    }

    // A served customer may drop a currency; clicking it adds it to the player's money; an unclicked drop goes after 3 s.
    [Fact]
    public void ADropIsPickedUpForItsCurrencyOrVanishes()
    {
        TestWorld.Start();
        Contral_SnackBar bar = Bar;
        // Creates a customer from the newest map's first customer type and ties it to this bar, so
        // that DropRandomly has a customer to drop from.
        DataRt_Customer customer = GameManager.M_Database.Productor_Customers.CreateCustomer(MapLevelLib.GetNewestMapRt().ProtoData.CustomerList[0], CustomerType.normal);
        customer.BarID = bar.DataRtID;
        // A single call may drop nothing, so the loop makes up to 500 attempts until at least two
        // drops exist. The assert below then requires exactly two.
        for (int i = 0; i < 500 && GameManager.M_Database.Lib_Items.GetAllDrops().Count < 2; i++) bar.DropRandomly(customer.ID);
        List<DataRt_Drop> drops = GameManager.M_Database.Lib_Items.GetAllDrops();
        Assert.Equal(2, drops.Count);

        DataRt_Drop drop = drops[0];
        long before = Player.GetMoneyAmount(drop.CurrentID);
        // Clicking the drop removes it from the library immediately. The money may take a few
        // frames to arrive, so it is awaited for up to 5 seconds.
        drop.Drop.SendMessage("OnMouseDown");
        Assert.DoesNotContain(drop, GameManager.M_Database.Lib_Items.GetAllDrops());
        Assert.True(TestWorld.PlayUntil(() => Player.GetMoneyAmount(drop.CurrentID) == before + drop.Amount, 5));

        // 3.5 seconds runs past the 3-second lifetime of the unclicked drop. Its GameObject is
        // destroyed, and Unity's overloaded == then reports it as null.
        TestWorld.Play(3.5f);
        Assert.Empty(GameManager.M_Database.Lib_Items.GetAllDrops());
        Assert.True(drops[1].Drop == null);
        Assert.Equal(0, Debug.ExceptionCount);
    }

    // Specialties, the bar's part: with a specialty owned, a customer orders it (20 s after the bar opens); it is cooked on
    // the special stove, carried by the waiter group, sells for its seconds of the bar's income, and its seat frees
    // when the customer is done, with no cleaning.
    [Fact]
    public void ASpecialOrderIsCookedOnTheSpecialStoveAndCarriedByTheWaiterGroup()
    {
        TestWorld.Start();
        Contral_SnackBar bar = Bar;
        // Owning one lobster specialty makes the bar place a special order on its timer.
        Player.AddSpecialty("spe_lobster", 1);
        var incomes = new List<(string, long)>();
        bool atSpecialStove = false, carried = false;
        EventHelper.AddListener<string, long, bool>(GameEventType.Income, (id, amount, atOnce) => incomes.Add((id, amount)));
        EventHelper.AddListener<DataRt_SnackOrder>(GameEventType.DishCookBegin, o =>
        {
            // Records whether the special dish began cooking exactly at the special stove's cook
            // position.
            if (o.Type == DataRt_SnackOrder.OrderType.special) atSpecialStove = o.OrderHelp.transform.position == bar.Scene.SpecialStove.GetCookPos();
        });
        // Using |= keeps carried true once any special order has been picked up by a waiter.
        EventHelper.AddListener<DataRt_SnackOrder>(GameEventType.DishTakenByWaiter, o => carried |= o.Type == DataRt_SnackOrder.OrderType.special);

        Assert.True(TestWorld.PlayUntil(() => bar.CurSpecialtyOrder != null, 90), "no special order");
        DataRt_SnackOrder special = bar.CurSpecialtyOrder;
        Assert.True(TestWorld.PlayUntil(() => special.State == DataRt_SnackOrder.OrderState.served, 90), "the special order was not served");
        Assert.True(atSpecialStove && carried);
        Assert.NotNull(TestWorld.GetField<Probe_Helper_WaiterGroup>(bar, "waiterGroup"));
        // The expected price is the map's income per minute times the specialty's price time at
        // the order's level, divided by 60, using integer division. For example, 120 per minute
        // and 30 seconds gives 120 * 30 / 60 = 60.
        long price = MapLevelLib.GetRtById(bar.DataRtID).IncomePerMinu * SpeDishesLib.GetProtoById("spe_lobster").GetPriceTime(special.DishLevel) / 60;
        Assert.True(price > 0);
        Assert.Contains((DishesLib.BillingCurrency, price), incomes);

        int seat = special.SeatNumber;
        // CurSpecialtyOrder clears when the customer is done, and the seat is released without a
        // cleaning step.
        Assert.True(TestWorld.PlayUntil(() => bar.CurSpecialtyOrder == null, 30));
        Assert.Null(GameManager.M_Database.Lib_Orders.GetOrder(special.ID));
        Assert.False(Seats(bar).ContainsKey(seat) && Seats(bar)[seat] == special.CustomerID);
        Assert.Equal(0, Debug.ExceptionCount);
    }
    #endregion

    #region upgrades
    /// <summary>
    /// With one coin short, the level, the balance and the event count all stay unchanged. With
    /// cost + 5, exactly the cost is taken, leaving 5, and the waiter level rises by one.
    /// </summary>
    [Fact]
    public void AnUpgradeIsRefusedWhenMoneyIsShortAndPaidWhenNot()
    {
        TestWorld.Start();
        Contral_SnackBar bar = Bar;
        MapLevelRt rt = bar.DataRt;
        string fish = MapLevelLib.UpgradeCurrency;
        int level = rt.WaiterLevel;
        long cost = rt.ProtoData.WaiterUpgradeConsume(level);
        int levelUps = 0;
        EventHelper.AddListener<long, int, int>(GameEventType.WaiterLevelUp, (id, a, b) => levelUps++);

        SetMoney(fish, cost - 1);
        bar.UpgradeWaiter();
        Assert.Equal(level, rt.WaiterLevel);
        Assert.Equal(cost - 1, Player.GetMoneyAmount(fish));
        Assert.Equal(0, levelUps);

        SetMoney(fish, cost + 5);
        bar.UpgradeWaiter();
        Assert.Equal(level + 1, rt.WaiterLevel);
        Assert.Equal(5, Player.GetMoneyAmount(fish));
        Assert.Equal(1, levelUps);
        // After the upgrade, the bar must hold one waiter per unlocked slot, and each waiter's
        // private path-following speed must equal the map's new waiter speed.
        List<long> waiters = TestWorld.GetField<List<long>>(bar, "waiterList");
        Assert.Equal(rt.WaiterNumUnlocked, waiters.Count);
        foreach (long id in waiters)
            Assert.Equal(rt.WaiterMoveSpeed, TestWorld.GetField<float>(GameManager.M_Database.Lib_Waiters.GetWaiter(id).Role.GetComponent<WayFinding>(), "_speed"));
        Assert.Equal(0, Debug.ExceptionCount);
    }

    // The next table unlocks for its coins (refused when short) and the one after by watching an ad.
    [Fact]
    public void TablesUnlockForCoinsOrByAd()
    {
        TestWorld.Start();
        Contral_SnackBar bar = Bar;
        MapLevelRt rt = bar.DataRt;
        // The test needs two locked tables: the first to unlock with coins, the second to unlock
        // with an ad.
        Assert.True(rt.TableNumUnlocked + 2 <= rt.ProtoData.TableUnlockList.Count, "the data needs two locked tables");
        string fish = MapLevelLib.UpgradeCurrency;
        int tables = rt.TableNumUnlocked, seats = bar.SeatNumUnlocked;
        // Table indexes start at 0, so with N tables unlocked, index N is the first locked table.
        // For example, with 1 unlocked, GetTable(1) is the first locked one.
        Probe_Helper_Table next = bar.Scene.GetTable(tables);
        Assert.True(Locked(next));
        int consume = rt.ProtoData.TableUnlockList[tables].Consume;
        Button unlock = TableButton(next, "btn_unlock");
        // The buttons share this parent object, which is hidden once the table is unlocked.
        GameObject buttons = unlock.transform.parent.gameObject;
        Assert.True(buttons.activeSelf);

        SetMoney(fish, consume - 1);
        unlock.onClick.Invoke();
        Assert.Equal(tables, rt.TableNumUnlocked);

        // Paying exactly the unlock cost must succeed and leave a balance of 0.
        SetMoney(fish, consume);
        unlock.onClick.Invoke();
        Assert.Equal(tables + 1, rt.TableNumUnlocked);
        Assert.Equal(0, Player.GetMoneyAmount(fish));
        Assert.False(Locked(next));
        Assert.False(buttons.activeSelf);
        Assert.True(bar.SeatNumUnlocked > seats);

        Probe_Helper_Table after = bar.Scene.GetTable(tables + 1);
        // Playing 0.1 seconds lets the ad answer arrive before the ad button is pressed.
        TestWorld.Play(0.1f); // the ad loaded at the end of the loading answers on the next frame
        TableButton(after, "btn_adUnlock").onClick.Invoke();
        // Unlocking a table with an ad costs no coins, so the balance stays at 0.
        Assert.True(TestWorld.PlayUntil(() => rt.TableNumUnlocked == tables + 2, 2), "the ad did not unlock the table");
        Assert.False(Locked(after));
        Assert.Equal(0, Player.GetMoneyAmount(fish));
        Assert.Equal(0, Debug.ExceptionCount);
    }
    /// <summary>
    /// A table counts as locked while its private lock node is active.
    /// </summary>
    private static bool Locked(Probe_Helper_Table table) => TestWorld.GetField<GameObject>(table, "_lockNode").activeSelf;
    private static Button TableButton(Probe_Helper_Table table, string name)
    {
        // Passing true includes inactive children, so a button under a hidden parent is still
        // found. The method returns null when no button has the given name.
        foreach (Button b in table.GetComponentsInChildren<Button>(true))
            if (b.gameObject.name == name) return b;
        return null;
    }
    #endregion

    #region next map
    // Each finished map opens the next: on the same scene the bar restarts with the new map, on a new scene a new bar
    // is built above; after the last map there is none.
    [Fact]
    public void MakeNextMapRestartsTheBarOnTheSameSceneAndBuildsANewOneOnANewScene()
    {
        TestWorld.Start();
        bool sameSeen = false, newSeen = false;
        // Each pass opens the following map until GetNextProtoId returns null or an empty string.
        while (!string.IsNullOrEmpty(MapLevelLib.GetNextProtoId()))
        {
            MapLevelRt old = MapLevelLib.GetNewestMapRt();
            Contral_SnackBar oldBar = old.Bar;
            // The scene ids of the current map and the next map decide which branch below applies.
            bool sameScene = MapLevelLib.GetProtoById(MapLevelLib.GetNextProtoId()).SceneId == old.ProtoData.SceneId;
            int bars = CountBars();

            long id = GameManager.M_Main.MakeNextMap();
            // Two seconds of play let the switch to the new map complete before the checks run.
            TestWorld.Play(2);
            MapLevelRt rt = MapLevelLib.GetRtById(id);
            Assert.Same(rt, MapLevelLib.GetNewestMapRt());
            // On the same scene the old bar object is reused under the new id. The old runtime
            // record is removed, no bar is added, and every old customer has to be done.
            if (sameScene)
            {
                sameSeen = true;
                Assert.Same(oldBar, rt.Bar);
                Assert.Equal(id, oldBar.DataRtID);
                Assert.Null(MapLevelLib.GetRtById(old.ID));
                Assert.Equal(bars, CountBars());
                Assert.DoesNotContain(GameManager.M_Database.Lib_Customers.GetCustomersByBarId(old.ID),
                    c => GameManager.M_Database.Lib_Customers.GetCustomer(c).State != DataRt_Customer.CustomerState.done);
            }
            else
            {
                // On a new scene the old record stays, one more bar is added, and the new bar's
                // scene sits at the map's ScenePos, away from the old bar's scene.
                newSeen = true;
                Assert.NotSame(oldBar, rt.Bar);
                Assert.Same(old, MapLevelLib.GetRtById(old.ID));
                Assert.Equal(bars + 1, CountBars());
                Assert.Equal(rt.ScenePos, rt.Bar.Scene.transform.position);
                Assert.NotEqual(oldBar.Scene.transform.position, rt.Bar.Scene.transform.position);
            }
            Assert.Equal(rt.WaiterNumUnlocked, TestWorld.GetField<List<long>>(rt.Bar, "waiterList").Count);
        }
        Assert.True(sameSeen && newSeen, "the maps need both ways");
        // MakeNextMap returns -1 once no map is left.
        Assert.Equal(-1, GameManager.M_Main.MakeNextMap());
        Assert.Equal(0, Debug.ExceptionCount);
    }

    /// <summary>
    /// Counts bar indexes upward from 0 until GetBarContral returns null.
    /// </summary>
    private static int CountBars()
    {
        int n = 0;
        while (GameManager.M_Main.GetBarContral(n) != null) n++;
        return n;
    }
    #endregion

    #region hot speed-up
    /// <summary>
    /// With one catmint short, the speed-up stays off. With the exact cost it turns on, empties the
    /// balance, and raises the customer time scale and the waiter speed. It lasts SuperHotTime:
    /// still on at SuperHotTime - 1, off 1.5 seconds later. When it ends, both values return to
    /// normal, the done event fires once and the award panel opens.
    /// </summary>
    [Fact]
    public void HotSpeedUpSpendsCatmintSpeedsTheBarAndEndsAfterSuperHotTime()
    {
        TestWorld.Start();
        Contral_SnackBar bar = Bar;
        MapLevelRt rt = bar.DataRt;
        string catmint = rt.ProtoData.SpeedUpCost.CurrentID;
        long cost = rt.ProtoData.SpeedUpCost.Price;
        float normalScale = rt.CustomerTimeScale, normalSpeed = rt.WaiterMoveSpeed;
        int doneEvents = 0;
        EventHelper.AddListener(GameEventType.HotSpeedUpDone, () => doneEvents++);

        SetMoney(catmint, cost - 1);
        GameManager.M_Main.GeneralContral.HotSpeedUp();
        Assert.False(bar.IsSpeedUpOn);

        SetMoney(catmint, cost);
        GameManager.M_Main.GeneralContral.HotSpeedUp();
        Assert.True(bar.IsSpeedUpOn);
        Assert.Equal(0, Player.GetMoneyAmount(catmint));
        Assert.True(rt.CustomerTimeScale > normalScale);
        Assert.True(rt.WaiterMoveSpeed > normalSpeed);

        TestWorld.Play(rt.ProtoData.SuperHotTime - 1);
        Assert.True(bar.IsSpeedUpOn);
        TestWorld.Play(1.5f);
        Assert.False(bar.IsSpeedUpOn);
        Assert.Equal(1, doneEvents);
        Assert.Equal(normalScale, rt.CustomerTimeScale);
        Assert.Equal(normalSpeed, rt.WaiterMoveSpeed);
        Assert.NotNull(GameManager.M_UI.GetPanel(UIPanelType.award));
        Assert.Equal(0, Debug.ExceptionCount);
    }
    #endregion

    #region chef speed-up radio
    // Holding the radio speeds the chefs while free time lasts; when it runs out the radio charges, and a full
    // charge spends a free chance for another spell of time.
    [Fact]
    public void ChefSpeedUpConsumesItsTimeThenRecharges()
    {
        TestWorld.Start();
        Contral_SnackBar bar = Bar;
        MapLevelRt rt = bar.DataRt;
        float normal = rt.ChefTimeScale;
        float single = GameConfig.PressSpeedUp_SingleTime;
        int chances = Player.ChefSpeedUpChanceLeft;
        Assert.True(Player.ChefSpeedUpTimeLeft > 0);
        GameObject radio = bar.Scene.Radio.gameObject;

        // Holding the radio is simulated by sending OnMouseDown; it starts the chef speed-up and
        // raises the chef time scale.
        radio.SendMessage("OnMouseDown");
        Assert.True(bar.IsPressSpeedUpOn);
        Assert.True(rt.ChefTimeScale > normal);
        TestWorld.Play(1);
        // While the radio is held, the free time counts down.
        Assert.True(Player.ChefSpeedUpTimeLeft < single);
        radio.SendMessage("OnMouseUp");
        Assert.False(bar.IsPressSpeedUpOn);
        Assert.Equal(normal, rt.ChefTimeScale);
        float left = Player.ChefSpeedUpTimeLeft;
        TestWorld.Play(1);
        // After release, the remaining time stays frozen even while play goes on.
        Assert.Equal(left, Player.ChefSpeedUpTimeLeft);

        radio.SendMessage("OnMouseDown");
        // Holding again uses up the rest of the time. The limit of left + 1 seconds allows for
        // frame steps.
        Assert.True(TestWorld.PlayUntil(() => !bar.IsPressSpeedUpOn, left + 1), "the free time did not run out");
        Assert.Equal(0, Player.ChefSpeedUpTimeLeft);
        Assert.Equal(normal, rt.ChefTimeScale);
        Assert.True(Player.IsChargingChefSpeedUpTime);

        // The recharge has to finish within the charge time plus one second. It spends one free
        // chance and refills exactly one single spell of time.
        Assert.True(TestWorld.PlayUntil(() => Player.ChefSpeedUpTimeLeft > 0, GameConfig.PressSpeedUp_ChargeTime + 1), "no recharge");
        Assert.Equal(chances - 1, Player.ChefSpeedUpChanceLeft);
        Assert.Equal(single, Player.ChefSpeedUpTimeLeft);
        Assert.Equal(0, Debug.ExceptionCount);
    }
    #endregion

    #region super eater
    // The super eater comes after 60 s; refused, the timer starts again (and the next wait is longer);
    // accepted, he takes a seat, temporary waiters feed him, then he leaves with an award and frees the seat.
    [Fact]
    public void SuperEaterComesOnItsTimerIsRefusedOrServedByTemporaryWaiters()
    {
        TestWorld.Start();
        Contral_General general = GameManager.M_Main.GeneralContral;
        int comes = 0, leaves = 0;
        EventHelper.AddListener(GameEventType.SuperEaterCome, () => comes++);
        EventHelper.AddListener(GameEventType.SuperEaterLeave, () => leaves++);

        // The super eater must not have come after 59 seconds but must have arrived by 61 seconds.
        TestWorld.Play(59);
        Assert.Equal(0, comes);
        Assert.True(TestWorld.PlayUntil(() => comes == 1, 2));
        // The private seState field tracks the super eater cycle: it waits to occur, then waits to
        // be received.
        Assert.Equal(SuperEaterOccurState.waitingRecieve, TestWorld.GetField<SuperEaterOccurState>(general, "seState"));
        general.RefuseSuperEater();
        Assert.Equal(SuperEaterOccurState.waitingOccur, TestWorld.GetField<SuperEaterOccurState>(general, "seState"));
        // After a refusal, no second arrival happens for 170 seconds, but one comes within the
        // next 15, a longer wait than the first 60.
        TestWorld.Play(170);
        Assert.Equal(1, comes);
        Assert.True(TestWorld.PlayUntil(() => comes == 2, 15));

        Contral_SnackBar bar = Bar;
        string superEaterId = bar.DataRt.ProtoData.SuperEater;
        general.RecieveSuperEater();
        // Finds the customer on this bar whose type id is the map's super eater id, or returns
        // null when there is none.
        Func<DataRt_Customer> superEater = () =>
        {
            foreach (long id in GameManager.M_Database.Lib_Customers.GetCustomersByBarId(bar.DataRtID))
                if (GameManager.M_Database.Lib_Customers.GetCustomer(id).ProtoData.ID == superEaterId) return GameManager.M_Database.Lib_Customers.GetCustomer(id);
            return null;
        };
        Assert.True(TestWorld.PlayUntil(() => superEater() != null, 60), "the super eater found no seat");
        DataRt_Customer se = superEater();
        Assert.Equal(se.ID, Seats(bar)[se.SeatNumber]);
        // The temporary waiters are kept inside the bar's super eater service controller.
        List<long> temps = TestWorld.GetField<List<long>>(TestWorld.GetField<Contral_ServiceSuperEater>(bar, "contral_ServiceSuperEater"), "tempWaiters");
        Assert.True(TestWorld.PlayUntil(() => temps.Count > 0, 10), "no temporary waiters");

        Assert.True(TestWorld.PlayUntil(() => leaves == 1, 120), "the super eater did not leave");
        Assert.False(Seats(bar).ContainsKey(se.SeatNumber) && Seats(bar)[se.SeatNumber] == se.ID);
        // When the super eater leaves, the temporary waiters are removed, the award panel opens
        // and the cycle returns to waiting.
        Assert.Empty(temps);
        Assert.NotNull(GameManager.M_UI.GetPanel(UIPanelType.award));
        Assert.Equal(SuperEaterOccurState.waitingOccur, TestWorld.GetField<SuperEaterOccurState>(general, "seState"));
        Assert.True(TestWorld.PlayUntil(() => superEater() == null, 30));
        Assert.Equal(0, Debug.ExceptionCount);
    }
    #endregion
}
