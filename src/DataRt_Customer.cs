/*
 * Tracks one customer from the queue to a finished meal: its seat, order ID, anger count, and the
 * role object that shows it. The On methods move it through seating and ordering. State also has a
 * public setter, and none of these methods set havingMeal. UpdateEating, called each frame, counts
 * waiting time toward anger and scaled eating time toward the template's EatTime. When eating time
 * is used up, it marks the customer done and dispatches CustomerDone.
 */
using UnityEngine;

/// <summary>
/// 运行时数据：顾客
/// </summary>
public class DataRt_Customer
{
    public enum CustomerState
    {
        none,
        inLine,         //排队中
        sittingIn,      //走向座位
        waitingToOrder, //等待点单
        ordering,       //点单中
        waitingForFood, //等待上菜
        havingMeal,     //用餐中
        done,           //用餐完毕
    }

    #region Field
    /// <summary> 等待多久会生气一次（秒） </summary>
    private const float patienceTime = 15f;

    private long id;
    private string protoId;
    private Probe_Helper_Role role;
    /// <summary>
    /// Accumulated scaled eating seconds. Only UpdateEating changes it, and only by adding.
    /// </summary>
    private float eatTime = 0;
    /// <summary>
    /// Seconds in the current wait. It is reset when a new wait stage begins and after each bout of
    /// anger.
    /// </summary>
    private float waitTime = 0;
    #endregion

    #region Properties
    public long ID { get { return id; } }
    public long BarID { get; set; }
    public Probe_Helper_Role Role { get { return role; } }
    public CustomerState State { get; set; }
    /// <summary>
    /// Looked up on every access, so it is null when the table has no entry for protoId.
    /// </summary>
    public CustomerProto ProtoData { get { return CustomerLib.GetProtoById(protoId); } }
    /// <summary>
    /// -1 until a seat is assigned.
    /// </summary>
    public int SeatNumber { get; private set; }
    /// <summary>
    /// -1 until SetOrder is called.
    /// </summary>
    public long OrderID { get; private set; }
    /// <summary> 等待中生气的次数 </summary>
    public int AngryNum { get; private set; }
    public bool InSeat { get; private set; }
    public Vector3 HeadPos { get { return role.GetTalkBoxPos(); } }
    #endregion

    public DataRt_Customer(string protoId, Probe_Helper_Role role)
    {
        id = Util_Normal.makeID();
        this.protoId = protoId;
        this.role = role;
        State = CustomerState.none;
        SeatNumber = -1;
        OrderID = -1;
    }

    public void SetPos(Vector3 pos)
    {
        role.transform.position = pos;
    }

    public Vector3 GetTalkBoxPos()
    {
        return role.GetTalkBoxPos();
    }

    public void SetSeatNumber(int seatNumber)
    {
        SeatNumber = seatNumber;
    }

    public void SetOrder(DataRt_SnackOrder order)
    {
        OrderID = order.ID;
    }

    #region 入座
    /// <summary>
    /// 离开队伍走向座位
    /// </summary>
    public void OnGotoSeat(int seatNumber)
    {
        SeatNumber = seatNumber;
        State = CustomerState.sittingIn;
        role.Walk();
    }

    /// <summary>
    /// 走到座位，坐下
    /// </summary>
    public void OnArriveSeat()
    {
        // Requires BarID to name a loaded bar runtime. The role is placed on the seat's sit
        // position and then turned to the seat's direction.
        Probe_Helper_Scene scene = MapLevelLib.GetRtById(BarID).Bar.Scene;
        SetPos(scene.GetSitPosBySeatIndex(SeatNumber));
        SitDown(scene.GetSitDirectionBySeatIndex(SeatNumber));
    }

    public void SitDown(Vector2 direction)
    {
        InSeat = true;
        role.Turn(direction);
        role.SitDown();
    }
    #endregion

    #region 点单与用餐
    /// <summary>
    /// 点单：头顶对话框显示菜品，点击对话框直接点单
    /// </summary>
    public void OnMakeOrder(DataRt_SnackOrder order)
    {
        SetOrder(order);
        State = CustomerState.waitingToOrder;
        waitTime = 0;
        // The callback captures this order, so a click on the talk box dispatches TalkBoxClick
        // with it.
        role.SetTalkBoxDetail(order, () =>
        {
            EventHelper.Dispatch(GameEventType.TalkBoxClick, order);
        });
        role.ShowTalkBox(true);
    }

    /// <summary>
    /// 订单已被接收，等待上菜
    /// </summary>
    public void OnMyOrderReceived()
    {
        role.ShowTalkBox(false);
        State = CustomerState.waitingForFood;
        waitTime = 0;
    }

    /// <summary>
    /// 入座后每帧调用：等太久会生气；用餐时间（EatTime，按顾客时间缩放）结束时派发一次 CustomerDone
    /// </summary>
    public void UpdateEating()
    {
        if (State == CustomerState.waitingToOrder || State == CustomerState.waitingForFood)
        {
            waitTime += Time.deltaTime;
            // Each frame adds deltaTime, and just past 15 s the counter resets and AngryNum rises
            // by one. A customer who waits 31 s in one stage therefore gets angry twice.
            if (waitTime > patienceTime)
            {
                waitTime = 0;
                AngryNum++;
                role.SetFacialExpression(EFacialExpression.angry);
            }
        }
        else if (State == CustomerState.havingMeal)
        {
            float timeScale = 1;
            MapLevelRt rt = MapLevelLib.GetRtById(BarID);
            if (rt != null) timeScale = rt.CustomerTimeScale;
            // The clock is scaled by the bar's CustomerTimeScale when the bar runtime exists, and
            // by 1 otherwise. With a scale of 2, an EatTime of 10 s ends after 5 real seconds.
            eatTime += Time.deltaTime * timeScale;
            if (eatTime >= ProtoData.EatTime)
            {
                // Leaving havingMeal stops this branch, so CustomerDone is dispatched once per
                // meal.
                State = CustomerState.done;
                InSeat = false;
                EventHelper.Dispatch(GameEventType.CustomerDone, ID);
            }
        }
    }
    #endregion
}
