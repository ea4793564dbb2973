/*
 * Indexes live orders by their generated ID. A repeated ID replaces the earlier order, removing a
 * missing ID does nothing, and GetOrder returns null for an unknown one.
 */
using System.Collections.Generic;

/// <summary>
/// 运行时订单库：id - 订单
/// </summary>
public class Database_OrderLib
{
    private Dictionary<long, DataRt_SnackOrder> orders = new Dictionary<long, DataRt_SnackOrder>();

    public void AddOrder(DataRt_SnackOrder order)
    {
        orders[order.ID] = order;
    }

    public void RemoveOrder(long id)
    {
        orders.Remove(id);
    }

    public DataRt_SnackOrder GetOrder(long id)
    {
        DataRt_SnackOrder order;
        return orders.TryGetValue(id, out order) ? order : null;
    }

    /// <summary>
    /// 某个店里的全部订单id
    /// </summary>
    public List<long> GetOrderByBarId(long barId)
    {
        // Scans every order in all bars and returns a fresh list, so orders can be removed while
        // the result is iterated.
        List<long> rst = new List<long>();
        foreach (KeyValuePair<long, DataRt_SnackOrder> item in orders)
        {
            if (item.Value.BarID == barId) rst.Add(item.Key);
        }
        return rst;
    }
}
