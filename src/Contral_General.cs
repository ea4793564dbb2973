/*
 * Central controller for player progress: exp, money and chef speed-up changes go through
 * PlayerData, and events are dispatched only when the data calls succeed. It also opens chests and
 * credits award lists. Each frame it expires old drops, runs the super eater timer and charges
 * chef speed-up. The super eater cycle runs waitingOccur, then waitingRecieve once the interval
 * passes, then serving or back to waitingOccur on refuse or leave. Init must run first to start
 * the timer and register the leave listener, which Destroy(true) removes.
 */
using System.Collections.Generic;

using UnityEngine;

using DG.Tweening;


public class Contral_General : MonoBehaviour
{
    /// <summary>
    /// Start of the current wait; reset on refuse and on leave.
    /// </summary>
    private float timeSuperEaterCome;
    
    /// <summary>
    /// Capped at 3; only its reaching 1 changes the interval chosen.
    /// </summary>
    private int superEaterComeTimes;

    /// <summary>
    /// 60 s after Init, 180 s after the first visit, and 360 s from then on.
    /// </summary>
    private float superEaterComeInterval;

    private SuperEaterOccurState seState;

    //食客来访状态机
    public void Init()
    {
        timeSuperEaterCome = Time.time;
        seState = SuperEaterOccurState.waitingOccur;

        superEaterComeTimes = 0;
        superEaterComeInterval = 60.0f;
        


        RegisterEvents();
    }

    private void RegisterEvents()
    {
        EventHelper.AddListener(GameEventType.SuperEaterLeave,  OnSuperEaterLeave);
    }

    private void UnregisterEvents()
    {
        EventHelper.RemoveListener(GameEventType.SuperEaterLeave, OnSuperEaterLeave);
    }


    #region //属性更改

    //  经验值添加
    public void AddExp(long dExp)
    {
        // Always dispatches ExpUp with the requested amount.
        GameManager.M_DataRt.PlayerData.AddExp(dExp);
        EventHelper.Dispatch(GameEventType.ExpUp,dExp);
    }

    //  经验值消费
    public bool ConsumeExp(long dExp)
    {
        bool rst = GameManager.M_DataRt.PlayerData.CostExp(dExp);
        if (rst) {
            EventHelper.Dispatch(GameEventType.ExpConsume, dExp);
        }
        return rst;
    }

    //  货币属性的添加
    public void AddMoney(string currentId, long amount, bool refreshMoneyAtonce = true)
    {
        // Non-positive amounts are ignored. The event fires only if PlayerData reports something
        // added, but it carries the requested amount.
        if (amount <= 0) return;

        long addedAmount = GameManager.M_DataRt.PlayerData.AddMoney(currentId, amount);
        if(addedAmount > 0) {
            EventHelper.Dispatch(GameEventType.Income, currentId, amount, refreshMoneyAtonce);
        }

    }

    //  货币属性的消费
    public bool ConsumeMoney(string currentId, long amount)
    {
        // Rejects non-positive amounts without touching PlayerData.
        if(amount <= 0) return false;

        bool rst = GameManager.M_DataRt.PlayerData.ConsumeMoney(currentId, amount);
        if (rst) EventHelper.Dispatch(GameEventType.Expenses, currentId, amount);
        return rst;
    }

    public bool ConsumeChefSpeedUpTime(float dtime)
    {
        // Failure means the time ran out and raises PressSpeedUpTimeUp; the radios are refreshed
        // either way.
        bool rst = GameManager.M_DataRt.PlayerData.ConsumeChefSpeedUpTime(dtime);
        if (!rst) {
            EventHelper.Dispatch(GameEventType.PressSpeedUpTimeUp);
        }
        UpdateChefSpeedUpProcess(GameManager.M_DataRt.PlayerData.ChefSpeedUpProcess);
        return rst;
    }

    //升级人物；
    public void UpgradeRole()
    {
        // No-op at max level. From level 4 the cost is getExp(5), and Level rises only if that exp
        // can be paid. The panel appears only when the newest map has a bar.
        if (GameManager.M_DataRt.PlayerData.Level == RoleLib.MaxLevel) return;
        int level = GameManager.M_DataRt.PlayerData.Level + 1;
        long exp = RoleLib.getExp(level);

        
        if (GameManager.M_DataRt.PlayerData.CostExp(exp)) {
            GameManager.M_DataRt.PlayerData.Level++;

            MapLevelRt mapLevelRt = MapLevelLib.GetNewestMapRt();
            AudioManager.Am.PlaySound("Sound/shengji");
            if (mapLevelRt != null) {
                if (mapLevelRt.Bar != null) {
                    bool anotherLevel = mapLevelRt.Bar.CheckMapThrough(false);
                    //打开奖励显示
                    GameManager.M_UI.PushPanel(UIPanelType.roleUpgrade, new object[]{anotherLevel});
                }
            }
        }
    }



    //拿钥匙开宝箱
    public void OpenChest()
    {
        MapLevelRt newestMap = MapLevelLib.GetNewestMapRt();
        // Price and currency come from the newest map's proto.
        CurrentProto costProto = CurrentLib.GetProtoById(newestMap.ProtoData.OpenChestCost.CurrentID);
        if (ConsumeMoney(costProto.ID, newestMap.ProtoData.OpenChestCost.Price)) {
           
            List<Award> rtList = new List<Award>();
            
            int openTime = 1;

            // ChanceSecond is a percent: with 20, rolls 0–19 give two draws.
            if (UnityEngine.Random.Range(0, 100) < ShopLib.DataOpenChest.ChanceSecond) {
                openTime = 2;
            }

            while (openTime > 0) {
                AwardProto ap = AwardLib.RandomAwardProto(ShopLib.DataOpenChest.AwardList);
                Award award = ap.MakeAward();
                rtList.Add(award);



                //一个盲盒，极小概率里面有
                if(award.awardType == AwardType.specialty) {
                    break;
                }

                openTime--;
            }

            GameManager.M_UI.PushPanel(UIPanelType.openChest, new object[]{rtList});

        }
    }

    /// <summary>
    /// Credits PlayerData directly without Income events; award types other than current and
    /// specialty are skipped.
    /// </summary>
    public void AcquireAwardList(List<Award> awardlist)
    {
        foreach (Award award in awardlist) {
            if(award.awardType == AwardType.current) {
                GameManager.M_DataRt.PlayerData.AddMoney(award.itemId, award.amount);
            }else if(award.awardType == AwardType.specialty) {
                GameManager.M_DataRt.PlayerData.AddSpecialty(award.itemId, award.amount);
            }
        }
    }

    /// <summary>
    /// Same as AcquireAwardList, with each amount doubled.
    /// </summary>
    public void DoubleAcquireAwardList(List<Award> awardlist)
    {
        foreach (Award award in awardlist) {
            if (award.awardType == AwardType.current) {
                GameManager.M_DataRt.PlayerData.AddMoney(award.itemId, award.amount * 2);
            }else if (award.awardType == AwardType.specialty) {
                GameManager.M_DataRt.PlayerData.AddSpecialty(award.itemId, award.amount * 2);
            }
        }
    }

    

    public void HotSpeedUp()
    {
        // Requires the newest map to have a bar. The cost is paid before the camera moves and the
        // speed-up starts, so a failed payment changes nothing.
        MapLevelRt rt = MapLevelLib.GetNewestMapRt();
        if(rt != null) {
            if(rt.Bar != null) {
                string currentId = rt.ProtoData.SpeedUpCost.CurrentID;
                if (ConsumeMoney(currentId, rt.ProtoData.SpeedUpCost.Price)) {
                    GameManager.M_Main.SetCameraToBarImmediately(rt.ID);
                    rt.Bar.HotSpeedUp();
                    EventHelper.Dispatch(GameEventType.SpeedUpBegin,rt.ID);
                }
            }
        }
    }


    #endregion 属性更改

    private void Update()
    {
        UpdateDropItems();

        //超级食客爆发时间
        UpdateSuperEaterComing();

        UpdateChefSpeedCharge();
    }

    //更新掉落物的时间
    private void UpdateDropItems()
    {
        List<DataRt_Drop> itemDrops = GameManager.M_Database.Lib_Items.GetAllDrops();
        //销毁掉落物的几种条件

        for (int i = itemDrops.Count -1; i >= 0; i--) {
            if (Time.time - itemDrops[i].DropTime > 3) {
                GameManager.M_Database.Productor_Item.DestoryDrop(itemDrops[i]);

            }
        }
    }

    //更新超级食客生成的逻辑
    private void UpdateSuperEaterComing()
    {
        if(seState == SuperEaterOccurState.waitingOccur)
        {
            if(Time.time - timeSuperEaterCome > superEaterComeInterval) {
                // The next interval is picked as the visit starts and applies after this visit
                // ends by refusal or leave.
                SetSuperEaterComeInterval();

                seState = SuperEaterOccurState.waitingRecieve;
                EventHelper.Dispatch(GameEventType.SuperEaterCome);
                
            }

        }else if(seState == SuperEaterOccurState.waitingRecieve) {
            //等待派单阶段！

        }else if(seState == SuperEaterOccurState.serving) {


        }
    }



    public void UpdateChefSpeedCharge()
    {
        if (GameManager.M_DataRt.PlayerData.IsChargingChefSpeedUpTime) {
            // ChargeChefSpeedUp returns progress. At 1 or more a chance is consumed and every
            // radio goes normal; below 1, every radio shows the progress.
            float process = GameManager.M_DataRt.PlayerData.ChargeChefSpeedUp(Time.deltaTime);

            bool normal = process >= 1;

            if (normal) GameManager.M_DataRt.PlayerData.ConsumeChefSpeedUpChanceForTime();

            foreach(KeyValuePair<long, MapLevelRt> one in MapLevelLib.MapRts) {
                if (normal) {
                    one.Value.Bar.Scene.Radio.SetNormalState();
                } else {
                    one.Value.Bar.Scene.Radio.UpdateChargingState(process);
                }
            }
        }
    }

    //更新chefSpeedProcess;
    public void UpdateChefSpeedUpProcess(float process)
    {
        foreach(KeyValuePair<long,MapLevelRt> one in MapLevelLib.MapRts) {
            one.Value.Bar.Scene.Radio.UpdateSpeedUpProcess(process);
        }
    }
    

    //接受超级食客，要访问当前的MapLevelUnit
    public void RecieveSuperEater()
    {

        // Serving is set first, but without a bar on the newest map the visit is refused at once,
        // resetting to waitingOccur.
        seState = SuperEaterOccurState.serving;


        MapLevelRt maplevel = MapLevelLib.GetNewestMapRt();

        if (maplevel != null) {
            if (maplevel.Bar != null) {
                EventHelper.Dispatch(GameEventType.RecieveSuperEater);
                maplevel.Bar.PrepareToServeSpecialCustomer();
                return;
            }
        }
        RefuseSuperEater();
        

    }

    //拒绝超级食客
    public void RefuseSuperEater()
    {
        seState = SuperEaterOccurState.waitingOccur;
        timeSuperEaterCome = Time.time;

        EventHelper.Dispatch(GameEventType.RefuseSuperEater);
    }

    private void SetSuperEaterComeInterval()
    {
        // Trace: first visit gives a count of 1 and 180 s; later visits give counts of 2 or 3 and
        // 360 s.
        if (superEaterComeTimes < 3) {
            superEaterComeTimes++;
        }
        
        if(superEaterComeTimes == 1) {
            superEaterComeInterval = 180.0f;
            return;
        }

        //间隔六分钟来一次
        superEaterComeInterval = 360.0f;
    }

    private void OnSuperEaterLeave()
    {
        // Restarts the wait from now, like a refusal but without an event.
        seState = SuperEaterOccurState.waitingOccur;
        timeSuperEaterCome = Time.time;
    }
    
    #region //析构
    public void Destroy(bool really)
    {
        // Only a true call does work, by removing the listener; false leaves the state untouched.
        if (really) {
            UnregisterEvents();
            return;
        }

    }
    #endregion
    

    public void OnGuidePlayed()
    {
        GameManager.M_DataRt.PlayerData.OnGuidePlayed();
        // Saves right away so the guide flag persists.
        GameManager.M_DataRt.save();
    }
}
