/*
 * Holds the live state of one unlocked map: staff, marketing and dish levels, unlocked tables, and
 * the remaining ad-bought chef boost time. It is built fresh from a proto id or from a saved
 * RecordMapLevel, and load can later reapply the player's saved record. Upgrade methods step
 * levels up to the limits in the map's MapLevelProto, and the speed properties combine those
 * levels with the attached bar's hot and press boosts. Most members read ProtoData on each call,
 * so the proto id must exist in MapLevelLib.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 运行中的地图：等级、解锁、速度和存档
/// </summary>
public class MapLevelRt
{
    /// <summary>
    /// 热度加速时全店的速度倍数
    /// </summary>
    public const float HotSpeedUpRate = 2f;
    /// <summary>
    /// 厨师加速时厨师的速度倍数
    /// </summary>
    public const float PressSpeedUpRate = 2f;

    #region Field
    private long id;
    public readonly string protoId;
    private Contral_SnackBar bar;

    private int waiterLevel = 1;
    private int chefLevel = 1;
    private int adLevel = 1;
    private int tableNumUnlocked = 1;
    private float chefSpeedUpTimeLeftAD = 0;
    private Dictionary<string, int> dishLevel = new Dictionary<string, int>();
    #endregion

    #region 构造
    /// <summary>
    /// 新地图：第一道菜已解锁
    /// </summary>
    public MapLevelRt(string protoId)
    {
        // The id comes from Util_Normal.makeID even when restoring from a record, because Apply
        // does not set it.
        id = Util_Normal.makeID();
        this.protoId = protoId;
        MapLevelProto proto = ProtoData;
        for (int i = 0; i < proto.DishesList.Count; i++)
        {
            // Only the first listed dish starts at level 1; the others start at 0, which means
            // locked.
            dishLevel[proto.DishesList[i]] = i == 0 ? 1 : 0;
        }
    }

    /// <summary>
    /// 从存档恢复
    /// </summary>
    public MapLevelRt(RecordMapLevel record) : this(record.protoId)
    {
        Apply(record);
    }

    void Apply(RecordMapLevel record)
    {
        waiterLevel = record.waiterLevel;
        chefLevel = record.chefLevel;
        adLevel = record.adLevel;
        tableNumUnlocked = record.tableNumUnlocked;
        chefSpeedUpTimeLeftAD = record.pressSpeedUpTimeLeftAD;
        // Keys and values are parallel lists, and pairing stops at the shorter one; dishes absent
        // from the record keep their fresh levels.
        for (int i = 0; i < record.dishLevelKey.Count && i < record.dishLevelValue.Count; i++)
        {
            dishLevel[record.dishLevelKey[i]] = record.dishLevelValue[i];
        }
    }

    /// <summary>
    /// 读取玩家存档里本地图的记录（没有则保持新地图）
    /// </summary>
    public void load()
    {
        RecordPlayer player = GameManager.M_DataRt.player;
        if (player == null) return;
        RecordMapLevel record = player.getByProtoId(protoId);
        if (record != null) Apply(record);
    }
    #endregion

    #region Properties
    public long ID { get { return id; } }
    public string ProtoID { get { return protoId; } }
    public MapLevelProto ProtoData { get { return MapLevelLib.GetProtoById(protoId); } }
    public Contral_SnackBar Bar { get { return bar; } }

    public void SetBar(Contral_SnackBar bar)
    {
        this.bar = bar;
    }

    /// <summary>
    /// 店的位置：按场景顺序往上排
    /// </summary>
    public Vector3 ScenePos
    {
        // Example: a map whose scene is second in scene order sits at y = 1 * SceneInterval, while
        // an unknown proto gets order -1 and sits one interval below the first scene.
        get { return new Vector3(0, MapLevelLib.GetSceneOrder(protoId) * GameManager.SceneInterval, 0); }
    }

    public int WaiterLevel { get { return waiterLevel; } }
    public int ChefLevel { get { return chefLevel; } }
    public int AdLevel { get { return adLevel; } }
    public int TableNumUnlocked { get { return tableNumUnlocked; } }
    /// <summary>
    /// 菜品id - 等级（0为未解锁）
    /// </summary>
    public Dictionary<string, int> DishLevel { get { return dishLevel; } }
    public int WaiterNumUnlocked { get { return ProtoData.WaiterCount(waiterLevel); } }
    public int ChefNumUnlocked { get { return ProtoData.ChefCount(chefLevel); } }
    #endregion

    #region 升级
    public void UpgradeDish(int index)
    {
        MapLevelProto proto = ProtoData;
        if (index < 0 || index >= proto.DishesList.Count) return;
        string dishId = proto.DishesList[index];
        DishesProto dish = DishesLib.GetProtoById(dishId);
        // The dish level is capped at the dish's LevelUpList count; the indexer relies on the
        // constructor having added every dish in the list.
        if (dishLevel[dishId] < dish.LevelUpList.Count) dishLevel[dishId]++;
    }

    public void UpgradeWaiter()
    {
        if (waiterLevel < ProtoData.MaxWaiterLevel) waiterLevel++;
    }

    public void UpgradeChef()
    {
        if (chefLevel < ProtoData.MaxChefLevel) chefLevel++;
    }

    public void UpgradeMarketing()
    {
        if (adLevel < ProtoData.MaxAdLevel) adLevel++;
    }

    public void UnlockTable()
    {
        // The unlocked table count can grow up to the length of TableUnlockList, starting from one
        // table.
        if (tableNumUnlocked < ProtoData.TableUnlockList.Count) tableNumUnlocked++;
    }

    public int GetDishLevel(string dishId)
    {
        int level;
        // A missing dish id reads as 0, the locked level.
        dishLevel.TryGetValue(dishId, out level);
        return level;
    }

    /// <summary>
    /// 已解锁的菜品
    /// </summary>
    public List<string> GetUnlockDishId()
    {
        List<string> ret = new List<string>();
        foreach (string dishId in ProtoData.DishesList)
        {
            if (GetDishLevel(dishId) > 0) ret.Add(dishId);
        }
        return ret;
    }

    public string GetWaiterNameByIndex(int index)
    {
        List<string> list = ProtoData.WaiterList;
        // The index wraps around the name list, so staff beyond its length reuse names from the
        // start; the list must be non-empty for the modulo.
        return list[index % list.Count];
    }

    public string GetChefNameByIndex(int index)
    {
        List<string> list = ProtoData.ChefList;
        return list[index % list.Count];
    }

    /// <summary>
    /// 通关：角色等级达到要求，菜品、服务员、厨师、营销都满级，桌子全部解锁
    /// </summary>
    public bool checkPassLevel()
    {
        MapLevelProto proto = ProtoData;
        // The dish loop runs only after the role level, staff, marketing and table limits have all
        // passed.
        if (GameManager.M_DataRt.PlayerData.Level < proto.PassRoleLevel) return false;
        if (waiterLevel < proto.MaxWaiterLevel || chefLevel < proto.MaxChefLevel || adLevel < proto.MaxAdLevel) return false;
        if (tableNumUnlocked < proto.TableUnlockList.Count) return false;
        foreach (string dishId in proto.DishesList)
        {
            if (GetDishLevel(dishId) < DishesLib.GetProtoById(dishId).LevelUpList.Count) return false;
        }
        return true;
    }
    #endregion

    #region 速度
    bool HotOn { get { return bar != null && bar.IsSpeedUpOn; } }
    bool PressOn { get { return bar != null && bar.IsPressSpeedUpOn; } }
    float HotRate { get { return HotOn ? HotSpeedUpRate : 1f; } }

    public float WaiterTimeScale
    {
        // Example: a 50% waiter bonus with the hot boost on gives (1 + 0.5) * 2 = 3.
        get { return (1 + ProtoData.WaiterSpeedIncreasePct(waiterLevel) / 100f) * HotRate; }
    }

    public float WaiterMoveSpeed
    {
        get { return ProtoData.InitialWaiterSpeed * WaiterTimeScale; }
    }

    public float CustomerTimeScale
    {
        get { return HotRate; }
    }

    public float CustomerMoveSpeed
    {
        get { return ProtoData.InitialCustomerSpeed * CustomerTimeScale; }
    }

    /// <summary>
    /// 厨师速度：等级加成，热度加速和厨师加速时再加倍
    /// </summary>
    public float ChefTimeScale
    {
        // The press boost multiplies only chef speed, on top of the hot boost: a 20% bonus with
        // both on gives 1.2 * 2 * 2 = 4.8.
        get { return (1 + ProtoData.ChefSpeedIncreasePct(chefLevel) / 100f) * HotRate * (PressOn ? PressSpeedUpRate : 1f); }
    }

    /// <summary>
    /// 顾客产生间隔：营销加成，热度加速时减半
    /// </summary>
    public float CustomerComeInterval
    {
        // Example: a 10 s interval with 25% marketing and the hot boost on gives 10 / 1.25 / 2 = 4
        // s.
        get { return ProtoData.CustomerInterval / (1 + ProtoData.CustomerProSpeedIncreasePct(adLevel) / 100f) / HotRate; }
    }

    public int QueueCustomerSizeMax
    {
        get { return ProtoData.QueueLimit(adLevel); }
    }

    /// <summary>
    /// 每分钟收益：已解锁菜品的平均售价乘每分钟来的顾客数（不算加速）
    /// </summary>
    public long IncomePerMinu
    {
        get
        {
            List<string> dishes = GetUnlockDishId();
            if (dishes.Count == 0) return 0;
            long sum = 0;
            foreach (string dishId in dishes)
            {
                sum += DishesLib.GetProtoById(dishId).GetPrice(GetDishLevel(dishId));
            }
            // Customers per minute ignore boosts. Example: a 10 s interval with 50% marketing
            // gives 60 * 1.5 / 10 = 9, and two dishes priced 100 and 200 then give 300 * 9 / 2 =
            // 1350.
            float perMinu = 60f * (1 + ProtoData.CustomerProSpeedIncreasePct(adLevel) / 100f) / ProtoData.CustomerInterval;
            return (long)(sum * perMinu / dishes.Count);
        }
    }
    #endregion

    #region 看广告的厨师加速
    public float ChefSpeedUpTimeLeft_AD { get { return chefSpeedUpTimeLeftAD; } }

    public float ChefSpeedUpProcess_AD // 0 --> 1
    {
        // Progress is 0 while the full ad duration remains and 1 once it is spent; 30 s left of
        // 120 s gives 0.75.
        get { return 1 - chefSpeedUpTimeLeftAD / GameConfig.PressSpeedUp_SingleTimeAD; }
    }

    public void SetChefSpeedUpTimeAD(float time)
    {
        chefSpeedUpTimeLeftAD = time;
    }

    /// <summary>
    /// 消耗广告加速时间，用完返回false
    /// </summary>
    public bool ConsumeChefSpeedUpTimeAD(float dtime)
    {
        // Consuming more than remains clamps to 0 and returns false, so the tick that empties the
        // timer also ends the boost.
        chefSpeedUpTimeLeftAD -= dtime;
        if (chefSpeedUpTimeLeftAD <= 0)
        {
            chefSpeedUpTimeLeftAD = 0;
            return false;
        }
        return true;
    }
    #endregion
}
