/*
 * Spawns customers from customer templates, making sure each has pathfinding and a talk box, and
 * registers the runtime record in the database's customer library. Destroying a customer undoes
 * all of this: it removes the record, the pathfinding entry and the game object.
 */
using UnityEngine;

/// <summary>
/// 顾客工厂：生成顾客（及其头顶对话框）并登记到顾客库，销毁时移出
/// </summary>
public class CustomerIndustory : MonoBehaviour
{
    public DataRt_Customer CreateCustomer(string customerId, CustomerType type)
    {
        CustomerProto proto = CustomerLib.GetProtoById(customerId);
        // proto is null for an ID the customer table lacks, and proto.Sprite then throws, so
        // customerId must be a loaded template ID.
        GameObject obj = GameManager.M_Prefab.NewCustomer(proto.Sprite);
        obj.transform.SetParent(transform);
        obj.SetActive(true);
        if (obj.GetComponent<WayFinding>() == null) obj.AddComponent<WayFinding>();

        Probe_Helper_Role role = obj.GetComponent<Probe_Helper_Role>();
        // The talk box goes under the role's visible-UI transform when one is set, and under the
        // customer's root otherwise.
        Transform uiParent = role.TransVisibleUI != null ? role.TransVisibleUI : obj.transform;
        GameObject talkBox = GameManager.M_Prefab.NewOrderCanvas(uiParent);
        role.SetTalkBox(talkBox);

        DataRt_Customer customer = new DataRt_Customer(customerId, role);
        GameManager.M_Database.Lib_Customers.AddCustomer(customer);
        return customer;
    }

    public void DestroyCustomer(DataRt_Customer customer)
    {
        if (customer == null) return;
        // The record is removed first, so lookups by ID stop finding it even when Role is null and
        // nothing is destroyed.
        GameManager.M_Database.Lib_Customers.RemoveCustomer(customer.ID);
        if (customer.Role != null)
        {
            GameManager.M_Move.RemoveWayFinding(customer.Role.gameObject);
            Destroy(customer.Role.gameObject);
        }
    }

    public void DestroyCustomerById(long id)
    {
        DestroyCustomer(GameManager.M_Database.Lib_Customers.GetCustomer(id));
    }
}
