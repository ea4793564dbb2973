using System.Collections.Generic;

/// <summary>
/// 店铺数据（旧表Database_Bar.xml）
/// </summary>
public class Database_Bar
{
    private string id;
    private string sceneId;
    /// <summary>
    /// level - 服务员数量
    /// </summary>
    private Dictionary<int, int> waiterNum;
    private Dictionary<int, int> waiterSpeed;
    private Dictionary<int, int> chefNum;
    private Dictionary<int, float> chefSpeed;
    /// <summary>
    /// 营销level - 解锁桌子数
    /// </summary>
    private Dictionary<int, int> tableUnlock;
    private Dictionary<int, int> queueLimit;
    private List<string> dishSupply;
    private List<string> waiterList;
    private List<string> chefList;
    private List<string> chefListOnNight;
    private float initialCookSpeed;
    private float initialWaiterSpeed;

    public void Set(string id, string sceneId, Dictionary<int, int> waiterNum, Dictionary<int, int> waiterSpeed,
        Dictionary<int, int> chefNum, Dictionary<int, float> chefSpeed, Dictionary<int, int> tableUnlock, Dictionary<int, int> queueLimit,
        List<string> dishSupply, List<string> waiterList, List<string> chefList, List<string> chefListOnNight,
        float initialCookSpeed, float initialWaiterSpeed)
    {
        this.id = id;
        this.sceneId = sceneId;
        this.waiterNum = waiterNum;
        this.waiterSpeed = waiterSpeed;
        this.chefNum = chefNum;
        this.chefSpeed = chefSpeed;
        this.tableUnlock = tableUnlock;
        this.queueLimit = queueLimit;
        this.dishSupply = dishSupply;
        this.waiterList = waiterList;
        this.chefList = chefList;
        this.chefListOnNight = chefListOnNight;
        this.initialCookSpeed = initialCookSpeed;
        this.initialWaiterSpeed = initialWaiterSpeed;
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
