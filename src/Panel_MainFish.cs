/*
 * Shows the running totals of fish awards gathered while fishing and lets the player leave with
 * them. OnEnter wires the leave button and builds the display. The NewFishAward event handler
 * rebuilds it by calling InitUI again. Totals are always recomputed from the fishing controller's
 * AwardList rather than kept on the panel.
 */
using UnityEngine;
using UnityEngine.UI;


public class Panel_MainFish:BasePanel
{
    protected override void OnEnter(params object[] objs)
    {
        GetNode("btn_leaveWithRewards").SetListener_Button(OnLeaveWithRewards);
        InitUI();
    }

    protected override void RegisterMsg()
    {
        EventHelper.AddListener(GameEventType.NewFishAward, OnNewFishAward);
    }

    protected override void UnRegisterMsg()
    {
        EventHelper.RemoveListener(GameEventType.NewFishAward, OnNewFishAward);
    }

    /// <summary>
    /// Sums from zero on every call, so repeated refreshes never double-count. Current-type awards
    /// count only for the silver_fish and gold_fish ids. Specialty awards are summed whatever their
    /// id.
    /// </summary>
    void InitUI()
    {
        long silverFish = 0;
        long goldFish = 0;
        long specialty = 0;
        foreach (var award in GameManager.M_Main.FishingContral.AwardList)
        {
            if (award.awardType == AwardType.current && award.itemId == "silver_fish")
            {
                silverFish += award.amount;
            }
            else if (award.awardType == AwardType.current && award.itemId == "gold_fish")
            {
                goldFish += award.amount;
            }
            else if (award.awardType == AwardType.specialty)
            {
                specialty += award.amount;
            }
        }
        // Enabled when any total is positive; with no qualifying awards all three stay 0 and the
        // button is disabled.
        GetNode("btn_leaveWithRewards").SetInteractable_Button((silverFish > 0) || (goldFish > 0)|| (specialty > 0));
        GetNode("num_silverFish").SetText(string.Format("x{0}", silverFish.ToLargeNum()));
        GetNode("num_goldFish").SetText(string.Format("x{0}", goldFish.ToLargeNum()));
        // Specialty uses plain ToString, while the fish counts go through ToLargeNum.
        GetNode("num_specialty").SetText(string.Format("x{0}", specialty.ToString()));
        GetNode("num_boomRate").SetText(string.Format("爆炸几率：{0}%", GameManager.M_Main.FishingContral.BoomRate));
    }

    protected override void OnExit()
    {

    }

    void OnClose()
    {
        GameManager.M_UI.PopPanel();
        GameManager.M_Main.GoBackMain();
    }

    void OnNewFishAward()
    {
        InitUI();
    }

    /// <summary>
    /// Hands leaving to the fishing controller; unlike OnClose, this handler pops no panel itself.
    /// </summary>
    void OnLeaveWithRewards()
    {
        GameManager.M_Main.FishingContral.LeaveWithAwards();
    }

}
