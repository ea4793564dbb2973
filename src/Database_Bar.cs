/*
 * Holds a bar's ID and its map from level to number of waiters, both set by Set. The map is stored
 * by reference, so later changes the caller makes to that dictionary show through WaiterNum.
 */
using System.Collections.Generic;

/// <summary>
/// 店铺数据（旧表Database_Bar.xml）
/// </summary>
public class Database_Bar
{
    private string id;
    /// <summary>
    /// level - 服务员数量
    /// </summary>
    private Dictionary<int, int> waiterNum;

    public void Set(string id, string sceneId, Dictionary<int, int> waiterNum, Dictionary<int, int> waiterSpeed,
        Dictionary<int, int> chefNum, Dictionary<int, float> chefSpeed, Dictionary<int, int> tableUnlock, Dictionary<int, int> queueLimit,
        List<string> dishSupply, List<string> waiterList, List<string> chefList, List<string> chefListOnNight,
        float initialCookSpeed, float initialWaiterSpeed)
    {
        this.id = id;
        this.waiterNum = waiterNum;
    }

    public string ID
    {
        get { return id; }
    }

    public Dictionary<int, int> WaiterNum
    {
        get { return waiterNum; }
    }
}
