/*
 * Keeps waiters and chefs in two separate ID-keyed tables that follow the same rules. A repeated
 * ID replaces the earlier record, removing a missing ID does nothing, and a lookup of a missing ID
 * returns null. Because the tables are separate, a waiter and a chef may share an ID without
 * clashing.
 */
using System.Collections.Generic;

/// <summary>
/// 运行时员工库：服务员与厨师
/// </summary>
public class Database_WaiterLib
{
    private Dictionary<long, DataRt_Waiter> waiters = new Dictionary<long, DataRt_Waiter>();
    private Dictionary<long, DataRt_Chef> chefs = new Dictionary<long, DataRt_Chef>();

    #region 服务员
    public void AddWaiter(DataRt_Waiter waiter)
    {
        waiters[waiter.ID] = waiter;
    }

    public void RemoveWaiter(long id)
    {
        waiters.Remove(id);
    }

    public DataRt_Waiter GetWaiter(long id)
    {
        DataRt_Waiter waiter;
        return waiters.TryGetValue(id, out waiter) ? waiter : null;
    }
    #endregion

    #region 厨师
    public void AddChef(DataRt_Chef chef)
    {
        chefs[chef.ID] = chef;
    }

    public void RemoveChef(long id)
    {
        chefs.Remove(id);
    }

    public DataRt_Chef GetChef(long id)
    {
        DataRt_Chef chef;
        return chefs.TryGetValue(id, out chef) ? chef : null;
    }
    #endregion
}
