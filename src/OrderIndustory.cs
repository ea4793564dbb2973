/*
 * Creates an order's scene object under this component's transform and wraps it with its
 * Probe_Helper_Order in a DataRt_SnackOrder. Tearing an order down resets its state, can drop it
 * from the order library, and destroys its object.
 */
using UnityEngine;

/// <summary>
/// 订单工厂：生成订单及其菜品物体，销毁
/// </summary>
public class OrderIndustory : MonoBehaviour
{
    public DataRt_SnackOrder ProductOrder(string dishId, int dishLevel, DataRt_SnackOrder.OrderType orderType)
    {
        GameObject obj = GameManager.M_Prefab.NewOrder(transform);
        obj.SetActive(true);
        return new DataRt_SnackOrder(dishId, dishLevel, orderType, obj.GetComponent<Probe_Helper_Order>());
    }

    /// <summary>
    /// 销毁订单物体；removeFromLib 时同时移出订单库
    /// </summary>
    public void DestroyOrder(DataRt_SnackOrder order, bool removeFromLib)
    {
        if (order == null) return;
        if (removeFromLib) GameManager.M_Database.Lib_Orders.RemoveOrder(order.ID);
        order.State = DataRt_SnackOrder.OrderState.none;
        if (order.OrderHelp != null) Destroy(order.OrderHelp.gameObject);
    }
}
