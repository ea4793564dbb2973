/*
 * Shows the reward for clearing the map, with cat and fish Spine animations, then pays the reward
 * and moves on. InitUI shows an amount from RoleLib.getReward at RoleLib.MaxLevel and chains
 * timers under the key "passFish", which OnExit unregisters. Both buttons go through CloseUI,
 * which opens either the "more" panel or the map in upgrade mode. Money is then added based on the
 * player's current level.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;


public class Panel_MapThrough : BasePanel
{
    protected override void OnEnter(params object[] objs)
    {
        InitUI(objs);
    }
    protected override void OnExit()
    {
        TimerManager.UnRegister("passFish");
    }
    public void InitUI(params object[] objs)
    {
        long amount = RoleLib.getReward(RoleLib.MaxLevel);
        GetNode("txt_award").SetText("x" + amount.ToLargeNum());
        GetNode("btn_getDouble").SetListener_Button(OnGetDouble);
        GetNode("btn_get").SetListener_Button(OnGet);

        SkeletonAnimation skeAni_cat = GetNode("skeAni_cat").GetComponent<SkeletonAnimation>();
        SkeletonAnimation skeAni_fish = GetNode("skeAni_fish").GetComponent<SkeletonAnimation>();
        skeAni_cat.Initialize(true);
        skeAni_fish.Initialize(true);
        // After 0.3 s the cat plays "tongguan" once. The timers registered inside fire relative to
        // that moment: the fish appears 0.1 s later. After 1 s the cat loops "tongguan02", and a 5
        // s timer, registered with an extra -1 argument, replays the fish "idle".
        TimerManager.Register("passFish", 0.3f, (object[] p0) => {
            skeAni_cat.gameObject.SetActive(true);
            skeAni_cat.AnimationState.SetAnimation(0, "tongguan", false);
            TimerManager.Register("passFish", 0.1f, (object[] p) => {
                skeAni_fish.gameObject.SetActive(true);
                skeAni_fish.state.SetAnimation(0, "idle", false);
            });
            TimerManager.Register("passFish", 1f, (object[] p) => {
                skeAni_cat.AnimationState.SetAnimation(0, "tongguan02", true);
                TimerManager.Register("passFish", 5f, -1, (object[] p2) => {
                    skeAni_fish.state.SetAnimation(0, "idle", false);

                });
            });
        });
        AudioManager.Am.PlaySound("Sound/tongguan");
       
    }
    void CloseUI()
    {
        GameManager.M_UI.PopPanel();
        MapLevelRt rt = MapLevelLib.GetNewestMapRt();
        // If the newest map runtime passes checkPassLevel, the "more" panel follows. Otherwise the
        // map opens in upgrade mode for that runtime's proto and the camera jumps to its bar.
        if (rt.checkPassLevel())
        {
            GameManager.M_UI.PushPanel(UIPanelType.more);
        }
        else
        {
            GameManager.M_UI.PushPanel(UIPanelType.map, MapUIMode.upgrade, rt.ProtoID);
            GameManager.M_Main.SetCameraToBarImmediately(rt.ID);
        }
    }
    public void OnGetDouble()
    {//双倍领取
        // Nothing happens until the ad callback runs; then the panel closes and the reward is paid
        // twice over.
        GameManager.M_SDK.PlayAD(() =>
        {
            CloseUI();
            long amount = RoleLib.getReward(GameManager.M_DataRt.PlayerData.Level);
            GameManager.M_Main.GeneralContral.AddMoney(DishesLib.BillingCurrency, amount * 2, true);
            Debug.Log("广告=====通关加成::" + amount + "=>" + amount * 2);
        });
    }
    public void OnGet()
    {//领取

        CloseUI();
        long amount = RoleLib.getReward(GameManager.M_DataRt.PlayerData.Level);
        GameManager.M_Main.GeneralContral.AddMoney(DishesLib.BillingCurrency, amount, true);
    }
}
