/*
 * Indexes live customers by their generated long ID for lookup, removal and per-bar queries.
 * Removing an absent ID does nothing, and GetCustomer returns null for one.
 */
using System.Collections.Generic;

/// <summary>
/// 运行时顾客库：id - 顾客
/// </summary>
public class Database_CustomerLib
{
    private Dictionary<long, DataRt_Customer> customers = new Dictionary<long, DataRt_Customer>();

    public void AddCustomer(DataRt_Customer customer)
    {
        customers[customer.ID] = customer;
    }

    public void RemoveCustomer(long id)
    {
        customers.Remove(id);
    }

    public DataRt_Customer GetCustomer(long id)
    {
        DataRt_Customer customer;
        return customers.TryGetValue(id, out customer) ? customer : null;
    }

    /// <summary>
    /// 某个店里的全部顾客id
    /// </summary>
    public List<long> GetCustomersByBarId(long barId)
    {
        // Scans every customer in all bars and returns a fresh list. Callers can therefore remove
        // customers while looping over the result.
        List<long> rst = new List<long>();
        foreach (KeyValuePair<long, DataRt_Customer> item in customers)
        {
            if (item.Value.BarID == barId) rst.Add(item.Key);
        }
        return rst;
    }
}
