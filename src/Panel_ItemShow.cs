/*
 * Shows one award: entering stores the Award given as first argument, hooks the close button to
 * pop the top panel, then fills the reward card.
 */
using UnityEngine;

public class Panel_ItemShow : BasePanel
{
    private Award awardData;
    protected override void OnEnter(params object[] objs)
    {
        // The first argument must be an Award; passing none or another type throws here.
        awardData = (Award)objs[0];
        
        GetNode("btn_close").SetListener_Button(OnCloseClick);
        InitUI();
    }

    protected override void OnExit()
    {
    }

    private void InitUI(params object[] objs) {
        GetNode("rewardCard").GetComponent<RewardCard>().Set(awardData);
    }

    private void OnCloseClick() {
        GameManager.M_UI.PopPanel();
    }
}
