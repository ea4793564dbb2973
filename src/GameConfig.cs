/*
 * Holds the global settings read from XML in one static instance and exposes each field through a
 * static property. Before Load runs, the properties return the field defaults of a fresh
 * GameConfig, which are all zero.
 */
using System.Xml.Serialization;

/// <summary>
/// 游戏全局配置
/// </summary>
public class GameConfig
{
    #region 配置项（xml）
    /// <summary>
    /// Element names must match the XML tags exactly; a missing tag leaves its field at zero.
    /// </summary>
    [XmlElement("OfflineIncomeTime_Max")] public long offlineIncomeTimeMax;
    [XmlElement("PressSpeedUp_FreeChance")] public int pressSpeedUpFreeChance;
    [XmlElement("PressSpeedUp_SingleTime")] public float pressSpeedUpSingleTime;
    [XmlElement("PressSpeedUp_SingleTimeAD")] public float pressSpeedUpSingleTimeAD;
    [XmlElement("PressSpeedUp_ChargeTime")] public float pressSpeedUpChargeTime;
    [XmlElement("Level_UnlockFishing")] public int levelUnlockFishing;
    #endregion

    private static GameConfig conf = new GameConfig();

    public static void Load(string path)
    {
        // Load swaps the whole instance, so every property reflects the new file at once.
        conf = UtilXml.Load<GameConfig>(path);
    }

    /// <summary>
    /// 离线收益最长时间（秒）
    /// </summary>
    public static long OfflineIncomeTime_Max { get { return conf.offlineIncomeTimeMax; } }
    /// <summary>
    /// 厨师加速每天免费次数
    /// </summary>
    public static int PressSpeedUp_FreeChance { get { return conf.pressSpeedUpFreeChance; } }
    /// <summary>
    /// 厨师加速单次时长（秒）
    /// </summary>
    public static float PressSpeedUp_SingleTime { get { return conf.pressSpeedUpSingleTime; } }
    /// <summary>
    /// 看广告获得的厨师加速时长（秒）
    /// </summary>
    public static float PressSpeedUp_SingleTimeAD { get { return conf.pressSpeedUpSingleTimeAD; } }
    /// <summary>
    /// 厨师加速充电时长（秒）
    /// </summary>
    public static float PressSpeedUp_ChargeTime { get { return conf.pressSpeedUpChargeTime; } }
    /// <summary>
    /// 钓鱼解锁的角色等级
    /// </summary>
    public static int Level_UnlockFishing { get { return conf.levelUnlockFishing; } }
}
