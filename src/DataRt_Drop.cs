/*
 * Holds one dropped currency pickup: its game object, currency ID, amount, and the Time.time when
 * the record was created. SetClickCall routes clicks through the object's Probe_Helper_Drop
 * component, which the object must carry.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 运行时数据：顾客掉落的货币
/// </summary>
public class DataRt_Drop
{
    private GameObject drop;
    private string currentId;
    private long amount;
    private float dropTime;

    public GameObject Drop { get { return drop; } }
    public string CurrentID { get { return currentId; } }
    public long Amount { get { return amount; } }
    /// <summary> 掉落时刻 </summary>
    public float DropTime { get { return dropTime; } }

    public DataRt_Drop(GameObject drop, string currentId, long amount)
    {
        this.drop = drop;
        this.currentId = currentId;
        this.amount = amount;
        dropTime = Time.time;
    }

    public void SetPos(Vector3 pos)
    {
        drop.transform.position = pos;
    }

    public void SetClickCall(UnityAction callBack)
    {
        drop.GetComponent<Probe_Helper_Drop>().SetClickListener(callBack);
    }
}
