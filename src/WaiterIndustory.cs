/*
 * Builds waiters from their table entries and registers them in the waiter library. Also builds
 * two-waiter cart groups, which are not registered there, and removes and destroys waiters by
 * object or by id.
 */
using UnityEngine;

/// <summary>
/// 服务员工厂：生成服务员、服务员群体（推车），登记到员工库，销毁时移出
/// </summary>
public class WaiterIndustory : MonoBehaviour
{
    public DataRt_Waiter CreateWaiterByName(string waiterName)
    {
        WaiterProto proto = WaiterLib.GetProtoById(waiterName);
        // An unknown waiter name gives a null proto, and reading its Sprite then throws a
        // NullReferenceException.
        GameObject obj = GameManager.M_Prefab.NewWaiter(proto.Sprite);
        obj.transform.SetParent(transform);
        obj.SetActive(true);
        // Adds WayFinding only when the prefab lacks one, so no second one is added.
        if (obj.GetComponent<WayFinding>() == null) obj.AddComponent<WayFinding>();

        DataRt_Waiter waiter = new DataRt_Waiter(waiterName, obj.GetComponent<Probe_Helper_Role>());
        GameManager.M_Database.Lib_Waiters.AddWaiter(waiter);
        return waiter;
    }

    /// <summary>
    /// 两名服务员抬着的推车，端特色菜
    /// </summary>
    public Probe_Helper_WaiterGroup CreateWaiterGroup(string leftWaiterName, string rightWaiterName)
    {
        GameObject obj = GameManager.M_Prefab.NewWaiterGroup(transform);
        obj.SetActive(true);
        Probe_Helper_WaiterGroup group = obj.GetComponent<Probe_Helper_WaiterGroup>();
        group.SetRole(leftWaiterName, rightWaiterName);
        return group;
    }

    public void DestoryWaiter(DataRt_Waiter waiter)
    {
        if (waiter == null) return;
        GameManager.M_Database.Lib_Waiters.RemoveWaiter(waiter.ID);
        if (waiter.Role != null)
        {
            // Unregisters the object from the movement manager before destroying it.
            GameManager.M_Move.RemoveWayFinding(waiter.Role.gameObject);
            Destroy(waiter.Role.gameObject);
        }
    }

    public void DestoryWaiterById(long id)
    {
        DestoryWaiter(GameManager.M_Database.Lib_Waiters.GetWaiter(id));
    }
}
