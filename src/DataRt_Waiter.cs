/*
 * Holds one waiter's runtime state and drives its role's animations. The task methods set State
 * and play the matching walk or work animation, and UpdateWorking, run each frame, advances timed
 * work. Taking an order and cleaning each take 1.5 seconds of work time scaled by actionTimeScale;
 * when that is reached the state returns to edle and an event carrying this waiter's ID is
 * dispatched, so listeners can tell which waiter finished. While serving, the current order's dish
 * is moved every frame to the role's food point.
 */
using UnityEngine;

/// <summary>
/// 运行时数据：服务员
/// </summary>
public class DataRt_Waiter
{
    /// <summary>
    /// No method here sets takingDish or servingDish; they come in through the public State setter.
    /// </summary>
    public enum WaiterState
    {
        edle,            //空闲
        goingToTakeOrder,//走去点单
        takingOrder,     //点单中
        takingDish,      //去出餐台取菜
        servingDish,     //端菜上桌
        goingToClean,    //走去清理
        cleaning,        //清理中
    }

    #region Field
    /// <summary> 点单用时（秒，按动作时间缩放） </summary>
    private const float takeOrderTime = 1.5f;
    /// <summary> 清理用时（秒，按动作时间缩放） </summary>
    private const float cleanTime = 1.5f;

    private long id;
    private string protoId;
    private Probe_Helper_Role role;
    /// <summary>
    /// Multiplier on work time, where 1 is real time. SetActionTimeScale sets it together with the
    /// role's animation speed, so the timers and the animations stay in step.
    /// </summary>
    private float actionTimeScale = 1;
    /// <summary>
    /// Scaled seconds spent in the current takingOrder or cleaning step. It is reset when either
    /// step starts and by ClearCurTask.
    /// </summary>
    private float workTime = 0;
    #endregion

    #region Properties
    public long ID { get { return id; } }
    public long BarID { get; set; }
    public string ProtoID { get { return protoId; } }
    public Probe_Helper_Role Role { get { return role; } }
    public WaiterState State { get; set; }
    /// <summary> 当前处理的订单 </summary>
    public DataRt_SnackOrder Order { get; set; }
    public int SortingOrder { get { return role.GetSortingOrder(); } }
    #endregion

    public DataRt_Waiter(string protoId, Probe_Helper_Role role)
    {
        id = Util_Normal.makeID();
        this.protoId = protoId;
        this.role = role;
        // A new waiter starts with BarID -1 and the edle state until something outside assigns
        // them.
        BarID = -1;
        State = WaiterState.edle;
    }

    public void SetPos(Vector3 pos)
    {
        role.transform.position = pos;
    }

    /// <summary> 移动速度 </summary>
    public void SetSpeed(float speed)
    {
        role.GetComponent<WayFinding>().SetSpeed(speed);
    }

    /// <summary> 动作速度（动画与点单、清理用时） </summary>
    public void SetActionTimeScale(float timeScale)
    {
        actionTimeScale = timeScale;
        role.SetTimeScale(timeScale);
    }

    #region 任务
    public void GotoRecieveOrder(DataRt_SnackOrder order)
    {
        // The order is stored before walking, so the later taking and serving steps know which
        // order they belong to.
        Order = order;
        State = WaiterState.goingToTakeOrder;
        role.WalkWithMenu();
    }

    public void StartTakingOrder(Vector2 direction)
    {
        State = WaiterState.takingOrder;
        // Starting from zero keeps time left over from an earlier task from shortening this one.
        workTime = 0;
        role.Turn(direction);
        role.ReceiveOrder();
    }

    public void GotoClean()
    {
        State = WaiterState.goingToClean;
        role.WalkEmptyHanded();
    }

    public void BegainClean(Vector2 direction)
    {
        State = WaiterState.cleaning;
        workTime = 0;
        role.ClearTableFacing(direction);
    }

    /// <summary>
    /// 放下当前任务，回到空闲
    /// </summary>
    public void ClearCurTask()
    {
        State = WaiterState.edle;
        Order = null;
        workTime = 0;
        role.WalkEmptyHanded();
    }

    /// <summary>
    /// 每帧：点单、清理计时，完成时派发事件；端菜时菜跟着托盘走
    /// </summary>
    public void UpdateWorking()
    {
        switch (State)
        {
            case WaiterState.takingOrder:
                // At 60 fps with actionTimeScale 2, each frame adds 1/30 s, so the 1.5 s threshold
                // is reached after 45 frames, which is 0.75 s of real time.
                workTime += Time.deltaTime * actionTimeScale;
                if (workTime >= takeOrderTime)
                {
                    // State goes back to edle before Dispatch, so a new task that a handler sets
                    // during the call is not overwritten afterwards.
                    State = WaiterState.edle;
                    EventHelper.Dispatch(GameEventType.WaiterTakeOrderDone, ID);
                }
                break;
            case WaiterState.cleaning:
                workTime += Time.deltaTime * actionTimeScale;
                if (workTime >= cleanTime)
                {
                    State = WaiterState.edle;
                    EventHelper.Dispatch(GameEventType.WaiterCleanDone, ID);
                }
                break;
            case WaiterState.servingDish:
                // The dish stops following once the order is served, so it stays where it was put
                // down. It is flipped when the role is not facing forward, and it is drawn one
                // layer above the waiter.
                if (Order != null && Order.State != DataRt_SnackOrder.OrderState.served)
                {
                    Order.SetPos(role.GetFoodPos());
                    Order.SetDishFlip(!role.IsForward());
                    Order.SetSortingOrder(SortingOrder + 1);
                }
                break;
            default:
                break;
        }
    }
    #endregion
}
