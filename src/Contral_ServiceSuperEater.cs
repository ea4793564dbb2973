/*
 * Runs a timed serving routine for one special customer at a snack bar. When the customer's show
 * finishes, four temporary waiters spawn with dish orders and queue beside the customer's seat.
 * Each time the head waiter arrives, the customer eats once and the head waiter leaves. The queue
 * moves up and may get a new waiter during the first 20 seconds; when it empties, the customer is
 * paid out and sent away. The queue, the start time and the arrival flag are shared between
 * per-frame Update polling and movement callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Contral_ServiceSuperEater : MonoBehaviour
{
    /// <summary>
    /// Bar that owns the special customer; it supplies the scene geometry, the waiter prototype and
    /// the random dishes.
    /// </summary>
    private Contral_SnackBar _bar;
    /// <summary>
    /// Id of the special customer being served, or -1 when there is none; Update only drives the
    /// waiters while it is 0 or above.
    /// </summary>
    private long superEaterId;

    /// <summary>
    /// Waiter ids in queue order: index 0 is the one being served, and the last entry is the waiter
    /// new arrivals spawn behind.
    /// </summary>
    private List<long> tempWaiters = new List<long>();
    /// <summary>
    /// Set by the head waiter's arrival callback and cleared by Update, so the eating step starts
    /// from Update rather than inside the movement callback.
    /// </summary>
    private bool firstWaiterArrive = false;

    /// <summary>
    /// Side the queue extends toward; GetLeavePos uses the opposite side.
    /// </summary>
    private Vector2 queDirection;
    /// <summary>
    /// Start of the current serving session, used for the 20-second window in which waiters are
    /// replaced.
    /// </summary>
    private float startTime;

    private void Update()
    {
        // 临时服务员逻辑
        if (superEaterId >= 0)
        {
            foreach (var waiterId in tempWaiters)
            {
                DataRt_Waiter waiter = GameManager.M_Database.Lib_Waiters.GetWaiter(waiterId);
                // Each temporary waiter gets its working update on every frame while a customer is
                // being served.
                waiter.UpdateWorking();
            }

            if (firstWaiterArrive)
            {
                firstWaiterArrive = false;
                OnFirstTempWaiterArrived();
            }
        }
    }

    public void Init(Contral_SnackBar _bar)
    {
        superEaterId = -1;
        this._bar = _bar;
        RegistEvents();
    }
    private void RegistEvents()
    {

    }
    // 特殊用途1：接待插旗的超级吃客
    public void ServeASpecialCustomer(DataRt_Customer superEater)
    {
        // The id must be set before OnApplyStart runs, because the spawn, queue and leave
        // positions all look the customer up by it.
        superEaterId = superEater.ID;
        superEater.Role.Show(()=> {
            OnApplyStart();
        });
        queDirection = _bar.Scene.GetSitDirectionBySeatIndex(superEater.SeatNumber);
    }

    // ----------------特殊1代码逻辑-------------
    public void OnApplyStart()
    {
        startTime = Time.time;
        InitQueue();
        RefreshTempWaiterQue();
    }
    /// <summary>
    /// Spawns exactly four waiters; SetPos runs before the id is added, so WaiterInitPos sees the
    /// previous waiter as the last one and places each new waiter behind it.
    /// </summary>
    public void InitQueue()
    {
        for (int i = 0; i < 4; i++)
        {
            // Every temporary waiter uses the first entry of the bar's waiter list as its
            // prototype.
            string waiterId = _bar.DataRt.ProtoData.WaiterList[0];
            DataRt_Waiter tempWaiter = GameManager.M_Database.Productor_Waiter.CreateWaiterByName(waiterId);
            tempWaiter.SetPos(WaiterInitPos());
            tempWaiters.Add(tempWaiter.ID);
            tempWaiter.State = DataRt_Waiter.WaiterState.servingDish;
            tempWaiter.Role.WalkWithDish();

            string dishId = _bar.RandomDishId();
            // Each order is tied to this bar and to the special customer, and it is marked as
            // already being served.
            DataRt_SnackOrder order = GameManager.M_Database.Productor_Order.ProductOrder(dishId, 0, DataRt_SnackOrder.OrderType.normal);
            order.BarID = _bar.DataRtID;
            order.CustomerID = superEaterId;
            order.ShowSprite(true);
            order.State = DataRt_SnackOrder.OrderState.beingServed;
            tempWaiter.Order = order;
        }
    }
    // 第一个临时服务员到超吃身边之后
    public void OnFirstTempWaiterArrived()
    {
        // Guards against an arrival after the queue has already been emptied.
        if (tempWaiters.Count == 0)
            return;
        // The head waiter is removed and its order destroyed before the customer eats. If the
        // customer can no longer be found, the queue is never refreshed, so no further arrival
        // fires.
        long preFirst = tempWaiters[0];
        tempWaiters.RemoveAt(0);

        DataRt_Waiter preFirstWaiter = GameManager.M_Database.Lib_Waiters.GetWaiter(preFirst);

        preFirstWaiter.State = DataRt_Waiter.WaiterState.edle;
        GameManager.M_Database.Lib_Orders.RemoveOrder(preFirstWaiter.Order.ID);
        GameManager.M_Database.Productor_Order.DestroyOrder(preFirstWaiter.Order, false);
        preFirstWaiter.Order = null;

        DataRt_Customer superEater = GameManager.M_Database.Lib_Customers.GetCustomer(superEaterId);
        if (superEater != null)
        {
            superEater.Role.EatOnce(()=> 
            {
                preFirstWaiter.Role.WalkWithEmptyDish();

                foreach (var waiterId in tempWaiters)
                {
                    DataRt_Waiter waiter = GameManager.M_Database.Lib_Waiters.GetWaiter(waiterId);
                    waiter.Role.WalkWithEmptyDish();
                }

                Vector3 leavePos = GetLeavePos();
                // The served waiter walks off toward the side opposite the queue and is destroyed
                // when it gets there.
                GameManager.M_Move.AddWayFinding(_bar.Scene,
                    preFirstWaiter.Role.gameObject,
                    leavePos,
                    () =>
                    {
                        GameManager.M_Database.Productor_Waiter.DestoryWaiter(preFirstWaiter);
                    },
                    true
                );
                // Adds at most one waiter per bite, only during the first 20 seconds. After that,
                // four queued waiters leave 3, 2, 1 and then 0 in turn, and OnApplyEnd runs on
                // that last bite.
                if (tempWaiters.Count < 4 && Time.time - startTime < 20)

                {
                    AddNewTempWaiter();
                }
                // Sends everyone one slot forward; the new head's arrival sets the flag again,
                // which continues the cycle.
                RefreshTempWaiterQue();

                if (tempWaiters.Count == 0)
                {
                    OnApplyEnd();
                }

            });
        } 
    }
    // 立刻送走超级大胃王
    public void OnApplyEnd()
    {
        DataRt_Customer superEater = GameManager.M_Database.Lib_Customers.GetCustomer(superEaterId);

        // Half a minute's income; multiplying before the integer division keeps precision, e.g. 7
        // * 30 / 60 = 3.
        long income = MapLevelLib.GetIncomePerMinu() * 30 / 60;

        _bar.SeeOffSuperEater(superEater);
        GameManager.M_UI.PushPanel(UIPanelType.award, new object[] { AwardType_UI.superEater, DishesLib.BillingCurrency, income });
        EventHelper.Dispatch(GameEventType.SuperEaterLeave);

        if (superEater != null)
        {
            superEater.Role.Walk();

            GameManager.M_Move.AddWayFinding(_bar.Scene,
                superEater.Role.gameObject,
                GetLeavePos(),
                () =>
                {
                    GameManager.M_Database.Productor_Customers.DestroyCustomer(superEater);
                    // Clearing the id here stops Update from driving waiters once the customer has
                    // walked off.
                    superEaterId = -1;
                },
                false
            );
        }
     
    }
    // 更新临时服务员排队
    public void RefreshTempWaiterQue()
    {
        DataRt_Customer superEater = GameManager.M_Database.Lib_Customers.GetCustomer(superEaterId);
       

        for (int i = 0; i < tempWaiters.Count; i++)
        {
            Vector3 queuePos = GetQueuePos(i);
            DataRt_Waiter waiter = GameManager.M_Database.Lib_Waiters.GetWaiter(tempWaiters[i]);
            // Only the head waiter's arrival triggers the next bite; the others just stand in
            // their slot.
            if (i == 0)
            {
                GameManager.M_Move.AddWayFinding(_bar.Scene,
                    waiter.Role.gameObject,
                    queuePos,
                    () => {
                        waiter.Role.Stand();
                        firstWaiterArrive = true;
                    },
                    true
                );
            }
            else
            {
                GameManager.M_Move.AddWayFinding(_bar.Scene,
                    waiter.Role.gameObject,
                    queuePos,
                    () => {
                        waiter.Role.Stand();
                    },
                    true
                );
            }
           
        }
    }
    // 增加新的临时服务员
    public void AddNewTempWaiter()
    {
        
        string waiterId = _bar.DataRt.ProtoData.WaiterList[0];
        DataRt_Waiter tempWaiter = GameManager.M_Database.Productor_Waiter.CreateWaiterByName(waiterId);
        tempWaiter.SetPos(WaiterInitPos());
        tempWaiter.Role.WalkWithDish();

        string dishId = _bar.RandomDishId();
        DataRt_SnackOrder order = GameManager.M_Database.Productor_Order.ProductOrder(dishId, 0, DataRt_SnackOrder.OrderType.normal);
        order.BarID = _bar.DataRtID;
        order.CustomerID = superEaterId;
        order.ShowSprite(true);
        order.State = DataRt_SnackOrder.OrderState.beingServed;

        tempWaiter.Order = order;
        tempWaiter.State = DataRt_Waiter.WaiterState.servingDish;
        tempWaiters.Add(tempWaiter.ID);
    }

    /// <summary>
    /// The first waiter spawns at the scene edge on the queue side, at the serve position's height.
    /// </summary>
    private Vector3 WaiterInitPos()
    {
        DataRt_Customer superEater = GameManager.M_Database.Lib_Customers.GetCustomer(superEaterId);
        if (superEater != null)
        {
            Vector3 servePos = _bar.Scene.GetSuperEaterServePosBySeatIndex(superEater.SeatNumber);

            if (queDirection == Vector2.left)
            {
                Vector3 edgePos = servePos;
                edgePos.x = _bar.Scene.GetLeft();
                if (tempWaiters.Count == 0)
                {
                    return edgePos;
                }
                else
                {
                    // Later waiters spawn 1.2 units beyond the last waiter's current position, but
                    // never inside the edge. With a left edge at -10: a last waiter at -9.5 gives
                    // -10.7, which is kept, and a last waiter at -8 gives -9.2, which is clamped
                    // to -10.
                    DataRt_Waiter last = GameManager.M_Database.Lib_Waiters.GetWaiter(tempWaiters[tempWaiters.Count - 1]);
                    Vector3 behindLastPos = last.Role.transform.position;
                    behindLastPos.x -= 1.2f;
                    if (behindLastPos.x > edgePos.x)
                    {
                        behindLastPos.x = edgePos.x;
                    }
                    return behindLastPos;
                }
            }
            else
            {
                Vector3 edgePos = servePos;
                edgePos.x = _bar.Scene.GetRight();
                if (tempWaiters.Count == 0)
                {
                    return edgePos;
                }
                else
                {
                    DataRt_Waiter last = GameManager.M_Database.Lib_Waiters.GetWaiter(tempWaiters[tempWaiters.Count - 1]);
                    Vector3 behindLastPos = last.Role.transform.position;
                    behindLastPos.x += 1.2f;
                    if (behindLastPos.x < edgePos.x)
                    {
                        behindLastPos.x = edgePos.x;
                    }
                    return behindLastPos;
                }
            }
        }
        else return Vector3.zero;
    }
    /// <summary>
    /// Waiters and the customer exit across the scene on the side opposite the queue.
    /// </summary>
    private Vector3 GetLeavePos()
    {
        DataRt_Customer superEater = GameManager.M_Database.Lib_Customers.GetCustomer(superEaterId);
        if (superEater != null)
        {
            Vector3 leavePos = _bar.Scene.GetSuperEaterServePosBySeatIndex(superEater.SeatNumber);

            if (queDirection == Vector2.left)
            {
                leavePos.x = _bar.Scene.GetRight();
            }
            else
            {

                leavePos.x = _bar.Scene.GetLeft();
            }
            return leavePos;
        }
        else return Vector3.zero;
    }
    /// <summary>
    /// Slot i lies 0.9 * i from the serve position toward the queue side. For example, slot 2 with
    /// a left queue is 1.8 to the left.
    /// </summary>
    private Vector3 GetQueuePos(int i)
    {
        DataRt_Customer superEater = GameManager.M_Database.Lib_Customers.GetCustomer(superEaterId);
        if (superEater != null)
        {
            Vector3 queuePos = _bar.Scene.GetSuperEaterServePosBySeatIndex(superEater.SeatNumber);

            if (queDirection == Vector2.left)
            {
                queuePos.x -= 0.9f * i;
            }
            else
            {
                queuePos.x += 0.9f * i;
            }
            return queuePos;
        }
        else return Vector3.zero;
    }

    /// <summary>
    /// 销毁 自己
    /// </summary>
    public void Destroy(bool really = false)
    {
        if (really)
        {
        }
        else
        {
            // The customer is removed from the customer library before it is destroyed.
            DataRt_Customer superEater = GameManager.M_Database.Lib_Customers.GetCustomer(superEaterId);
            if (superEater != null)
            {
                GameManager.M_Database.Lib_Customers.RemoveCustomer(superEaterId);
                GameManager.M_Database.Productor_Customers.DestroyCustomer(superEater);
            }

            superEaterId = -1;

            foreach (var waiterId in tempWaiters)
            {
                GameManager.M_Database.Productor_Waiter.DestoryWaiterById(waiterId);
            }
            tempWaiters.Clear();

            // Resetting the flag keeps Update from acting on a stale arrival from the torn-down
            // queue.
            startTime = Time.time;
            firstWaiterArrive = false;           
        }
    }
}
