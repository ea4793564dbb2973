/*
 * Shows the reward for the player's current level, paid in DishesLib.BillingCurrency either as is
 * or doubled after an ad. objs[0] decides whether closing also opens the mapThrough panel.
 */
using UnityEngine;

public class Panel_RoleUpgrade : BasePanel
{
    private bool showGameOver;
    protected override void OnEnter(params object[] objs)
    {
        showGameOver = (bool)objs[0];
        InitUI(objs);
    }

    protected override void OnExit()
    {

    }

    public void InitUI(params object[] objs)
    {
        GetNode("btn_getDouble").SetListener_Button(onAdClick);
        GetNode("btn_get").SetListener_Button(onGetClick);

        GetNode("txt_level").SetText("lv." + GameManager.M_DataRt.PlayerData.Level);
        // Both claim buttons pay this same value. Example: a reward of 500 pays 500 from btn_get
        // and 1000 after the ad.
        GetNode("txt_award_silverFish").SetText("x" + BigNum.ToLargeNum(RoleLib.getReward(GameManager.M_DataRt.PlayerData.Level)));

        TimerManager.Register(1, 1, (p) =>
        {
            GetNode("eff_levelUp1").GetComponent<ParticleSystem>().Play();
        }, null);
        GetNode("eff_levelUp").GetComponent<ParticleSystem>().Play();
    }



    private void Awake()
    {

    }

    public void refresh()
    {



    }

    public void onAdClick()
    {
        GameManager.M_SDK.PlayAD(() =>
        {
            // Nothing is granted unless the ad callback runs.
            CloseUI();
            long count = RoleLib.getReward(GameManager.M_DataRt.PlayerData.Level);
            GameManager.M_Main.GeneralContral.AddMoney(DishesLib.BillingCurrency, count * 2, true);
            Debug.Log("广告=====升级加成::" + count + "=>" + count * 2);
        });
    }

    public void onGetClick()
    {
        CloseUI();
        long count = RoleLib.getReward(GameManager.M_DataRt.PlayerData.Level);
        GameManager.M_Main.GeneralContral.AddMoney(DishesLib.BillingCurrency, count, true);
    }

    /// <summary>
    /// Every claim ends here: pop, broadcast RoleLevelUp, then push mapThrough if requested.
    /// </summary>
    void CloseUI()
    {
        GameManager.M_UI.PopPanel();
        EventHelper.Dispatch(GameEventType.RoleLevelUp);
        if (showGameOver == true)
        {
            GameManager.M_UI.PushPanel(UIPanelType.mapThrough);
        }
    }
}
