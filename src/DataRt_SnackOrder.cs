/*
 * Represents one dish order from taking through cooking and serving to the leftover plate. It
 * links to a bar, customer, seat, waiter and stove by IDs, all of which start at -1 except BarID.
 * Its visual is the Probe_Helper_Order passed in, and the flow methods mirror most state changes
 * to it through OnSetOrderState. Price and sprite come from the normal or special dish table
 * according to Type. UpdateCookProcess advances progress while cooking and dispatches DishCookDone
 * once the dish is finished.
 */
using UnityEngine;

/// <summary>
/// 运行时数据：顾客订单
/// </summary>
public class DataRt_SnackOrder
{
    public enum OrderType
    {
        normal,  //普通菜
        special, //特色菜（烧烤大餐）
    }

    public enum OrderState
    {
        none,
        waitingTake,  //等待点单
        waitingCook,  //等待烹饪
        cooking,      //烹饪中
        waitingServe, //等待上菜
        beingServed,  //上菜中
        served,       //已上桌
        done,         //吃完，等待清理
    }

    #region Field
    private long id;
    private string dishId;
    private int dishLevel;
    private OrderType type;
    /// <summary>
    /// Cooking progress from 0 to 1, reset by OnCookBegin.
    /// </summary>
    private float cookProcess = 0;
    private Probe_Helper_Order orderHelp;
    #endregion

    #region Properties
    public long ID { get { return id; } }
    public long BarID { get; set; }
    public long CustomerID { get; set; }
    public int SeatNumber { get; set; }
    /// <summary> 负责此单的服务员，-1 为无 </summary>
    public long WaiterID { get; set; }
    public int StoveIndex { get; set; }
    public OrderType Type { get { return type; } }
    public OrderState State { get; set; }
    public int DishLevel { get { return dishLevel; } }
    public float CookProcess { get { return cookProcess; } }
    public Probe_Helper_Order OrderHelp { get { return orderHelp; } }
    #endregion

    public DataRt_SnackOrder(string dishId, int dishLevel, OrderType type, Probe_Helper_Order orderHelp)
    {
        id = Util_Normal.makeID();
        this.dishId = dishId;
        this.dishLevel = dishLevel;
        this.type = type;
        this.orderHelp = orderHelp;
        CustomerID = -1;
        SeatNumber = -1;
        WaiterID = -1;
        StoveIndex = -1;
        State = OrderState.waitingTake;
        // The visual gets its food sprite now but is hidden until OnServed shows it.
        orderHelp.SetSprite(GameManager.M_SpriteAtlas.GetSprite("food", GetShowSprite()));
        orderHelp.OnSetOrderState(State);
        ShowSprite(false);
        // Clicks do nothing until State is done. From then on, a click dispatches DishRemainClick
        // with this order.
        orderHelp.SetOnClick(() =>
        {
            if (State == OrderState.done) EventHelper.Dispatch(GameEventType.DishRemainClick, this);
        });
    }

    #region 价格与显示
    /// <summary>
    /// 售价：普通菜按等级价格，特色菜按场景每秒收益乘售价时间
    /// </summary>
    public long GetPrice()
    {
        if (type == OrderType.normal)
        {
            DishesProto proto = DishesLib.GetProtoById(dishId);
            // An unknown dish ID prices at 0 instead of throwing.
            return proto != null ? proto.GetPrice(dishLevel) : 0;
        }
        SpeDishesProto speProto = SpeDishesLib.GetProtoById(dishId);
        MapLevelRt rt = MapLevelLib.GetRtById(BarID);
        if (speProto == null || rt == null) return 0;
        // A special dish sells for IncomePerMinu times the level's price time divided by 60. For
        // example, 600 with a price time of 30 gives 600*30/60 = 300, and the cast drops any
        // fraction.
        return (long)(rt.IncomePerMinu * (double)speProto.GetPriceTime(dishLevel) / 60);
    }

    /// <summary>
    /// 菜品图片名（food 图集）
    /// </summary>
    public string GetShowSprite()
    {
        if (type == OrderType.normal)
        {
            DishesProto proto = DishesLib.GetProtoById(dishId);
            return proto != null ? proto.GetSprite(dishLevel) : string.Empty;
        }
        SpeDishesProto speProto = SpeDishesLib.GetProtoById(dishId);
        return speProto != null ? speProto.GetShowSprite() : string.Empty;
    }

    public void ShowSprite(bool isVisible)
    {
        orderHelp.SetVisible(isVisible);
    }

    public void SetPos(Vector3 pos)
    {
        orderHelp.SetPos(pos);
    }

    public void SetSortingOrder(int sortingOrder)
    {
        orderHelp.SetSortingOrder(sortingOrder);
    }

    public void SetDishFlip(bool doFlip)
    {
        orderHelp.FlipDish(doFlip);
    }
    #endregion

    #region 流程
    /// <summary>
    /// 服务员前来点单
    /// </summary>
    public void ToBeReceivedByWaiter(DataRt_Waiter waiter)
    {
        WaiterID = waiter.ID;
    }

    /// <summary>
    /// 点单完成（服务员或点击对话框），订单交给厨房
    /// </summary>
    public void OnReceived()
    {
        // Only the waiter is cleared; State keeps its current value.
        WaiterID = -1;
    }

    /// <summary>
    /// 在灶台开始烹饪
    /// </summary>
    public void OnCookBegin(Probe_Helper_Table stove)
    {
        State = OrderState.cooking;
        // Progress starts from zero, and the order's visual moves to the stove's cook position.
        cookProcess = 0;
        SetPos(stove.GetCookPos());
        orderHelp.OnSetOrderState(State);
    }

    /// <summary>
    /// 按厨师速度推进烹饪，完成时派发 DishCookDone
    /// </summary>
    public float UpdateCookProcess()
    {
        if (State != OrderState.cooking) return cookProcess;
        float timeScale = 1;
        MapLevelRt rt = MapLevelLib.GetRtById(BarID);
        if (rt != null) timeScale = rt.ChefTimeScale;
        float cookTime = GameManager.M_Database.GetCookTime(dishId, dishLevel);
        // Each frame adds deltaTime × ChefTimeScale ÷ cook time. With a 4 s cook time and a scale
        // of 2, the dish is done in 2 s.
        cookProcess += Time.deltaTime * timeScale / cookTime;
        if (cookProcess >= 1)
        {
            // Progress is clamped to 1, and leaving cooking makes later calls return early, so
            // DishCookDone fires only once.
            cookProcess = 1;
            State = OrderState.waitingServe;
            EventHelper.Dispatch(GameEventType.DishCookDone, this);
        }
        return cookProcess;
    }

    /// <summary>
    /// 出餐台上等待服务员
    /// </summary>
    public void WaitForServe()
    {
        // Also frees any waiter, so another waiter can pick the dish up from the counter.
        State = OrderState.waitingServe;
        WaiterID = -1;
        orderHelp.OnSetOrderState(State);
    }

    /// <summary>
    /// 上桌
    /// </summary>
    public void OnServed()
    {
        // The waiter is released, and the dish becomes visible at the seat.
        State = OrderState.served;
        WaiterID = -1;
        ShowSprite(true);
        orderHelp.OnSetOrderState(State);
    }

    /// <summary>
    /// 顾客吃完，剩下餐盘等待清理
    /// </summary>
    public void OnFinished()
    {
        // In done state the click handler set up in the constructor begins dispatching
        // DishRemainClick.
        State = OrderState.done;
        orderHelp.OnSetOrderState(State);
    }
    #endregion
}
