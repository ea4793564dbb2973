/*
 * Holds the player's runtime data and stores it as one JSON string in PlayerPrefs. Init creates
 * the data and either restores it from the saved record or sets fresh defaults. Restoring also
 * applies the audio switches and turns the time since the last exit into a capped offline reward.
 * Save turns runtime state into a RecordPlayer and writes it back.
 */
using UnityEngine;


public class GameManager_DataRt : MonoBehaviour
{
    private DataRt_Player playerData;


    /// <summary>
    /// PlayerPrefs key that holds the whole save as a single JSON string.
    /// </summary>
    const string key = "chuanchuan_save";
    
    /// <summary>
    /// Filled only by load, so it stays null on a first launch; save builds its own local record
    /// and does not use this.
    /// </summary>
    public RecordPlayer player = null;

    public DataRt_Player PlayerData{
        get{
            return playerData;
        }
    }

    /// <summary>
    /// Returns the player's balance in the currency used for map upgrades.
    /// </summary>
    public long UpgradeMoneyAmount
    {
        get
        {
            return playerData.GetMoneyAmount(MapLevelLib.UpgradeCurrency);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
    }
    /// <summary>
    /// Creates a new playerData on each call, so any earlier runtime state is discarded. When no
    /// save exists, defaults are set and both music and sound are turned on.
    /// </summary>
    public void Init()
    {
        playerData = new DataRt_Player();
        if (PlayerPrefs.HasKey(key))
        {
            load();
        }
        else
        {
            InitPlayerData();
            AudioManager.Am.TurnOnMusic(true,false);
            AudioManager.Am.TurnOnSound(true, false);
        }

    }

    /// <summary>
    /// Does nothing when no save exists.
    /// </summary>
    public void load()
    {
        if (PlayerPrefs.HasKey(key))
        {
            string info = PlayerPrefs.GetString(key);
            Debug.Log("load data ::" + info);
            player = JsonUtility.FromJson<RecordPlayer>(info);
            playerData.LoadData(player);

            AudioManager.Am.TurnOnMusic( player.musicOn, false);
            AudioManager.Am.TurnOnSound(player.soundOn, false);

            long incomePerMinu = player.incomePerMinu;

            long lastLoginTime = player.lastExitTime; //上一次登录时间
            long thisLoginTime = Util_Normal.GetTimeStamp(); //本次登录时间

            // For example, a gap of 3600 with 50 per minute gives 3600/60 × 50 = 3000. Integer
            // division drops partial minutes, so a gap of 90 yields 50. A negative gap, from a
            // clock set back, gives a negative reward, which is stored as 0.
            var timePeriod = thisLoginTime - lastLoginTime;
            timePeriod = timePeriod > GameConfig.OfflineIncomeTime_Max ? GameConfig.OfflineIncomeTime_Max : timePeriod;
            long reward = timePeriod / 60 * incomePerMinu;
            playerData.OfflineReawrd = reward > 0 ? reward : 0;
            Debug.Log("offline reward::" + reward);

            if (GameManager.M_DataRt.PlayerData.OfflineReawrd > 0)
            {
                // Shows the reward panel after a 4-second timer, which only fires while
                // GameManager.Update ticks TimerManager.
                TimerManager.Register(4.0f, (p) =>
                {
                    GameManager.M_UI.PushPanel(UIPanelType.award, new object[]
                    {
                        AwardType_UI.offline,
                        DishesLib.BillingCurrency,
                        reward
                    });
                });
            }
        }
    }

    public void InitPlayerData()
    {
        playerData.InitData();
    }

    /// <summary>
    /// JsonUtility cannot serialize dictionaries, so each one is written as parallel key and value
    /// lists. Adding each key and its value together keeps index i in both lists paired.
    /// </summary>
    public void save()
    {
        RecordPlayer player = new RecordPlayer();

        player.roleLevel = playerData.Level;
        player.roleExp = playerData.Exp;
        player.totalMoney = playerData.AllEarnings;
        player.guidePlayed = PlayerData.GuidePlayed;

        player.specialtyLevel = new SpecialtyLevel();
        foreach (var item in playerData.SpecialtyCount)
        {
            player.specialtyLevel.specialtyKey.Add(item.Key);
            player.specialtyLevel.specialtyCount.Add(item.Value);
        }

        player.currentAmount = new MoneyAmount();
        foreach (var item in playerData.currentAmount)
        {
            player.currentAmount.currentId.Add(item.Key);
            player.currentAmount.amount.Add(item.Value);
        }

        // Writes one RecordMapLevel for each entry in MapLevelLib.MapRts, with that map's dish
        // levels flattened the same way.
        foreach (var item in MapLevelLib.MapRts)
        {
            var newMapLevel = new RecordMapLevel();
            newMapLevel.protoId = item.Value.protoId;
            newMapLevel.waiterLevel = item.Value.WaiterLevel;
            newMapLevel.chefLevel = item.Value.ChefLevel;
            newMapLevel.adLevel = item.Value.AdLevel;
            newMapLevel.tableNumUnlocked = item.Value.TableNumUnlocked;
            newMapLevel.pressSpeedUpTimeLeftAD = item.Value.ChefSpeedUpTimeLeft_AD;

            foreach (var i in item.Value.DishLevel)
            {
                newMapLevel.dishLevelKey.Add(i.Key);
                newMapLevel.dishLevelValue.Add(i.Value);
            }

            player.mapList.Add(newMapLevel);
        }

        // load subtracts this timestamp from the next login time, and multiplies the gap by the
        // income rate stored next to it.
        player.lastExitTime = Util_Normal.GetTimeStamp();

        player.incomePerMinu = MapLevelLib.GetIncomePerMinu();



        player.musicOn = AudioManager.Am.BGMOn;
        player.soundOn = AudioManager.Am.SoundOn;


        player.chefSpeedUpChanceLeft = playerData.chefSpeedUpChanceLeft;
        player.chefSpeedUpChargeTime = playerData.chefSpeedUpChargeTime;
        player.chefSpeedUpTimeLeft = playerData.chefSpeedUpTimeLeft;

        string info = JsonUtility.ToJson(player);
        Debug.Log("save to data ::" + info);
        PlayerPrefs.SetString(key, info);
    }
   
}
