/*
 * Runs the end-of-run revive panel. OnEnter stores the run's awards, wires the buttons and totals
 * the awards into up to three RewardCard summaries. RewardCard.Set picks an icon from an award's
 * type and item id and prints its amount. Reviving is free while the fishing controller's
 * ReviveCount is zero and otherwise goes through an ad.
 */
using System.Collections.Generic;
using UnityEngine;

public class RewardCard : Node
{
    RewardCardMode mode;

    /// <summary>
    /// objs[0] must be an Award. In the current branch only silver_fish and gold_fish get an icon,
    /// so any other current id passes a null sprite.
    /// </summary>
    public void Set(params object[] objs)
    {
        Award award = (Award)objs[0];
        Sprite sprite = null;
        if (award.awardType == AwardType.current)
        {
            if (award.itemId == "silver_fish")
            {
                sprite = GameManager.M_SpriteAtlas.GetSprite("ui", "yinyudui");
            }
            else if (award.itemId == "gold_fish")
            {
                sprite = GameManager.M_SpriteAtlas.GetSprite("ui", "jinyudui");
            }
        }
        else
        {
            SpeDishesProto proto = SpeDishesLib.GetProtoById(award.itemId);
            if (proto != null)
                sprite = GameManager.M_SpriteAtlas.GetSprite("food", proto.Pic);
            else
                sprite = GameManager.M_SpriteAtlas.GetSprite("food", "sp_crab");
        }
        GetNode("Icon").SetSprite_Image(sprite);
        GetNode("Num").SetText(string.Format("x {0}", BigNum.ToLargeNum(award.amount)));
    }
}

public class Panel_Revive : BasePanel
{
    List<Award> awardList;
    protected override void OnEnter(params object[] objs)
    {
        // objs[0] must be a List<Award>, and it has to be stored before InitUI reads it.
        awardList = (List<Award>)objs[0];
        GetNode("btn_revive").SetListener_Button(OnReviveClick);
        GetNode("btn_leave").SetListener_Button(OnLeaveClick);
        InitUI(objs);
    }

    protected override void OnExit()
    {

    }

    /// <summary>
    /// 组织本局奖励显示
    /// </summary>
    /// <param name="objs"></param>
    void InitUI(params object[] objs)
    {
        long silverFishCount = 0;
        long goldFishCount = 0;
        long specCount = 0;

        // Current-type silver_fish and gold_fish get separate sums, all specialty awards share one
        // sum, and anything else is ignored. Example: silver 100, silver 50 and specialty 2 give
        // silver x150, a hidden gold card and specialty x2.
        foreach (var award in awardList)
        {
            if (award.awardType == AwardType.current && award.itemId == "silver_fish")
            {
                silverFishCount += award.amount;
            }
            else if (award.awardType == AwardType.current && award.itemId == "gold_fish")
            {
                goldFishCount += award.amount;
            }
            else if (award.awardType == AwardType.specialty)
            {
                specCount += award.amount;
            }

        }

        // Each card is shown only for a total above zero, and only then filled from a new Award
        // carrying that sum.
        GetNode("silverFishCard").SetActive(silverFishCount > 0);
        if (silverFishCount > 0)
        {
            GetNode("silverFishCard").GetComponent<RewardCard>().Set(new Award(AwardType.current, "silver_fish", silverFishCount));
        }
        GetNode("goldFishCard").SetActive(goldFishCount > 0);
        if (goldFishCount > 0)
        {
            GetNode("goldFishCard").GetComponent<RewardCard>().Set(new Award(AwardType.current, "gold_fish", goldFishCount));
        }

        GetNode("specialtyCard").SetActive(specCount > 0);
        if (specCount > 0)
        {
            // The merged card has an empty item id, so RewardCard.Set falls back to the crab
            // sprite when no proto is found for it.
            GetNode("specialtyCard").GetComponent<RewardCard>().Set(new Award(AwardType.specialty, "", specCount));
        }

        GetNode("revive_tip").SetActive(GameManager.M_Main.FishingContral.ReviveCount == 0);
    }


    void OnReviveClick()
    {
        // The first revive is immediate. Later ones keep the panel open until the ad callback
        // closes it and revives.
        if (GameManager.M_Main.FishingContral.ReviveCount == 0)
        {
            GameManager.M_Main.FishingContral.Revive();

            CloseUI();
        }
        else
        {
            GameManager.M_SDK.PlayAD(() =>
            {
                CloseUI();

                GameManager.M_Main.FishingContral.Revive();
                Debug.Log("广告=====复活");
            });
        }

    }

    void OnLeaveClick()
    {
        CloseUI();
        GameManager.M_Main.GoBackMain();
    }


    void CloseUI()
    {

        GameManager.M_UI.PopPanel();
    }
}
