/*
 * Runs one restaurant level in play, frame by frame. Customers spawn into a line and are seated;
 * they place orders that a waiter or a player tap takes, chefs cook them at stoves, waiters carry
 * the dishes to the seats, and they clear the tables afterwards. An order moves through
 * queueOrderToReceive, queueOrderToCook, cookingOrder, queueOrderToServe and orderListServed,
 * driven partly by Update and partly by global EventHelper events that each handler filters by bar
 * id. InitSnackBar must run first: it binds mapRtID, builds the scene, spawns staff and registers
 * listeners, while OnReStart or Destroy(true) stop the bar and unregister them. At most one
 * special order at a time goes through a separate stove and a waiter group, and the upgrade and
 * unlock methods spend currency and then check whether the level is passed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Contral_SnackBar : MonoBehaviour
{
    #region Field
    /// <summary>
    /// Minimum seconds between two actual customer spawns. Both UpdateCustomer and
    /// OnClickAddCustomer compare Time.time - _timeMakeCustomer against it, so pending customers
    /// trickle out at most one per 0.8 s.
    /// </summary>
    private const float customerMakeInterval = 0.8f;
    /// <summary>
    /// An idle chef with no cooking order whose TimeIntoCurState is older than this many seconds is
    /// told to TakeARest in UpdateChefWork.
    /// </summary>
    private const float restInterval = 8f;
    /// <summary>
    /// Gates Update. It is set true only at the end of a full InitSnackBar and false in
    /// Destroy(true) and OnReStart.
    /// </summary>
    private bool barOpen = false;
    private long mapRtID;
    /// <summary>
    /// Time of the last increment of customerNumToProduct from the CustomerComeInterval timer;
    /// InitSnackBar resets it so the first arrival waits a full interval.
    /// </summary>
    private float _timeLastProduct;
    private float _timeMakeCustomer;
    /// <summary>
    /// Ids of customers standing in line, front at index 0. A customer's index is also its slot for
    /// GetCustomerQueuePos, so ResetQueueCustomer must run after removals to move everyone forward.
    /// </summary>
    private List<long> queueCustomer = new List<long>();
    /// <summary>
    /// Seat index to customer id. Count compared with SeatNumUnlocked decides whether more
    /// customers can be seated; an entry is removed only in OnClearAnOrderEnd or SeeOffSuperEater,
    /// so a seat stays taken until its table is cleared.
    /// </summary>
    private Dictionary<int, long> seatOccupiedData = new Dictionary<int, long>();
    /// <summary>
    /// First in, first out: ArrangeCook dequeues the oldest order to the lowest free stove, and
    /// SetOrderTable lays the orders out in this same order.
    /// </summary>
    private Queue<DataRt_SnackOrder> queueOrderToCook = new Queue<DataRt_SnackOrder>(); //排队订单
    /// <summary>
    /// The single active special order, or null. It is set by ProductOrderForCustomer and cleared
    /// when its customer finishes or on restart; while it is set, CanMakeSpecialtyOrder is false.
    /// </summary>
    private DataRt_SnackOrder curSpecialtyOrder = null;
    /// <summary>
    /// Keyed by stove index, which is also the index into chefList, not by chef id. A key's
    /// presence means that stove is reserved, even while the begin-cook animation is still flying.
    /// </summary>
    private Dictionary<int, DataRt_SnackOrder> cookingOrder = new Dictionary<int, DataRt_SnackOrder>(); //厨师、制作订单
    private List<DataRt_SnackOrder> queueOrderToServe = new List<DataRt_SnackOrder>(); //待上菜订单
    private List<DataRt_SnackOrder> queueOrderToReceive = new List<DataRt_SnackOrder>(); //待点单
    /// <summary>
    /// Orders on tables. GetOrderCanClean scans this for a done order with no waiter;
    /// OnClearAnOrderEnd removes it.
    /// </summary>
    private List<DataRt_SnackOrder> orderListServed = new List<DataRt_SnackOrder>(); //已经上桌的订单
    private List<long> waiterList = new List<long>();
    /// <summary>
    /// Ten fixed idle-line slots. A value of -1 marks a free slot, otherwise the slot holds a
    /// waiter id; the slot index picks the position through GetWaiterQueuePos.
    /// </summary>
    private long[] waiterQue = new long[10];
    /// <summary>
    /// Chef at index i works stove i; ArrangeCook, OnEventDishCookBegin and OnEventDishCookDone all
    /// rely on this pairing through order.StoveIndex.
    /// </summary>
    private List<long> chefList = new List<long>();
    /// <summary>
    /// Created on the first special dish finished in OnEventDishCookDone and reused afterwards to
    /// carry every later special.
    /// </summary>
    private Probe_Helper_WaiterGroup waiterGroup = null;
    private Probe_Helper_Scene _scene = null;
    /// <summary>
    /// True while the hold-to-speed chef radio is active. Stoves read it on cook begin and end, and
    /// UpdateSpeedUp burns speed-up time each frame while it is on.
    /// </summary>
    private bool chefSpeedUpOn = false;

    /// <summary>
    /// The timed "hot" speed-up, separate from the chef radio. It runs from speedUpStartTime for
    /// ProtoData.SuperHotTime seconds.
    /// </summary>
    private bool speedUpOn = false;
    private float speedUpStartTime = 0;
    /// <summary>
    /// Realtime at the last InitSnackBar; special orders are allowed only 20 seconds after it.
    /// </summary>
    private float initTime = 0;
    /// <summary>
    /// Seconds between rounds of hot speed-up effects over seated customers.
    /// </summary>
    private float playActionInterval = 0.2f;
    private float playActionTime;
    private bool specialCustomerCome = false;
    private Contral_ServiceSuperEater contral_ServiceSuperEater;
    /// <summary>
    /// Customers counted as coming but not yet spawned. It is added to the line length both for the
    /// board number and for CustomerQueueIsFull.
    /// </summary>
    private int customerNumToProduct;
    #endregion
    #region Properties

    public DataRt_SnackOrder CurSpecialtyOrder { get { return curSpecialtyOrder; } }
    public long DataRtID
    {
        get
        {
            return mapRtID;
        }
    }
    /// <summary>
    /// Looked up by id on every access and can be null, which is why Update and InitSnackBar return
    /// early when it is.
    /// </summary>
    public MapLevelRt DataRt
    {
        get
        {
            return MapLevelLib.GetRtById(mapRtID);
        }
    }
    /// <summary>
    /// Converts the unlocked table count into seats through the scene, so _scene must already
    /// exist; it is re-read each time, so a table unlock takes effect on the next frame.
    /// </summary>
    public int SeatNumUnlocked
    {
        get
        {
            return _scene.GetSeatNumByTableNum(DataRt.TableNumUnlocked);
        }
    }
    public bool IsSpeedUpOn
    {
        get
        {
            return speedUpOn;
        }
    }
    public bool IsPressSpeedUpOn
    {
        get
        {
            return chefSpeedUpOn;
        }
    }
    /// <summary>
    /// Example: with init at realtime 100, a call at 115 gives false; a call at 121 gives true only
    /// if no special order is active.
    /// </summary>
    public bool CanMakeSpecialtyOrder
    {
        get
        {
            return Time.realtimeSinceStartup - initTime > 20f && CurSpecialtyOrder == null;
        }
    }
    /// <summary>
    /// One-shot flags: UpgradeChef and UpgradeWaiter set them, and the next UpdateChefWork or
    /// UpdateWaiterWork plays the level-up effect on every chef or waiter and then clears them.
    /// </summary>
    public bool ChefLvlUpEff { get; set; }
    public bool WaiterLvlUpEff { get; set; }

    public Probe_Helper_Scene Scene { get { return _scene; } }



    #endregion
    #region unity
    /// <summary>
    /// Binds this bar to a level runtime and builds it: the super-eater helper, the timers, the
    /// scene (created once), the table lock display, waiters in idle slots, chefs at stoves, the
    /// radio state, the queue board, optional starting customers and event listeners, then opens
    /// the bar.
    /// </summary>
    public void InitSnackBar(long mapRtID, bool initCustomer = false)
    {
        this.mapRtID = mapRtID;
        // The super-eater component is added only once, so a later InitSnackBar on the same object
        // reuses it.
        if (contral_ServiceSuperEater == null)
        {
            contral_ServiceSuperEater = gameObject.AddComponent<Contral_ServiceSuperEater>();
            contral_ServiceSuperEater.Init(this);
        }

        // Resetting initTime restarts the 20-second wait before a special order can appear.
        initTime = Time.realtimeSinceStartup;
        _timeLastProduct = Time.time;
        // Without level data nothing else is set up and barOpen is left unchanged.
        if (DataRt == null) return;
        DataRt.SetBar(this);

        // Scene 
        if (_scene == null)
        {
            // The scene prefab is loaded from Resources by the level's SceneId and parented under
            // this bar. On a repeat init the existing scene and its table button hooks are kept.
            string path = "Prefabs/Scenes/" + DataRt.ProtoData.SceneId;
            GameObject prefab = (GameObject)Resources.Load(path);
            GameObject newScene = Instantiate(prefab, transform);

            Vector3 pos = DataRt.ScenePos;
            _scene = newScene.GetComponent<Probe_Helper_Scene>();
            _scene.SetPos(pos);

            // Pressing and releasing the speed-up area drive OnSpeedUpRadio_Down and
            // OnSpeedUpRadio_Up.
            _scene.SetSpeedUpAreaPressCall(OnSpeedUpRadio_Down);
            _scene.SetSpeedUpAreaUpCall(OnSpeedUpRadio_Up);


            for (int i = 0; i < _scene.Tables.Count; i++)
            {
                _scene.Tables[i].SetUnlockButtonOnClick(OnUnlockTable);
                _scene.Tables[i].SetAdUnlockButtonClick(OnAdUnlockTable);
            }


        }

        // Shows the lock and price of the next locked table without the unlock effect.
        SetTableUnlockState(false);

        // Every idle slot is emptied before the starting waiters fill slots 0 to N-1 directly.
        for (int i = 0; i < waiterQue.Length; i++)
        {
            waiterQue[i] = -1;
        }

        // Waiter i is written into slot i, so the unlocked waiter count must not exceed
        // waiterQue.Length (10).
        for (int i = 0; i < DataRt.WaiterNumUnlocked; i++)
        {
            DataRt_Waiter w = AddWaiter(DataRt.GetWaiterNameByIndex(i));
            waiterQue[i] = w.ID;
            w.SetPos(_scene.GetWaiterQueuePos(i));
            w.Role.Turn(_scene.WaiterQueDirection);

        }

        // Chef i is placed at chef position i so that it stands at stove i, matching the index
        // pairing used by ArrangeCook.
        for (int i = 0; i < DataRt.ChefNumUnlocked; i++)
        {
            string id = DataRt.GetChefNameByIndex(i);
            long chef_id = AddChef(id);
            DataRt_Chef chef = GameManager.M_Database.Lib_Waiters.GetChef(chef_id);
            chef.SetPos(_scene.GetChefPos(i));
        }

        // Sets the radio look from saved speed-up time and may switch chef speed-up on at once
        // when ad time remains.
        InitRadio();

        // Customer Queue
        _scene.SetCustomerQueueNumber(0);
        _scene.SetBoardClickListener(OnClickAddCustomer);


        // With initCustomer set, about half the seats start filled with customers at random
        // stages.
        if (initCustomer) initCustomers();

        // Paired with UnregisterEvents in Destroy(true) and OnReStart.
        RegisterEvents();

        barOpen = true;

    }

    /// <summary>
    /// The listeners are global, so each handler first compares the order's, waiter's or customer's
    /// BarID with DataRtID and ignores other bars.
    /// </summary>
    void RegisterEvents()
    {
        EventHelper.AddListener<DataRt_SnackOrder>(GameEventType.DishCookBegin, OnEventDishCookBegin);
        EventHelper.AddListener<DataRt_SnackOrder>(GameEventType.DishCookDone, OnEventDishCookDone);
        EventHelper.AddListener<DataRt_SnackOrder>(GameEventType.DishTakenByWaiter, OnEventDishTakenByWaiter);
        EventHelper.AddListener<DataRt_SnackOrder>(GameEventType.DishServed, OnEventDishServed);
        EventHelper.AddListener<long>(GameEventType.WaiterCleanDone, OnEventWaiterCleanDone);
        EventHelper.AddListener<long>(GameEventType.WaiterTakeOrderDone, OnEventWaiterTakeOrderDone);
        EventHelper.AddListener<long>(GameEventType.CustomerDone, OnEventCustomerDone);
        EventHelper.AddListener<DataRt_SnackOrder>(GameEventType.TalkBoxClick, OnEventTalkBoxClick);
        EventHelper.AddListener<DataRt_SnackOrder>(GameEventType.DishRemainClick, OnEventDishRemainClick);
        EventHelper.AddListener(GameEventType.PressSpeedUpTimeUp, OnPressSpeedUpTimeUp);
        EventHelper.AddListener(GameEventType.RefreshData, OnRefreshData);
    }
    /// <summary>
    /// Removes exactly the delegates added in RegisterEvents.
    /// </summary>
    void UnregisterEvents()
    {
        EventHelper.RemoveListener<DataRt_SnackOrder>(GameEventType.DishCookBegin, OnEventDishCookBegin);
        EventHelper.RemoveListener<DataRt_SnackOrder>(GameEventType.DishCookDone, OnEventDishCookDone);
        EventHelper.RemoveListener<DataRt_SnackOrder>(GameEventType.DishTakenByWaiter, OnEventDishTakenByWaiter);
        EventHelper.RemoveListener<DataRt_SnackOrder>(GameEventType.DishServed, OnEventDishServed);
        EventHelper.RemoveListener<long>(GameEventType.WaiterCleanDone, OnEventWaiterCleanDone);
        EventHelper.RemoveListener<long>(GameEventType.WaiterTakeOrderDone, OnEventWaiterTakeOrderDone);
        EventHelper.RemoveListener<long>(GameEventType.CustomerDone, OnEventCustomerDone);
        EventHelper.RemoveListener<DataRt_SnackOrder>(GameEventType.TalkBoxClick, OnEventTalkBoxClick);
        EventHelper.RemoveListener<DataRt_SnackOrder>(GameEventType.DishRemainClick, OnEventDishRemainClick);
        EventHelper.RemoveListener(GameEventType.PressSpeedUpTimeUp, OnPressSpeedUpTimeUp);
        EventHelper.RemoveListener(GameEventType.RefreshData, OnRefreshData);
    }

    void SetCurSpecialty(DataRt_SnackOrder specialtyOrder)
    {
        curSpecialtyOrder = specialtyOrder;
    }

    /// <summary>
    /// Puts an existing customer at the back of the line if the line is below QueueCustomerSizeMax;
    /// otherwise it does nothing. The customer first appears at the born position and either walks
    /// to its slot or is placed there directly.
    /// </summary>
    public void OnComeNewCustomer(long Id)
    {
        if (queueCustomer.Count < DataRt.QueueCustomerSizeMax)
        {
            DataRt_Customer customer = GameManager.M_Database.Lib_Customers.GetCustomer(Id);
            if (customer != null)
            {
                Vector3 pos = _scene.GetCustomerQueuePos(queueCustomer.Count);
                Vector3 bornPos = _scene.GetCustomerBornPos();
                customer.Role.transform.position = bornPos;
                // The id joins the queue before the walk ends, so the next arrival already gets
                // the following slot.
                queueCustomer.Add(Id);
                // Example: with QueDirection right, born x = 5 and slot x = 2, the customer walks;
                // with slot x = 8 it is placed at the slot at once. The left direction mirrors
                // this.
                if ((_scene.QueDirection == Vector2Int.right && pos.x < bornPos.x)
                    || (_scene.QueDirection == Vector2Int.left && pos.x > bornPos.x))
                {
                    customer.Role.Walk();
                    GameManager.M_Move.AddWayFinding(_scene,
                    customer.Role.gameObject,
                    pos,
                    () =>
                    {
                        customer.Role.Stand();
                        // The inLine state is set only once the customer has arrived.
                        customer.State = DataRt_Customer.CustomerState.inLine;
                    });

                }
                else
                {
                    customer.Role.transform.position = pos;
                    customer.State = DataRt_Customer.CustomerState.inLine;
                    customer.Role.Stand();
                }
            }
        }
    }




    /// <summary>
    /// A tap on the board adds one pending customer if the line is not full. If the spawn cooldown
    /// has passed and fewer than 6 stand in line, that customer is spawned immediately and the
    /// pending count drops back.
    /// </summary>
    void OnClickAddCustomer()
    {
        if (!CustomerQueueIsFull())
        {
            customerNumToProduct++;
            // The limit of 6 caps the physical line independently of QueueCustomerSizeMax; extra
            // customers stay pending and UpdateCustomer spawns them later.
            if (Time.time - _timeMakeCustomer > customerMakeInterval && queueCustomer.Count < 6)
            {
                customerNumToProduct--;
                _timeMakeCustomer = Time.time;
                // A customer type is picked uniformly from the level's customer list.
                int index = UnityEngine.Random.Range(0, DataRt.ProtoData.CustomerList.Count);
                string customerId = DataRt.ProtoData.CustomerList[index];
                DataRt_Customer customer = GameManager.M_Database.Productor_Customers.CreateCustomer(customerId, CustomerType.normal);
                customer.BarID = DataRtID;
                customer.Role.transform.position = CustomerBornPos();
                customer.Role.GetComponent<WayFinding>().SetSpeed(DataRt.CustomerMoveSpeed);
                customer.Role.SetTimeScale(DataRt.CustomerTimeScale);
                OnComeNewCustomer(customer.ID);
            }

            // The board shows pending plus queued customers.
            _scene.SetCustomerQueueNumber(customerNumToProduct + queueCustomer.Count);
            _scene.Board.PlayAddCustomerEffect();
        }

    }


    /// <summary>
    /// A tap on the leftovers of a done order clears it at once, as if it had been cleaned. Any
    /// waiter heading there is stopped and sent back to the idle line; WaiterID is reset first, and
    /// that waiter has already been sent back here before OnClearAnOrderEnd runs. The click sound
    /// plays even when the order is not done.
    /// </summary>
    public void OnEventDishRemainClick(DataRt_SnackOrder theOrder)
    {
        if (theOrder.BarID != DataRtID) return;
        if (theOrder.State == DataRt_SnackOrder.OrderState.done)
        {
            DataRt_Waiter waiter = GameManager.M_Database.Lib_Waiters.GetWaiter(theOrder.WaiterID);
            if (waiter != null)
            {
                GameManager.M_Move.RemoveWayFinding(waiter.Role.gameObject);
                theOrder.WaiterID = -1;
                SendWaiterToEdleQue(waiter.ID);
            }


            OnClearAnOrderEnd(theOrder);
        }
        AudioManager.Am.PlaySound("Sound/dianji");
    }

    /// <summary>
    /// A tap on a customer's order bubble takes the order without a waiter. A waiter already
    /// assigned to it is stopped and returned to idle, and then the order follows the same path as
    /// one taken by a waiter.
    /// </summary>
    public void OnEventTalkBoxClick(DataRt_SnackOrder theOrder)
    {
        if (theOrder.BarID != DataRtID) return;
        if (theOrder.WaiterID != -1)
        {
            DataRt_Waiter waiter = GameManager.M_Database.Lib_Waiters.GetWaiter(theOrder.WaiterID);
            GameManager.M_Move.RemoveWayFinding(waiter.Role.gameObject);
            SendWaiterToEdleQue(waiter.ID);
        }


        DataRt_Customer customer = GameManager.M_Database.Lib_Customers.GetCustomer(theOrder.CustomerID);
        if (customer != null) customer.OnMyOrderReceived();

        theOrder.OnReceived();
        ReceiveAnOrder(theOrder);
        AudioManager.Am.PlaySound("Sound/dianji");
    }

    /// <summary>
    /// When the held speed-up time runs out, the radio shows the charging look if chances remain
    /// and the auto look otherwise, then it acts as a release; the release is ignored while ad time
    /// remains.
    /// </summary>
    private void OnPressSpeedUpTimeUp()
    {
        if (GameManager.M_DataRt.PlayerData.ChefSpeedUpChanceLeft > 0)
        {
            _scene.Radio.SetChargeState();
        }
        else
        {
            _scene.Radio.SetAutoState();
        }
        OnSpeedUpRadio_Up();
    }
    /// <summary>
    /// The radio goes back to its normal look only once the ad speed-up time is used up.
    /// </summary>
    private void OnRefreshData()
    {
        if (DataRt.ChefSpeedUpTimeLeft_AD <= 0)
        {
            _scene.Radio.SetNormalState();
        }
    }
    /// <summary>
    /// Order of precedence: remaining ad time wins and also turns chef speed-up on immediately;
    /// otherwise all-time-spent gives the auto look, charging gives the charge look, and anything
    /// else gives the normal look.
    /// </summary>
    private void InitRadio()
    {
        if (DataRt.ChefSpeedUpTimeLeft_AD > 0)
        {
            _scene.Radio.SetAutoState();
            SetOnPressSpeedUp();
            return;
        }
        if (GameManager.M_DataRt.PlayerData.AllChefSpeedUpTimeCost)
        {
            _scene.Radio.SetAutoState();
        }
        else if (GameManager.M_DataRt.PlayerData.IsChargingChefSpeedUpTime)
        {
            _scene.Radio.SetChargeState();
        }
        else
        {
            _scene.Radio.SetNormalState();
        }
    }

    /// <summary>
    /// The index is the count of unlocked tables, which is the next locked table. Example: with 4
    /// entries and 2 unlocked, table 2 shows the price of entry 2; with all 4 unlocked, consume is
    /// -1. On a real unlock the effect plays on index - 1, the table just opened.
    /// </summary>
    public void SetTableUnlockState(bool isUnlock)
    {
        int consume = -1;
        int index = DataRt.TableNumUnlocked;
        if (DataRt.TableNumUnlocked < DataRt.ProtoData.TableUnlockList.Count) consume = DataRt.ProtoData.TableUnlockList[index].Consume;
        _scene.SetTableLockState(index, consume);
        if (isUnlock)
        {
            _scene.showUnlockEffect(index - 1);
        }
    }

    /// <summary>
    /// Takes an order off the waiting list and flies its icon from the customer's bubble to the
    /// order table (normal) or the special stove. The order enters the cook pipeline only in the
    /// animation callback, which captures the id so that an order destroyed meanwhile is skipped.
    /// </summary>
    public void ReceiveAnOrder(DataRt_SnackOrder newOrder)
    {
        //唤起点单成功后
        // Adding to Queue For Cook

        DataRt_Customer customer = GameManager.M_Database.Lib_Customers.GetCustomer(newOrder.CustomerID);
        queueOrderToReceive.Remove(newOrder);
        long orderId = newOrder.ID;
        if (newOrder.Type == DataRt_SnackOrder.OrderType.normal)
        {
            // The target slot comes from the current cook queue length capped at 2, read before
            // this order is queued.
            GameManager.M_Animation.AddMotionReceiveOrder(
            customer.GetTalkBoxPos(),
            GetOrderTablePosToFlowTo(),
            newOrder.GetShowSprite(),
            () =>
            {
                OnMotionRecieveOrderDone(orderId);
            });
        }
        else
        {
            GameManager.M_Animation.AddMotionReceiveOrder(
           customer.GetTalkBoxPos(),
           GetSpecialStovePosToFlowTo(),
           newOrder.GetShowSprite(),
           () =>
           {
               OnMotionRecieveOrderDone(orderId);
           });
        }


    }
    /// <summary>
    /// Re-fetches the order by id; a null result means it was removed, for example by OnReStart,
    /// and nothing happens. A normal order becomes waitingCook, takes the order-table sorting, is
    /// queued and laid out. A special order skips the queue and starts cooking through
    /// DishCookBegin right away.
    /// </summary>
    public void OnMotionRecieveOrderDone(long orderId)
    {
        DataRt_SnackOrder order = GameManager.M_Database.Lib_Orders.GetOrder(orderId);
        if (order != null)
        {
            if (order.Type == DataRt_SnackOrder.OrderType.normal)
            {
                order.State = DataRt_SnackOrder.OrderState.waitingCook;
                order.OrderHelp.OnSetOrderState(DataRt_SnackOrder.OrderState.waitingCook);
                int lastSortingOrder = GetOrderTableSortingOrder();
                order.OrderHelp.SetSortingOrder(lastSortingOrder);
                queueOrderToCook.Enqueue(order);
                SetOrderTable();
            }
            else
            {
                EventHelper.Dispatch(GameEventType.DishCookBegin, order);
            }

        }
    }

    /// <summary>
    /// Setting WaiterID marks the order as taken, so GetOrderCanClean stops offering it to other
    /// waiters.
    /// </summary>
    public void OnClearAnOrderBegin(DataRt_SnackOrder theOrder, DataRt_Waiter theWaiter)
    {
        theOrder.WaiterID = theWaiter.ID;
        theWaiter.GotoClean();
    }
    /// <summary>
    /// Final step for any order: it frees the seat, leaves the served list and is removed from the
    /// library and destroyed. Only normal orders send a waiter back and hide their sprite here,
    /// because special orders are carried by the waiter group.
    /// </summary>
    public void OnClearAnOrderEnd(DataRt_SnackOrder theOrder)
    {
        if (theOrder.Type == DataRt_SnackOrder.OrderType.normal)
        {
            DataRt_Waiter waiter = GameManager.M_Database.Lib_Waiters.GetWaiter(theOrder.WaiterID);
            if (waiter != null) SendWaiterToEdleQue(waiter.ID);
            theOrder.ShowSprite(false);
            theOrder.State = DataRt_SnackOrder.OrderState.none;
        }
        // 清理客人信息
        seatOccupiedData.Remove(theOrder.SeatNumber);
        orderListServed.Remove(theOrder);
        GameManager.M_Database.Lib_Orders.RemoveOrder(theOrder.ID);
        GameManager.M_Database.Productor_Order.DestroyOrder(theOrder, false);
    }

    /// <summary>
    /// Call on Serving motion over
    /// </summary>
    /// <param name="theOrder"></param>
    public void ServeAnOrder(DataRt_SnackOrder theOrder)
    {
        theOrder.SetDishFlip(false);
        long price = theOrder.GetPrice();
        GameManager.M_Main.GeneralContral.AddExp(price);
        GameManager.M_Main.GeneralContral.AddMoney(DishesLib.BillingCurrency, price, false);
        orderListServed.Add(theOrder);
        theOrder.OnServed();
        int seatIndex = GetSeatIndexByCustomerId(theOrder.CustomerID);
        theOrder.SetPos(_scene.GetDishPosBySeatIndex(seatIndex));
        theOrder.SetSortingOrder(_scene.GetDishSortingOrderBySeatIndex(seatIndex));
        AudioManager.Am.PlaySound("Sound/shouqian");
    }



    /// <summary>
    /// Each frame runs, in order: customers (spawn, seat, eat), chefs (assign orders, advance
    /// cooking), waiters (update, give idle ones tasks) and the speed-up timers. It does nothing
    /// until InitSnackBar has opened the bar.
    /// </summary>
    private void Update()
    {
        if (DataRt == null) return;
        if (!barOpen) return;
        // Customer
        // Adding order to queue
        UpdateCustomer();
        // Chef
        // Cooking Order
        UpdateChefWork();
        // Waiter
        // Doing Motion
        UpdateWaiterWork();
        // SpeedUp
        UpdateSpeedUp();
        // While the waiter group carries the special dish, the dish is pinned to the group's dish
        // anchor and drawn one layer above the group.
        if (CurSpecialtyOrder != null && CurSpecialtyOrder.State == DataRt_SnackOrder.OrderState.beingServed)
        {
            CurSpecialtyOrder.SetPos(waiterGroup.DishPos.position);
            CurSpecialtyOrder.SetSortingOrder(waiterGroup.SortingOrder + 1);
        }
    }


    /// <summary>
    /// Adds a pending customer every CustomerComeInterval while the line is not full, spawns
    /// pending ones one per cooldown, seats a waiting super eater or queued customers when seats
    /// are free, and ticks eating for seated customers.
    /// </summary>
    private void UpdateCustomer()
    {
        //Produce Customer
        if (Time.time - _timeLastProduct > DataRt.CustomerComeInterval && !CustomerQueueIsFull())
        {
            // Example: with an interval of 5 s, at t = 5.1 the pending count rises by one; at t =
            // 5.9 (0.8 s after the last spawn) that customer is spawned if fewer than 6 stand in
            // line.
            _timeLastProduct = Time.time;
            customerNumToProduct++;
            _scene.SetCustomerQueueNumber(customerNumToProduct + queueCustomer.Count);
        }

        if (Time.time - _timeMakeCustomer > customerMakeInterval && queueCustomer.Count < 6 && customerNumToProduct > 0)
        {
            customerNumToProduct--;
            _timeMakeCustomer = Time.time;
            int index = UnityEngine.Random.Range(0, DataRt.ProtoData.CustomerList.Count);
            string customerId = DataRt.ProtoData.CustomerList[index];
            DataRt_Customer customer = GameManager.M_Database.Productor_Customers.CreateCustomer(customerId, CustomerType.normal);
            customer.BarID = DataRtID;
            customer.Role.transform.position = CustomerBornPos();
            customer.Role.GetComponent<WayFinding>().SetSpeed(DataRt.CustomerMoveSpeed);
            customer.Role.SetTimeScale(DataRt.CustomerTimeScale);
            OnComeNewCustomer(customer.ID);
        }

        // A requested super eater waits until a seat is free; the flag is cleared before the
        // attempt, so ServeASuperCustomer gets one try per request.
        if (seatOccupiedData.Count < SeatNumUnlocked)
        {
            if (specialCustomerCome)
            {
                specialCustomerCome = false;
                ServeASuperCustomer();
            }
        }

        //Ser Customer
        if (seatOccupiedData.Count < SeatNumUnlocked && queueCustomer.Count > 0) ServeInCustomers();

        // Seats are walked from the highest unlocked index down; customers whose proto has Fat set
        // are skipped by this eating update.
        for (int i = SeatNumUnlocked - 1; i >= 0; i--)
        {
            if (seatOccupiedData.ContainsKey(i))
            {
                DataRt_Customer theCustomer = GameManager.M_Database.Lib_Customers.GetCustomer(seatOccupiedData[i]);
                if (theCustomer != null)
                {
                    if (!theCustomer.ProtoData.Fat) theCustomer.UpdateEating();
                }
            }
        }

    }

    /// <summary>
    /// ArrangeCook runs first so a stove freed last frame gets the next order. Progress advances
    /// only when the order's state is cooking, which begins after the begin-cook animation
    /// dispatches DishCookBegin. A chef with no order stands up when its rest animation ends and
    /// rests again after restInterval seconds idle.
    /// </summary>
    private void UpdateChefWork()
    {
        ArrangeCook();
        for (int i = 0; i < chefList.Count; i++)
        {
            DataRt_Chef chef = GameManager.M_Database.Lib_Waiters.GetChef(chefList[i]);
            //Cooking
            if (cookingOrder.ContainsKey(i))
            {
                if (cookingOrder[i].State == DataRt_SnackOrder.OrderState.cooking)
                {
                    float process = cookingOrder[i].UpdateCookProcess();
                    _scene.GetStove(i).SetCookProcess(process);
                }
            }
            else
            {
                //Resting
                if (chef.State == DataRt_Chef.ChefState.edle)
                {
                    if (chef.Role. RestDone())
                    {
                        chef.Role.Stand();
                    }
                    if (Time.time - chef.TimeIntoCurState > restInterval)
                    {
                        chef.TakeARest();
                    }
                }
            }
        }

        // The special stove advances the current special order the same way and shows its
        // CookProcess.
        if (curSpecialtyOrder != null && curSpecialtyOrder.State == DataRt_SnackOrder.OrderState.cooking)
        {
            if (curSpecialtyOrder.Type == DataRt_SnackOrder.OrderType.normal)
            {
                Debug.Log("特殊菜的类型为普通型！！Error");
            }
            curSpecialtyOrder.UpdateCookProcess();
            _scene.SpecialStove.SetCookProcess(curSpecialtyOrder.CookProcess);
        }

        for (int i = 0; i < chefList.Count; i++)
        {
            DataRt_Chef chef = GameManager.M_Database.Lib_Waiters.GetChef(chefList[i]);
            if (ChefLvlUpEff)
            {
                chef.Role.onLvlUp();
            }
        }

        // The flag is cleared after every chef has received the effect, so it fires for one frame
        // only.
        if (ChefLvlUpEff)
        {
            ChefLvlUpEff = false;
        }
    }

    /// <summary>
    /// Each waiter is updated, and an idle one is given a task in the same frame. The level-up
    /// effect flag is consumed like the chef one.
    /// </summary>
    private void UpdateWaiterWork()
    {
        foreach (long id in waiterList)
        {
            DataRt_Waiter waiter = GameManager.M_Database.Lib_Waiters.GetWaiter(id);
            waiter.UpdateWorking();
            if (waiter.State == DataRt_Waiter.WaiterState.edle) ArrangeWorkForWaiter(id);

            if (WaiterLvlUpEff)
            {
                waiter.Role.onLvlUp();
            }
        }

        if (WaiterLvlUpEff)
        {
            WaiterLvlUpEff = false;
        }
    }

    /// <summary>
    /// While hot speed-up is on, every 0.2 s each occupied seat has a 4 in 10 chance
    /// (Random.Range(0, 10) gives 0 to 9, and 0 to 3 pass) to play an effect at the customer's
    /// head. Hot speed-up ends SuperHotTime seconds after the latest HotSpeedUp call.
    /// </summary>
    public void UpdateSpeedUp()
    {
        if (speedUpOn)
        {
            // Speeding UI
            if (Time.time - playActionTime > playActionInterval)
            {
                playActionTime = Time.time;
                foreach (KeyValuePair<int, long> data in seatOccupiedData)
                {
                    int random = UnityEngine.Random.Range(0, 10);
                    if (random < 4)
                    {
                        DataRt_Customer customer = GameManager.M_Database.Lib_Customers.GetCustomer(data.Value);
                        if (customer != null && customer.InSeat)
                        {
                            Panel_Main main = (Panel_Main)GameManager.M_UI.GetPanel(UIPanelType.main);
                            if (main != null)
                            {
                                main.PlayHotSpeedUpAction(customer.HeadPos);
                            }
                            
                        }
                    }
                }
            }
            // Checking If Speed Up Done
            if (Time.time - speedUpStartTime > DataRt.ProtoData.SuperHotTime)
            {
                HotSpeedUpDone();
            }
        }
        // Speed Up Chef - Radio.
        if (chefSpeedUpOn)
        {
            // Chef speed-up burns ad time first and the player's own time only when no ad time is
            // left, by one frame's delta each frame.
            if (DataRt.ChefSpeedUpTimeLeft_AD > 0)
            {
                ConsumeChefSpeedUpTimeAD();
            }
            else
            {
                GameManager.M_Main.GeneralContral.ConsumeChefSpeedUpTime(Time.deltaTime);
            }
        }

    }

    /// <summary>
    /// 调度厨师，把订单从厨师队列调度到厨师队伍中，即开始制作订单
    /// </summary>

    private void ArrangeCook()
    {
        for (int i = 0; i < chefList.Count; i++)
        {
            Probe_Helper_Table stove = _scene.GetStove(i);
            DataRt_Chef chef = GameManager.M_Database.Lib_Waiters.GetChef(chefList[i]);

            //For No Order in cooking
            
            if (!cookingOrder.ContainsKey(i))
            {
                //有订单在排队
                if (queueOrderToCook.Count > 0)
                {
                    DataRt_SnackOrder order = queueOrderToCook.Dequeue();
                    SetOrderTable();
                    cookingOrder.Add(i, order);
                    Debug.Log("烹饪结束事件：加入烹饪中队列：" + order.ID);
                    order.StoveIndex = i;
                    long orderId = order.ID;
                    GameManager.M_Animation.AddMotionBeginCook(
                        _scene.GetOrderTablePos(0),
                        stove.GetCookPos(),
                        order.GetShowSprite(),
                        () =>
                        {
                            OnMotionBeginCookDone(orderId);
                        }
                    );
                }
            }
        }


    }

    /// <summary>
    /// 烹饪动画完成后，开始烹饪后续
    /// </summary>
    /// <param name="orderId"></param>
    private void OnMotionBeginCookDone(long orderId)
    {
        DataRt_SnackOrder order = GameManager.M_Database.Lib_Orders.GetOrder(orderId);
        if (order != null) EventHelper.Dispatch(GameEventType.DishCookBegin, order);

    }

    /// <summary>
    /// 完成一个订单的处理（制作）
    /// </summary>
    /// <param name="theOrder"></param>
    public void OnEventDishCookDone(DataRt_SnackOrder theOrder)
    {
        if (theOrder.BarID != DataRtID)
        {
            Debug.Log("烹饪结束事件：Id不符合 " + theOrder.ID);
            return;
        }
        if (theOrder.Type == DataRt_SnackOrder.OrderType.normal)
        {
            Probe_Helper_Table stove = _scene.GetStove(theOrder.StoveIndex);
            DataRt_Chef chef = GameManager.M_Database.Lib_Waiters.GetChef(chefList[theOrder.StoveIndex]);

            chef.OnCookDone();
            // Removing the key lets ArrangeCook give this stove its next order while the finished
            // dish is still flying.
            cookingOrder.Remove(theOrder.StoveIndex);

            stove.OnCookDone(chefSpeedUpOn);
            long orderId = theOrder.ID;
            theOrder.ShowSprite(false);
            GameManager.M_Animation.AddMotionCookOver(
                stove.GetCookPos(),
                GetDishTablePosToFlowTo(),
                theOrder.GetShowSprite(),
                theOrder.DishLevel,
                () =>
                {
                    OnMotionCookOverDone(orderId);
                });
        }
        else
        {
            Probe_Helper_Table stove = _scene.SpecialStove;
            stove.OnCookDone(chefSpeedUpOn);
            curSpecialtyOrder.State = DataRt_SnackOrder.OrderState.waitingServe;

            string wagonGroupID = DataRt.ProtoData.WaiterList[0];
            string trolleyID = DataRt.ProtoData.WaiterList[0];
            if (waiterGroup == null)
            {
                waiterGroup = GameManager.M_Database.Productor_Waiter.CreateWaiterGroup(wagonGroupID, trolleyID);
                waiterGroup.SetSpeed(DataRt.ProtoData.InitialWaiterSpeed);
                waiterGroup.SetTimeScale(1);
            }
            waiterGroup.Walk();
            waiterGroup.transform.position = _scene.WaiterGroupPos;

            GameManager.M_Move.AddWayFinding(_scene,
            waiterGroup.gameObject,
            _scene.SpecialStove.GetDishTakePos(),
            () =>
            {
                EventHelper.Dispatch(GameEventType.DishTakenByWaiter, theOrder);
            });

        }
    }

    /// <summary>
    /// On arrival the dish becomes visible and waits for serving, is sorted to the dish table,
    /// joins queueOrderToServe and the table is laid out again; only then can GetOrderCanServe
    /// offer it.
    /// </summary>
    private void OnMotionCookOverDone(long orderId)
    {
        DataRt_SnackOrder order = GameManager.M_Database.Lib_Orders.GetOrder(orderId);
        if (order != null)
        {
            order.ShowSprite(true);
            order.WaitForServe();
            order.OrderHelp.SetSortingOrder(_scene.DishTable.GetDishTableSortingOrder());
            queueOrderToServe.Add(order);
            SetDishTable();
        }
    }

    /// <summary>
    /// 完成服务员清理事件
    /// </summary>
    /// <param name="waiterId"></param>
    private void OnEventWaiterCleanDone(long waiterId)
    {
        DataRt_Waiter waiter = GameManager.M_Database.Lib_Waiters.GetWaiter(waiterId);
        if (waiter.BarID != DataRtID) return;
        if (waiter != null)
        {
            OnClearAnOrderEnd(waiter.Order);
            SendWaiterToEdleQue(waiter.ID);
        }
    }

    /// <summary>
    /// After a waiter finishes taking an order at the table, the order goes through ReceiveAnOrder
    /// just like a bubble tap, the customer and order are told it was received, and the waiter
    /// returns to idle.
    /// </summary>
    private void OnEventWaiterTakeOrderDone(long waiterId)
    {
        DataRt_Waiter waiter = GameManager.M_Database.Lib_Waiters.GetWaiter(waiterId);
        if (waiter.BarID != DataRtID) return;
        if (waiter != null)
        {
            DataRt_Customer customer = GameManager.M_Database.Lib_Customers.GetCustomer(waiter.Order.CustomerID);
            ReceiveAnOrder(waiter.Order);
            customer.OnMyOrderReceived();
            waiter.Order.OnReceived();
            SendWaiterToEdleQue(waiterId);
        }
    }

    /// <summary>
    /// 完成服务员上菜事件
    /// </summary>
    /// <param name="theOrder"></param>
    private void OnEventDishTakenByWaiter(DataRt_SnackOrder theOrder)
    {

        if (theOrder.BarID != DataRtID) return;
        if (theOrder.Type == DataRt_SnackOrder.OrderType.normal)
        {
            DataRt_Waiter waiter = GameManager.M_Database.Lib_Waiters.GetWaiter(theOrder.WaiterID);
            if (waiter != null)
            {
                waiter.State = DataRt_Waiter.WaiterState.servingDish;
                GameManager.M_Move.AddWayFinding(_scene,
                    waiter.Role.gameObject,
                    _scene.GetCleanPosBySeatIndex(theOrder.SeatNumber),
                    () =>
                    {
                        EventHelper.Dispatch(GameEventType.DishServed, theOrder);
                    }
                );
            }
        }
        else
        {
            // The beingServed state makes Update pin the special dish to the waiter group each
            // frame.
            theOrder.State = DataRt_SnackOrder.OrderState.beingServed;

            waiterGroup.Carry();

            GameManager.M_Move.AddWayFinding(_scene,
                    waiterGroup.gameObject,
                    _scene.GetServePosBySeatIndex(theOrder.SeatNumber),
                    () =>
                    {
                        EventHelper.Dispatch(GameEventType.DishServed, theOrder);
                    }
                );
        }
    }

    /// <summary>
    /// 厨师开始制作事件
    /// </summary>
    private void OnEventDishCookBegin(DataRt_SnackOrder theOrder)
    {
        if (theOrder.BarID != DataRtID) return;
        if (theOrder.Type == DataRt_SnackOrder.OrderType.normal)
        {
            DataRt_Chef chef = GameManager.M_Database.Lib_Waiters.GetChef(chefList[theOrder.StoveIndex]);
            Probe_Helper_Table stove = _scene.GetStove(theOrder.StoveIndex);

            chef.OnCookBegin();
            theOrder.OnCookBegin(stove);
            stove.OnCookBegin(chefSpeedUpOn);
        }
        else
        {
            theOrder.ShowSprite(true);
            theOrder.OnCookBegin(_scene.SpecialStove);
            _scene.SpecialStove.OnCookBegin(chefSpeedUpOn);
        }
    }

    /// <summary>
    /// Normal: the customer becomes happy and starts the meal, the order is paid through
    /// ServeAnOrder, the waiter returns to idle and a drop may appear. Special: same payment, then
    /// the waiter group walks to the leave position derived from where it served, with no arrival
    /// callback and no drop.
    /// </summary>
    private void OnEventDishServed(DataRt_SnackOrder theOrder)
    {

        if (theOrder.BarID != DataRtID) return;
        if (theOrder.Type == DataRt_SnackOrder.OrderType.normal)
        {
            DataRt_Waiter waiter = GameManager.M_Database.Lib_Waiters.GetWaiter(theOrder.WaiterID);
            DataRt_Customer customer = GameManager.M_Database.Lib_Customers.GetCustomer(theOrder.CustomerID);
            customer.Role.SetFacialExpression(EFacialExpression.happy);


            customer.State = DataRt_Customer.CustomerState.havingMeal;
            ServeAnOrder(theOrder);
            SendWaiterToEdleQue(waiter.ID);
            customer.Role.Eat();
            DropRandomly(customer.ID);
        }
        else
        {
            if (theOrder != curSpecialtyOrder)
            {
                Debug.LogError("特殊菜出错");
            }
            DataRt_Customer customer = GameManager.M_Database.Lib_Customers.GetCustomer(theOrder.CustomerID);
            customer.Role.SetFacialExpression(EFacialExpression.happy);

            customer.State = DataRt_Customer.CustomerState.havingMeal;
            ServeAnOrder(theOrder);
            Vector3 servePos = waiterGroup.transform.position;
            Vector3 leavePos = _scene.GetLeavePos(servePos);
            waiterGroup.Walk();
            GameManager.M_Move.AddWayFinding(_scene,
                    waiterGroup.gameObject,
                   leavePos,
                   null
               );
            customer.Role.Eat();
        }
    }

    /// <summary>
    /// 完成一位顾客上菜后的离开
    /// </summary>
    /// <param name="customerId"></param>
    private void OnEventCustomerDone(long customerId)
    {
        DataRt_Customer customer = GameManager.M_Database.Lib_Customers.GetCustomer(customerId);
        if (customer.BarID != DataRtID) return;
        if (customer != null)
        {
            DataRt_SnackOrder customerOrder = GameManager.M_Database.Lib_Orders.GetOrder(customer.OrderID);
            //Special Order Done
            if (customerOrder == null)
            {
                Debug.LogError("订单不存在");
                return;
            }

            if (customerOrder.Type == DataRt_SnackOrder.OrderType.special)
            {
                if (curSpecialtyOrder != null && curSpecialtyOrder == customerOrder)
                {
                    curSpecialtyOrder.OnFinished();
                    OnClearAnOrderEnd(curSpecialtyOrder);
                    curSpecialtyOrder = null;
                    SeeOffACustomer(customer.ID);
                }
                else
                {
                    Debug.LogError("特殊菜出错了");
                }


            }
            else
            {
                DataRt_SnackOrder serOrder = orderListServed.Find((DataRt_SnackOrder order) => { return order.ID == customer.OrderID; });
                serOrder.OnFinished();

                SeeOffACustomer(customer.ID);
            }
        }




    }

    #endregion



    /// <summary>
    /// Reapplies the current DataRt time scales and move speeds to every waiter, every customer of
    /// this bar and every chef. Both speed-up toggles call it so characters already in motion pick
    /// up the new values.
    /// </summary>
    public void SetAllSpeed()
    {
        foreach (long waiterId in waiterList)
        {
            DataRt_Waiter waiter = GameManager.M_Database.Lib_Waiters.GetWaiter(waiterId);
            if (waiter != null)
            {
                waiter.SetActionTimeScale(DataRt.WaiterTimeScale);
                if (waiter.Role.GetComponent<WayFinding>() != null) waiter.Role.GetComponent<WayFinding>().SetSpeed(DataRt.WaiterMoveSpeed);
            }
        }
        List<long> customers = GameManager.M_Database.Lib_Customers.GetCustomersByBarId(mapRtID);
        foreach (long cusId in customers)
        {
            DataRt_Customer customer = GameManager.M_Database.Lib_Customers.GetCustomer(cusId);
            if (customer != null)
            {
                customer.Role.SetTimeScale(DataRt.CustomerTimeScale);
                if (customer.Role.GetComponent<WayFinding>() != null) customer.Role.GetComponent<WayFinding>().SetSpeed(DataRt.CustomerMoveSpeed);
            }
        }
        foreach (long chefId in chefList)
        {
            DataRt_Chef chef = GameManager.M_Database.Lib_Waiters.GetChef(chefId);
            if (chef != null)
            {
                chef.Role.SetTimeScale(DataRt.ChefTimeScale);
            }
        }
    }

    // Arrange If Any One in edle
    private void ArrangeWorkForAllWaiters()
    {
        foreach (long waiterId in waiterList)
        {
            ArrangeWorkForWaiter(waiterId);
        }
    }


    /// <summary>
    /// Gives one idle waiter of this bar a task, with priority take an order, then carry a ready
    /// dish, then clear a finished table, each time choosing the first unassigned order in its
    /// list. A waiter not in waiterList or not found does nothing.
    /// </summary>
    private void ArrangeWorkForWaiter(long waiterId, bool breakCurWork = false)
    {
        DataRt_Waiter theWaiter = GameManager.M_Database.Lib_Waiters.GetWaiter(waiterId);

        if (theWaiter == null || !waiterList.Contains(waiterId)) return;
        if (theWaiter.State != DataRt_Waiter.WaiterState.edle)
        {
            if (!breakCurWork) return;
        }

        if (theWaiter.State == DataRt_Waiter.WaiterState.edle)
        {
            // Check Eatable Order
            DataRt_SnackOrder orderToReceive = GetOrderCanReceive();
            DataRt_SnackOrder orderToServe = GetOrderCanServe();
            DataRt_SnackOrder orderToClean = GetOrderCanClean();


            if (orderToReceive != null)
            {
                // Leaving the idle slot and cancelling any walk back to it comes before the new
                // walk is set.
                SendWaiterToTask(theWaiter.ID);
                GameManager.M_Move.RemoveWayFinding(theWaiter.Role.gameObject);

                theWaiter.GotoRecieveOrder(orderToReceive);
                // The order is bound to the waiter before the walk so GetOrderCanReceive stops
                // offering it to other waiters in the same frame.
                orderToReceive.ToBeReceivedByWaiter(theWaiter);
                Vector3 customerPos = _scene.GetServePosBySeatIndex(orderToReceive.SeatNumber);
                DataRt_Customer theCustomer = GameManager.M_Database.Lib_Customers.GetCustomer(orderToReceive.CustomerID);
                GameManager.M_Move.AddWayFinding(_scene,
                theWaiter.Role.gameObject,
                customerPos,
                () =>
                {
                    theCustomer.Role.SetFacialExpression(EFacialExpression.normal);
                    theCustomer.State = DataRt_Customer.CustomerState.ordering;
                    theWaiter.StartTakingOrder(_scene.GetWaiterHorizontalDirection(orderToReceive.SeatNumber));
                }, false);


            }
            else if (orderToServe != null)
            {
                SendWaiterToTask(theWaiter.ID);
                GameManager.M_Move.RemoveWayFinding(theWaiter.Role.gameObject);
                theWaiter.State = DataRt_Waiter.WaiterState.takingDish;

                // WaiterID hides the order from GetOrderCanServe at once; it leaves
                // queueOrderToServe only when the waiter reaches the dish table, after which the
                // table is laid out again.
                orderToServe.WaiterID = theWaiter.ID;
                theWaiter.Role.WalkWithEmptyDish();
                theWaiter.Order = orderToServe;
                GameManager.M_Move.AddWayFinding(_scene,
                    theWaiter.Role.gameObject,
                    _scene.DishTable.GetDishTakePos(),
                    () =>
                    {
                        theWaiter.Role.WalkWithDish();
                        queueOrderToServe.Remove(orderToServe);
                        SetDishTable();
                        EventHelper.Dispatch(GameEventType.DishTakenByWaiter, orderToServe);
                    }, false
                );
            }
            else if (orderToClean != null)
            {
                SendWaiterToTask(theWaiter.ID);
                GameManager.M_Move.RemoveWayFinding(theWaiter.Role.gameObject);
                theWaiter.Order = orderToClean;
                // Marks the order as being cleaned and sends the waiter into clean mode; the
                // facing direction is worked out now and used when the waiter arrives.
                OnClearAnOrderBegin(orderToClean, theWaiter);
                Vector2 faceDirection = _scene.GetWaiterVerticalDirection(orderToClean.SeatNumber);
                Vector3 cleanPos = _scene.GetCleanPosBySeatIndex(orderToClean.SeatNumber);
                GameManager.M_Move.AddWayFinding(_scene,
                    theWaiter.Role.gameObject,
                    cleanPos,
                    () =>
                    {
                        theWaiter.BegainClean(faceDirection);
                    }, false
                    );

            }
        }
    }


    // Arrange customer to seat
    // For Motion
    private void ServeInCustomers()
    {
        // Seats customers until the seats are full or the line is empty, since each ServeACustomer
        // takes the front customer; then the board number is refreshed and the rest of the line
        // moves forward.
        while (seatOccupiedData.Count < SeatNumUnlocked && queueCustomer.Count > 0)
        {
            ServeACustomer();
        }
        _scene.SetCustomerQueueNumber(customerNumToProduct + queueCustomer.Count);
        ResetQueueCustomer();
    }

    void HandleOrder(DataRt_SnackOrder order)
    {
        switch (order.State)
        {
            case DataRt_SnackOrder.OrderState.waitingTake:
                break;
            case DataRt_SnackOrder.OrderState.cooking:
                break;
        }
    }



    public Vector3 CustomerBornPos()
    {
        return _scene.GetCustomerBornPos();
    }

    // Return -1 if no empty seat

    int GetEmptySeat()
    {
        // Picks a random free seat among 0 to SeatNumUnlocked - 1, or -1 when none is free.
        // Example: with 4 seats and seats 1 and 3 taken, it returns 0 or 2 with equal chance.
        List<int> emptySeatNumberList = new List<int>();
        for (int i = 0; i < SeatNumUnlocked; i++)
        {
            if (!seatOccupiedData.ContainsKey(i))
            {
                emptySeatNumberList.Add(i);
            }
        }
        if (emptySeatNumberList.Count > 0)
        {
            int randomIndex = UnityEngine.Random.Range(0, emptySeatNumberList.Count);
            return emptySeatNumberList[randomIndex];
        }
        else
            return -1;
    }

    /// <summary>
    /// Only raises a flag; UpdateCustomer seats the super eater on the first frame with a free
    /// seat.
    /// </summary>
    public void PrepareToServeSpecialCustomer()
    {
        specialCustomerCome = true;
    }

    /// <summary>
    /// The super eater skips the line: it is created seated at a random free seat, facing the
    /// table, takes the seat entry and is handed to the super-eater controller. With no free seat
    /// it returns and the request is dropped.
    /// </summary>
    public void ServeASuperCustomer()
    {
        int seatNumber = GetEmptySeat();
        if (seatNumber < 0) return;
        DataRt_Customer superEater = GameManager.M_Database.Productor_Customers.CreateCustomer(DataRt.ProtoData.SuperEater, CustomerType.normal);
        superEater.BarID = DataRtID;
        superEater.SetSeatNumber(seatNumber);
        superEater.SetPos(_scene.GetSuperEaterSitPosBySeatIndex(seatNumber));
        superEater.Role.Turn(_scene.GetSitDirectionBySeatIndex(seatNumber));
        seatOccupiedData[seatNumber] = superEater.ID;
        contral_ServiceSuperEater.ServeASpecialCustomer(superEater);


    }
    /// <summary>
    /// Frees the super eater's seat, and only when it belongs to this bar.
    /// </summary>
    public void SeeOffSuperEater(DataRt_Customer superEater)
    {
        if (superEater.BarID == DataRtID)
        {
            if (seatOccupiedData.ContainsKey(superEater.SeatNumber)) seatOccupiedData.Remove(superEater.SeatNumber);
        }
    }

    //return customerId
    public long ServeACustomer()
    {
        // Returns the seated customer's id, or -1 when the line is empty or no seat is free. The
        // seat is reserved at once; the order is created only when the customer arrives and is
        // then appended to the waiting-to-order list.
        long customerToServeId = -1;
        int seatNumber = GetEmptySeat();
        if (queueCustomer.Count > 0 && seatNumber >= 0)
        {
            customerToServeId = queueCustomer[0];
            DataRt_Customer customer = GameManager.M_Database.Lib_Customers.GetCustomer(customerToServeId);
            if (customer != null)
            {
                queueCustomer.RemoveAt(0);
                seatOccupiedData[seatNumber] = customerToServeId;
                customer.OnGotoSeat(seatNumber);
                // The customer walks out of line from the queue start position to the seat.
                GameManager.M_Move.AddWayFindingOutQueue(_scene,
                customer.Role.gameObject,
                _scene.QueStartPos,
                _scene.GetSeat(seatNumber).transform.position,
                () =>
                {
                    customer.OnArriveSeat();
                    DataRt_SnackOrder order = ProductOrderForCustomer(customer);
                    customer.OnMakeOrder(order);
                    queueOrderToReceive.Add(order);
                }, true);
            }
        }
        return customerToServeId;
    }


    /// <summary>
    /// The order is special when the player owns any specialty and CanMakeSpecialtyOrder holds. A
    /// special order becomes the current one, which closes the gate until it is finished.
    /// </summary>
    public DataRt_SnackOrder ProductOrderForCustomer(DataRt_Customer theCustomer)
    {
        DataRt_SnackOrder.OrderType type = DataRt_SnackOrder.OrderType.normal;
        if (GameManager.M_DataRt.PlayerData.SpecialtyCount.Count > 0 && CanMakeSpecialtyOrder) type = DataRt_SnackOrder.OrderType.special;
        DataRt_SnackOrder newOrder = ProductOrderForCustomer(theCustomer, type);



        if (type == DataRt_SnackOrder.OrderType.special) curSpecialtyOrder = newOrder;
        return newOrder;
    }
    /// <summary>
    /// Dish id and level depend on the order type. The order is registered in Lib_Orders so the
    /// id-based callbacks can find it, and it copies the customer's seat number, so the seat must
    /// be set on the customer before this call.
    /// </summary>
    public DataRt_SnackOrder ProductOrderForCustomer(DataRt_Customer theCustomer, DataRt_SnackOrder.OrderType orderType)
    {
        string dishId = GetDishIdByCustomer(theCustomer, orderType);
        int dishLevel = GetDishLevelById(dishId, orderType);
        DataRt_SnackOrder newOrder = GameManager.M_Database.Productor_Order.ProductOrder(dishId, dishLevel, orderType);
        newOrder.BarID = DataRtID;
        newOrder.CustomerID = theCustomer.ID;
        newOrder.SeatNumber = theCustomer.SeatNumber;
        GameManager.M_Database.Lib_Orders.AddOrder(newOrder);
        theCustomer.SetOrder(newOrder);
        return newOrder;
    }

   
    /// <summary>
    /// A normal order picks uniformly from the level's unlocked dishes; a special order picks from
    /// the player's unlocked specialties.
    /// </summary>
    private string GetDishIdByCustomer(DataRt_Customer theCustomer, DataRt_SnackOrder.OrderType theType)
    {
        if (theType == DataRt_SnackOrder.OrderType.normal)
        {
            List<string> dishIds = DataRt.GetUnlockDishId();
            int index = UnityEngine.Random.Range(0, dishIds.Count);
            return dishIds[index];
        }
        else
        {
            List<string> dishIds = GameManager.M_DataRt.PlayerData.GetUnlockSpecialtyIds();
            if (dishIds.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, dishIds.Count);
                return dishIds[index];

            }
            else
                return string.Empty;
        }
    }

    /// <summary>
    /// A drop is made only for the newest map level and only when the customer has no anger. A
    /// random drop id is drawn and skipped when empty, and "catmint" is skipped while hot speed-up
    /// is on. Clicking the drop dispatches DropItemClick and destroys it.
    /// </summary>
    public void DropRandomly(long customerId)
    {
        DataRt_Customer customer = GameManager.M_Database.Lib_Customers.GetCustomer(customerId);
        MapLevelRt mapRt = MapLevelLib.GetNewestMapRt();
        if (customer == null || mapRt == null) return;
        if (mapRt.ID != DataRtID) return;
        if (customer.AngryNum > 0) return;

        // Random A Item
        string dropId = CustomerLib.RandomDropCurrentId();
        if (string.IsNullOrEmpty(dropId)) return;

        if (dropId == "catmint")
        {
            if (IsSpeedUpOn) return;
        }

        DataRt_Drop newDrop = GameManager.M_Database.Productor_Item.ProductDrop(dropId, 1);
        newDrop.SetPos(customer.Role.transform.position);
        newDrop.SetClickCall(() =>
        {
            EventHelper.Dispatch(GameEventType.DropItemClick, newDrop);
            GameManager.M_Database.Productor_Item.DestoryDrop(newDrop);
        });
    }
    public string RandomDishId()
    {
        List<string> dishIds = DataRt.GetUnlockDishId();
        int index = UnityEngine.Random.Range(0, dishIds.Count);
        return dishIds[index];
    }
    /// <summary>
    /// Normal dish levels come from this level's data; specialty levels come from the player data.
    /// </summary>
    int GetDishLevelById(string dishId, DataRt_SnackOrder.OrderType orderType)
    {
        int dishLvl = 0;
        if (orderType == DataRt_SnackOrder.OrderType.normal)
            dishLvl = DataRt.GetDishLevel(dishId);
        else
            dishLvl = GameManager.M_DataRt.PlayerData.GetSpecialtyLevel(dishId);
        return dishLvl;
    }


    //customer离开
    public bool SeeOffACustomer(long Id)
    {
        // The customer walks to the leave position and is removed from the library and destroyed
        // on arrival. The seat is not touched here, and the result is always true.
        DataRt_Customer customer = GameManager.M_Database.Lib_Customers.GetCustomer(Id);
        customer.Role.Walk();
        customer.Role.GetHappy();
        GameManager.M_Move.AddWayFinding(_scene,
            customer.Role.gameObject,
            _scene.LeavePos,
            () =>
            {
                GameManager.M_Database.Lib_Customers.RemoveCustomer(customer.ID);
                GameManager.M_Database.Productor_Customers.DestroyCustomer(customer);
            }, false
            );

        return true;
    }

    /// <summary>
    /// Pending customers count as if in line. Example: with a max of 8, 5 in line and 3 pending,
    /// the line is full.
    /// </summary>
    public bool CustomerQueueIsFull()
    {
        return queueCustomer.Count + customerNumToProduct >= DataRt.QueueCustomerSizeMax;
    }

    /// <summary>
    /// Retargets every queued customer to the slot matching its current index, so customers shift
    /// forward after the front is seated.
    /// </summary>
    public void ResetQueueCustomer()
    {
        for (int i = 0; i < queueCustomer.Count; i++)
        {
            Vector3 pos = _scene.GetCustomerQueuePos(i);
            DataRt_Customer customerI = GameManager.M_Database.Lib_Customers.GetCustomer(queueCustomer[i]);
            // Only customers standing still keep their current height as the target.
            if (!GameManager.M_Move.ObjMoving(customerI.Role.gameObject))
            {
                // 防止覆盖由move脚本触发的队列移动事件，因为走到队伍尽头后，他的位置绝对是pos
                // 导致反方向unsync
                pos.y = customerI.Role.transform.position.y;
            }
            customerI.Role.Walk();
            GameManager.M_Move.AddWayFinding(_scene,
                customerI.Role.gameObject,
                pos,
                () =>
                {
                    customerI.Role.Stand();
                }, true
                );
        }
    }

    /// <summary>
    /// The first order, in the order customers made them, that no waiter has taken yet, or null.
    /// </summary>
    DataRt_SnackOrder GetOrderCanReceive()
    {
        foreach (DataRt_SnackOrder order in queueOrderToReceive)
        {
            if (order.WaiterID == -1) return order;
        }
        return null;
    }

    public int GetOrderTableSortingOrder()
    {
        if (_scene != null) return _scene.GetOrderTableSortingOrder();
        return 0;
    }

    /// <summary>
    /// Queued orders fill the order-table slots in queue order. Orders beyond the slot count are
    /// hidden, and the tip then shows the total; for example, 3 slots and 5 queued show the first 3
    /// with a tip of 5.
    /// </summary>
    public void SetOrderTable()
    {
        Probe_Helper_Table orderTable = _scene.OrderTable;
        if (orderTable != null)
        {
            int i = 0;
            foreach (DataRt_SnackOrder order in queueOrderToCook)
            {
                if (i < orderTable.DishPoses.Count)
                {
                    order.SetPos(orderTable.DishPoses[i].position);
                    order.ShowSprite(true);
                }
                else
                    order.ShowSprite(false);
                i++;
            }
            if (queueOrderToCook.Count > orderTable.DishPoses.Count)
            {
                orderTable.SetNumTip(queueOrderToCook.Count);
                orderTable.ShowNumTip(true);
            }
            else
                orderTable.ShowNumTip(false);
        }
    }

    /// <summary>
    /// Lays out the dishes waiting to be served the same way on the dish table, with a count tip
    /// once they outnumber the slots.
    /// </summary>
    public void SetDishTable()
    {
        Probe_Helper_Table dishTable = _scene.DishTable;
        if (dishTable != null)
        {
            int i = 0;
            foreach (DataRt_SnackOrder order in queueOrderToServe)
            {
                if (i < dishTable.DishPoses.Count)
                {
                    order.SetPos(dishTable.OrderPoses[i].position);
                    order.ShowSprite(true);
                }
                else
                {
                    order.ShowSprite(false);
                }
                i++;
            }
            if (queueOrderToServe.Count > dishTable.DishPoses.Count)
            {
                dishTable.SetNumTip(queueOrderToServe.Count);
                dishTable.ShowNumTip(true);
            }
            else
            {
                dishTable.ShowNumTip(false);
            }
        }


    }
    /// <summary>
    /// The first ready dish with no waiter bound to it, or null.
    /// </summary>
    DataRt_SnackOrder GetOrderCanServe()
    {
        foreach (DataRt_SnackOrder order in queueOrderToServe)
        {
            if (order.WaiterID == -1) return order;
        }
        return null;
    }
    /// <summary>
    /// Returns -1 when the customer holds no seat entry.
    /// </summary>
    int GetSeatIndexByCustomerId(long customer_id)
    {
        foreach (KeyValuePair<int, long> data in seatOccupiedData)
        {
            if (data.Value == customer_id) return data.Key;
        }
        return -1;

    }
    /// <summary>
    /// Only orders already finished and not yet claimed by a waiter can be cleaned.
    /// </summary>
    DataRt_SnackOrder GetOrderCanClean()
    {
        foreach (DataRt_SnackOrder order in orderListServed)
        {
            if (order.State == DataRt_SnackOrder.OrderState.done && order.WaiterID == -1) return order;
        }
        return null;
    }

    /// <summary>
    /// The next free slot, capped at the third: 0 dishes waiting gives slot 0 and 5 waiting gives
    /// slot 2. It must be read before the new dish is added to the queue.
    /// </summary>
    public Vector3 GetDishTablePosToFlowTo()
    {
        int count = queueOrderToServe.Count;
        if (count > 2) count = 2;
        return _scene.DishTable.GetDishPosByIndex(count);
    }

    /// <summary>
    /// Same rule for the order table: the cook queue length, capped at 2, gives the slot index.
    /// </summary>
    public Vector3 GetOrderTablePosToFlowTo()
    {
        int count = queueOrderToCook.Count;
        if (count > 2) count = 2;
        return _scene.OrderTable.GetDishPosByIndex(count);
    }

    public Vector3 GetSpecialStovePosToFlowTo()
    {
        return _scene.SpecialStove.GetCookPos();
    }

    /// <summary>
    /// A dish at level 0 is still locked and costs UnlockCost; otherwise the cost is the level-up
    /// consume for its current level. Only a successful spend upgrades the dish, plays the sound,
    /// dispatches DishLevelUp and checks the level pass.
    /// </summary>
    public void OnDishUpgrade(int index)
    {
        string dishId = DataRt.ProtoData.DishesList[index];
        DishesProto dishData = DishesLib.GetProtoById(dishId);
        int level = DataRt.DishLevel[dishId];
        long upgradeConsume = 0;
        if (level == 0)
        {
            upgradeConsume = dishData.UnlockCost;
        }
        else
        {
            upgradeConsume = dishData.GetLevelUpConsume(level);
        }

        if (GameManager.M_Main.GeneralContral.ConsumeMoney(MapLevelLib.UpgradeCurrency, upgradeConsume))
        {
            DataRt.UpgradeDish(index);
            AudioManager.Am.PlaySound("Sound/gongnengshengji");
            EventHelper.Dispatch(GameEventType.DishLevelUp, DataRtID, index);
            CheckMapThrough(true);
        }
    }

    /// <summary>
    /// After a successful spend, existing waiters get the new move speed and new waiters are added
    /// until the list matches the unlocked count, each placed in the first free idle slot. A higher
    /// count plays the new-hire sound; otherwise the level-up effect flag is raised.
    /// </summary>
    public void UpgradeWaiter()
    {
        int upgradeConsume = DataRt.ProtoData.WaiterUpgradeConsume(DataRt.WaiterLevel);
        if (GameManager.M_Main.GeneralContral.ConsumeMoney(MapLevelLib.UpgradeCurrency, upgradeConsume))
        {
            int curLvl = DataRt.WaiterLevel;
            int curNum = DataRt.WaiterNumUnlocked;
            DataRt.UpgradeWaiter();
            int nextLvl = DataRt.WaiterLevel;
            int nextNum = DataRt.WaiterNumUnlocked;
            CheckMapThrough(true);
            float speed = DataRt.WaiterMoveSpeed;
            foreach (long waiterId in waiterList)
            {
                DataRt_Waiter waiter = GameManager.M_Database.Lib_Waiters.GetWaiter(waiterId);
                waiter.SetSpeed(speed);
            }
            while (waiterList.Count < DataRt.WaiterNumUnlocked)
            {
                string waiterName = DataRt.GetWaiterNameByIndex(waiterList.Count);
                DataRt_Waiter w = AddWaiter(waiterName);
                w.SetPos(_scene.GetWaiterQueuePos(GetAnWaiterEdlePos()));
                SendWaiterToEdleQue(w.ID);
            }

            if (nextNum > curNum)
            {
                //获得新服务员
                AudioManager.Am.PlaySound("Sound/shebeijiesuo");
            }
            else
            {
                //旧服务员升级，之后会播放一个特效。WaiterLvlUpEff = true
                AudioManager.Am.PlaySound("Sound/gongnengshengji");
                WaiterLvlUpEff = true;
            }


            EventHelper.Dispatch(GameEventType.WaiterLevelUp, DataRtID, curLvl, nextLvl);
        }
    }

    /// <summary>
    /// Old and new chef counts come from the proto at the old and new level. Added chefs stand at
    /// the position of their own index so they line up with their stove; when no chef is added, the
    /// level-up effect flag is raised.
    /// </summary>
    public void UpgradeChef()
    {
        int upgradeConsume = DataRt.ProtoData.ChefUpgradeConsume(DataRt.ChefLevel);
        if (GameManager.M_Main.GeneralContral.ConsumeMoney(MapLevelLib.UpgradeCurrency, upgradeConsume))
        {
            int curLvl = DataRt.ChefLevel;
            int curNum = DataRt.ProtoData.ChefCount(DataRt.ChefLevel);
            DataRt.UpgradeChef();
            int nextLvl = DataRt.ChefLevel;
            int nexNum = DataRt.ProtoData.ChefCount(DataRt.ChefLevel);
            CheckMapThrough(true);
            while (chefList.Count < DataRt.ChefNumUnlocked)
            {
                string chefName = DataRt.GetChefNameByIndex(chefList.Count);
                long chefId = AddChef(chefName);
                DataRt_Chef chef = GameManager.M_Database.Lib_Waiters.GetChef(chefId);
                chef.SetPos(_scene.GetChefPos(chefList.Count - 1));
            }


            if (nexNum > curNum)
            {
                //获得新厨师
                AudioManager.Am.PlaySound("Sound/shebeijiesuo");
            }
            else
            {
                //旧厨师升级，之后会播放一个特效。ChefLvlUpEff = true
                AudioManager.Am.PlaySound("Sound/gongnengshengji");
                ChefLvlUpEff = true;
            }

            EventHelper.Dispatch(GameEventType.ChefLevelUp, DataRtID, curLvl, nextLvl);
        }
    }

    /// <summary>
    /// Marketing upgrade: spend, upgrade, sound, event and a level-pass check, in that order.
    /// </summary>
    public void UpgradeMarketing()
    {
        int upgradeConsume = DataRt.ProtoData.AdUpgradeConsume(DataRt.AdLevel);
        if (GameManager.M_Main.GeneralContral.ConsumeMoney(MapLevelLib.UpgradeCurrency, upgradeConsume))
        {
            DataRt.UpgradeMarketing();
            AudioManager.Am.PlaySound("Sound/gongnengshengji");
            EventHelper.Dispatch(GameEventType.MarketingLevelUp, DataRtID);
            CheckMapThrough(true);
        }
    }

    /// <summary>
    /// Does nothing once every table is unlocked. Otherwise it charges the next table's consume,
    /// and on success unlocks it, refreshes the lock display with the effect and dispatches
    /// TableUnlock.
    /// </summary>
    public void OnUnlockTable()
    {
        if (DataRt.TableNumUnlocked >= DataRt.ProtoData.TableUnlockList.Count) return;

        int upgradeConsume = DataRt.ProtoData.TableUnlockList[DataRt.TableNumUnlocked].Consume;

        if (GameManager.M_Main.GeneralContral.ConsumeMoney(MapLevelLib.UpgradeCurrency, upgradeConsume))
        {
            DataRt.UnlockTable();
            AudioManager.Am.PlaySound("Sound/shebeijiesuo");
            CheckMapThrough(true);
            SetTableUnlockState(true);
            EventHelper.Dispatch(GameEventType.TableUnlock, DataRtID);
        }
    }

    /// <summary>
    /// The same unlock as OnUnlockTable, but with no currency spent.
    /// </summary>
    public void OnAdUnlockTable()
    {
        if (DataRt.TableNumUnlocked >= DataRt.ProtoData.TableUnlockList.Count) return;
        DataRt.UnlockTable();
        AudioManager.Am.PlaySound("Sound/shebeijiesuo");
        CheckMapThrough(true);
        SetTableUnlockState(true);
        EventHelper.Dispatch(GameEventType.TableUnlock, DataRtID);
    }

    /// <summary>
    /// Creates the waiter, registers it with this bar and applies current speeds; the caller must
    /// position it and put it in an idle slot.
    /// </summary>
    public DataRt_Waiter AddWaiter(string waiterName)
    {
        DataRt_Waiter waiter = GameManager.M_Database.Productor_Waiter.CreateWaiterByName(waiterName);
        waiterList.Add(waiter.ID);
        waiter.BarID = DataRtID;
        waiter.SetSpeed(DataRt.WaiterMoveSpeed);
        waiter.SetActionTimeScale(DataRt.WaiterTimeScale);
        return waiter;
    }

    /// <summary>
    /// Builds the chef from its proto sprite, parents it under this bar and registers it in
    /// Lib_Waiters before its ID is read and stored in chefList; the caller sets its position.
    /// </summary>
    public long AddChef(string chefName)
    {
        ChefProto chefData = ChefLib.GetProtoById(chefName);
        DataRt_Chef chef = new DataRt_Chef();
        GameObject chefObj = GameManager.M_Prefab.NewChef(chefData.Sprite);
        chefObj.SetActive(true);
        chefObj.transform.parent = transform;
        chef.Role = chefObj.GetComponent<Probe_Helper_Role>();
        GameManager.M_Database.Lib_Waiters.AddChef(chef);
        chef.Role.SetTimeScale(DataRt.ChefTimeScale);
        chefList.Add(chef.ID);

        return chef.ID;
    }

    /// <summary>
    /// Integer half of the seats: 5 seats give 2 starting customers.
    /// </summary>
    int GetInitCustomerNum()
    {
        return SeatNumUnlocked / 2;
    }

    /// <summary>
    /// Creates the starting customers, each with a random stage. A sitting-in customer walks from
    /// the queue start to a seat and orders on arrival; waiting-to-order is seated with an order to
    /// take; waiting-for-food is seated with an order in the cook queue or the serve queue;
    /// having-meal is eating with a served dish; done walks away. Every order here is normal.
    /// </summary>
    public void initCustomers()
    {
        int initCustomerNum = GetInitCustomerNum();
        DataRt_Customer.CustomerState[] states = new DataRt_Customer.CustomerState[]{
        DataRt_Customer.CustomerState.sittingIn,
        DataRt_Customer.CustomerState.waitingToOrder,
        DataRt_Customer.CustomerState.waitingForFood,
        DataRt_Customer.CustomerState.havingMeal,
        DataRt_Customer.CustomerState.done
        };
        for (int i = 0; i < initCustomerNum; i++)
        {
            int index = UnityEngine.Random.Range(0, DataRt.ProtoData.CustomerList.Count);
            string customerId = DataRt.ProtoData.CustomerList[index];
            DataRt_Customer customerI = GameManager.M_Database.Productor_Customers.CreateCustomer(customerId, CustomerType.normal);
            customerI.BarID = DataRtID;
            customerI.State = states[UnityEngine.Random.Range(0, states.Length)];
            int seatNum = GetEmptySeat();
            switch (customerI.State)
            {
                case DataRt_Customer.CustomerState.sittingIn:
                    {
                        if (seatNum >= 0)
                        {
                            customerI.Role.transform.position = _scene.QueStartPos;
                            seatOccupiedData[seatNum] = customerI.ID;
                            customerI.OnGotoSeat(seatNum);
                            GameManager.M_Move.AddWayFindingOutQueue(_scene,
                            customerI.Role.gameObject,
                            _scene.QueStartPos,
                            _scene.GetSeat(seatNum).transform.position,
                            () =>
                            {
                                customerI.OnArriveSeat();
                                DataRt_SnackOrder order = ProductOrderForCustomer(customerI, DataRt_SnackOrder.OrderType.normal);
                                customerI.OnMakeOrder(order);
                                queueOrderToReceive.Add(order);

                            }, true);

                        }
                        break;
                    }
                case DataRt_Customer.CustomerState.waitingToOrder:
                    {
                        if (seatNum >= 0)
                        {
                            seatOccupiedData[seatNum] = customerI.ID;

                            customerI.SetPos(_scene.GetSitPosBySeatIndex(seatNum));
                            customerI.SitDown(_scene.GetSitDirectionBySeatIndex(seatNum));
                            customerI.SetSeatNumber(seatNum);
                            DataRt_SnackOrder order = ProductOrderForCustomer(customerI, DataRt_SnackOrder.OrderType.normal);
                            customerI.OnMakeOrder(order);
                            queueOrderToReceive.Add(order);


                        }
                        break;
                    }
                case DataRt_Customer.CustomerState.waitingForFood:
                    {
                        if (seatNum >= 0)
                        {
                            seatOccupiedData[seatNum] = customerI.ID;

                            customerI.SetPos(_scene.GetSeat(seatNum).transform.position);
                            customerI.SitDown(_scene.GetSitDirectionBySeatIndex(seatNum));
                            customerI.SetSeatNumber(seatNum);
                            DataRt_SnackOrder order = ProductOrderForCustomer(customerI, DataRt_SnackOrder.OrderType.normal);
                            customerI.SetOrder(order);
                            // Random.Range(0, 2) yields 0 or 1, so each case has an even chance.
                            order.State = UnityEngine.Random.Range(0, 2) == 1 ? DataRt_SnackOrder.OrderState.waitingCook : DataRt_SnackOrder.OrderState.waitingServe;
                            switch (order.State)
                            {
                                case DataRt_SnackOrder.OrderState.waitingCook:
                                    queueOrderToCook.Enqueue(order);
                                    SetOrderTable();
                                    break;
                                case DataRt_SnackOrder.OrderState.waitingServe:
                                    queueOrderToServe.Add(order);
                                    SetDishTable();
                                    break;
                                default:
                                    break;
                            }

                        }
                        break;
                    }
                case DataRt_Customer.CustomerState.havingMeal:
                    {
                        if (seatNum >= 0)
                        {
                            seatOccupiedData[seatNum] = customerI.ID;
                            customerI.Role.transform.position = _scene.GetSeat(seatNum).transform.position;
                            customerI.Role.Eat();
                            customerI.SetSeatNumber(seatNum);
                            DataRt_SnackOrder order = ProductOrderForCustomer(customerI, DataRt_SnackOrder.OrderType.normal);
                            customerI.SetOrder(order);
                            orderListServed.Add(order);
                            order.OnServed();
                            int seatIndex = GetSeatIndexByCustomerId(order.CustomerID);
                            order.SetPos(_scene.GetDishPosBySeatIndex(seatIndex));
                            order.SetSortingOrder(_scene.GetDishSortingOrderBySeatIndex(seatIndex));
                        }
                        break;
                    }
                case DataRt_Customer.CustomerState.done:
                    customerI.Role.transform.position = _scene.GetWayPointPosition(7);
                    customerI.Role.Walk();
                    GameManager.M_Move.AddWayFinding(_scene,
                        customerI.Role.gameObject,
                        _scene.LeavePos,
                        () =>
                        {
                            GameManager.M_Database.Lib_Customers.RemoveCustomer(customerI.ID);
                            GameManager.M_Database.Productor_Customers.DestroyCustomer(customerI);
                        });
                    break;
                default:
                    break;
            }
        }
    }


    /// <summary>
    /// Every call restarts the timer, extending an ongoing boost; only the first call switches the
    /// music, reapplies speeds and dispatches HotSpeedUpBegin.
    /// </summary>
    public void HotSpeedUp()
    {
        speedUpStartTime = Time.time;
        if (!speedUpOn)
        {
            speedUpOn = true;
            AudioManager.Am.ChangeBGM("Sound/BGMHotSpeedUp");
            SetAllSpeed();
            EventHelper.Dispatch(GameEventType.HotSpeedUpBegin, DataRtID);
        }

    }
    /// <summary>
    /// Restores the music and speeds and dispatches HotSpeedUpDone; UpdateSpeedUp calls it once
    /// SuperHotTime has passed.
    /// </summary>
    public void HotSpeedUpDone()
    {
        speedUpOn = false;
        AudioManager.Am.ChangeBGM("Sound/BGMcity");
        SetAllSpeed();
        EventHelper.Dispatch(GameEventType.HotSpeedUpDone);
    }

    /// <summary>
    /// Ignored while the radio is already on. With no time left, the player sees a wait message if
    /// chances remain, or an ad offer whose completion grants ad time and turns speed-up on; with
    /// time left it turns on at once.
    /// </summary>
    public void OnSpeedUpRadio_Down()
    {
        if (chefSpeedUpOn) return;
        if (GameManager.M_DataRt.PlayerData.ChefSpeedUpTimeLeft <= 0)
        {
            if (GameManager.M_DataRt.PlayerData.ChefSpeedUpChanceLeft > 0)
            {
                Confirm_Cancel_Msg cancel_Msg = new Confirm_Cancel_Msg();
                cancel_Msg.content = "需要等充电完成才可以再次加速";
                cancel_Msg.showConfirmBtn = true;
                GameManager.M_UI.PushPanel(UIPanelType.msg, cancel_Msg);
            }
            else
            {
                Confirm_Cancel_Msg cancel_Msg = new Confirm_Cancel_Msg();
                cancel_Msg.content = "看广告可以激活加速15分钟";
                cancel_Msg.showCancelBtn = true;
                cancel_Msg.showConfirmBtn = true;
                cancel_Msg.confirmCall = () => GameManager.M_SDK.PlayAD(delegate
                {
                    DataRt.SetChefSpeedUpTimeAD(GameConfig.PressSpeedUp_SingleTimeAD);
                    SetOnPressSpeedUp();
                });
                GameManager.M_UI.PushPanel(UIPanelType.msg, cancel_Msg);
            }
        }
        else
            SetOnPressSpeedUp();

    }
    /// <summary>
    /// Stoves currently cooking switch to sped-up visuals now; stoves that start later pick it up
    /// from chefSpeedUpOn in OnCookBegin.
    /// </summary>
    public void SetOnPressSpeedUp()
    {
        chefSpeedUpOn = true;
        for (int i = 0; i < DataRt.ChefNumUnlocked; i++)
        {
            if (cookingOrder.ContainsKey(i))
            {
                if (cookingOrder[i].State == DataRt_SnackOrder.OrderState.cooking)
                {
                    Probe_Helper_Table stove = _scene.GetStove(i);
                    stove.OnSpeedUp();
                }
            }
        }
        SetAllSpeed();
        Scene.PlayRadio();
    }

    /// <summary>
    /// A release is ignored while ad time remains, so ad speed-up keeps running without a held
    /// press.
    /// </summary>
    public void OnSpeedUpRadio_Up()
    {
        if (!chefSpeedUpOn) return;
        if (DataRt.ChefSpeedUpTimeLeft_AD > 0)
        {
            return;
        }
        SetOffPressSpeedUp();
    }

    /// <summary>
    /// Mirrors SetOnPressSpeedUp: stoves still cooking end their speed-up, speeds are reapplied and
    /// the radio closes.
    /// </summary>
    private void SetOffPressSpeedUp()
    {
        chefSpeedUpOn = false;
        for (int i = 0; i < DataRt.ChefNumUnlocked; i++)
        {
            if (cookingOrder.ContainsKey(i))
            {
                if (cookingOrder[i].State == DataRt_SnackOrder.OrderState.cooking)
                {
                    Probe_Helper_Table stove = _scene.GetStove(i);
                    stove.OnSpeedUpDone();
                }
            }
        }
        SetAllSpeed();
        Scene.CloseRadio();
    }


    /// <summary>
    /// Spends one frame of ad time; when the spend reports failure the speed-up turns off. The
    /// radio progress is updated either way.
    /// </summary>
    private void ConsumeChefSpeedUpTimeAD()
    {
        if (DataRt.ChefSpeedUpTimeLeft_AD > 0)
        {
            if (!DataRt.ConsumeChefSpeedUpTimeAD(Time.deltaTime))
            {
                SetOffPressSpeedUp();
            }
            _scene.Radio.UpdateSpeedUpProcess(DataRt.ChefSpeedUpProcess_AD);
        }
    }

    /// <summary>
    /// First free idle slot, or -1 when all ten hold waiters.
    /// </summary>
    int GetAnWaiterEdlePos()
    {
        for (int i = 0; i < waiterQue.Length; i++)
        {
            if (waiterQue[i] < 0)
                return i;
        }
        return -1;
    }

    /// <summary>
    /// Clears the waiter's task and walks it to the first free idle slot, turning it to face along
    /// the line on arrival. With no free slot the task is still cleared but the waiter stays where
    /// it is.
    /// </summary>
    private void SendWaiterToEdleQue(long waiterId)
    {
        DataRt_Waiter waiterRt = GameManager.M_Database.Lib_Waiters.GetWaiter(waiterId);
        if (waiterRt != null)
        {
            waiterRt.ClearCurTask();
            int index = GetAnWaiterEdlePos();
            if (index >= 0 && index < waiterQue.Length)
            {
                waiterQue[index] = waiterId;
                Vector3 pos = _scene.GetWaiterQueuePos(index);
                GameManager.M_Move.AddWayFinding(_scene, waiterRt.Role.gameObject, pos, () =>
                {
                    waiterRt.Role.Turn(_scene.WaiterQueDirection);
                }, false);
            }
        }
    }

    /// <summary>
    /// Empties every idle slot holding this waiter so the slot can go to another.
    /// </summary>
    private void SendWaiterToTask(long waiterId)
    {
        DataRt_Waiter waiterRt = GameManager.M_Database.Lib_Waiters.GetWaiter(waiterId);
        if (waiterRt != null)
        {
            for (int i = 0; i < waiterQue.Length; i++)
            {
                if (waiterQue[i] == waiterId)
                {
                    waiterQue[i] = -1;
                }
            }
        }
    }

    //When Unlock one Map Through Use It
    public bool CheckMapThrough(bool showPanel_MapThrough = true)
    {
        // On a pass the next map is made, and the pass panel is shown if asked; the result tells
        // the caller whether that happened.
        bool mapthrough = DataRt.checkPassLevel();
        if (mapthrough)
        {
            GameManager.M_Main.MakeNextMap();
            if (showPanel_MapThrough) GameManager.M_UI.PushPanel(UIPanelType.mapThrough);
        }
        return mapthrough;
    }
    /// <summary>
    /// Only a real destroy closes the bar and drops its listeners; with false nothing changes.
    /// </summary>
    public void Destroy(bool really)
    {
        if (really)
        {
            barOpen = false;
            UnregisterEvents();
        }
    }


    /// <summary>
    /// Chef speed-up is turned off first while stoves and orders still exist, then the bar closes
    /// and unregisters so no callback touches the collections being cleared. It then removes the
    /// special order, the waiter group's path, the super eater, queued and seated customers with
    /// their orders, any remaining orders of this bar, stove visuals, chefs and waiters. waiterQue
    /// is not reset here; InitSnackBar resets it.
    /// </summary>
    public void OnReStart()
    {
        SetOffPressSpeedUp();
        barOpen = false;
        UnregisterEvents();
        if (curSpecialtyOrder != null)
        {
            GameManager.M_Database.Lib_Orders.RemoveOrder(curSpecialtyOrder.ID);
            GameManager.M_Database.Productor_Order.DestroyOrder(curSpecialtyOrder, false);
            curSpecialtyOrder = null;
        }

        if (waiterGroup != null)
        {
            GameManager.M_Move.RemoveWayFinding(waiterGroup.gameObject);
        }
        Debug.Log("清理：烧烤大餐");

        specialCustomerCome = false;
        contral_ServiceSuperEater.Destroy(false);
        Debug.Log("清理：大胃王");

        customerNumToProduct = 0;
        foreach (long id in queueCustomer)
        {
            GameManager.M_Database.Productor_Customers.DestroyCustomerById(id);

        }
        queueCustomer.Clear();
        foreach (KeyValuePair<int, long> data in seatOccupiedData)
        {
            DataRt_Customer customer = GameManager.M_Database.Lib_Customers.GetCustomer(data.Value);
            if (customer != null)
            {
                DataRt_SnackOrder customerOrder = GameManager.M_Database.Lib_Orders.GetOrder(customer.OrderID);
                if (customerOrder != null)
                {
                    GameManager.M_Database.Lib_Orders.RemoveOrder(customerOrder.ID);
                    GameManager.M_Database.Productor_Order.DestroyOrder(customerOrder, false);
                }


            }
            GameManager.M_Database.Productor_Customers.DestroyCustomerById(data.Value);
        }
        seatOccupiedData.Clear();
        Debug.Log("清理旧场景：顾客");

        // Orders still in the library for this bar, whether queued, cooking or served, are removed
        // by bar id, which also catches orders no seated customer pointed to.
        List<long> orders = GameManager.M_Database.Lib_Orders.GetOrderByBarId(DataRtID);
        foreach (long id in orders)
        {
            DataRt_SnackOrder order = GameManager.M_Database.Lib_Orders.GetOrder(id);

            if (order != null)
            {
                GameManager.M_Database.Lib_Orders.RemoveOrder(order.ID);
                GameManager.M_Database.Productor_Order.DestroyOrder(order, false);

            }


        }
        queueOrderToCook.Clear();
        queueOrderToServe.Clear();
        queueOrderToReceive.Clear();
        orderListServed.Clear();
        // Stoves are reset before the cooking map is cleared, because its keys are the stove
        // indexes.
        foreach (KeyValuePair<int, DataRt_SnackOrder> data in cookingOrder)
        {
            _scene.GetStove(data.Key).OnCookDone(false);
        }
        _scene.SpecialStove.OnCookDone(false);
        cookingOrder.Clear();
        Debug.Log("清理旧场景：剩余订单");
        foreach (long id in chefList)
        {
            DataRt_Chef chef = GameManager.M_Database.Lib_Waiters.GetChef(id);
            if (chef != null)
            {
                GameManager.M_Database.Lib_Waiters.RemoveChef(id);
                chef.Destroy();
            }

        }
        chefList.Clear();
        Debug.Log("清理旧场景：厨师");
        foreach (long id in waiterList)
        {
            GameManager.M_Database.Productor_Waiter.DestoryWaiterById(id);
        }
        waiterList.Clear();
        Debug.Log("清理旧场景：服务员");
    }
}
