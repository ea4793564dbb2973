/*
 * Displays a chest's awards as cards and grants them, either once or doubled after an ad. OnEnter
 * takes a List<Award>, and InitUI clones the hidden RewardCard template once per award. CloseUI
 * collects each card's position and the specialties whose star level would rise, and passes both
 * to PopPanelAndResumePre before the awards are granted.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds one award: its type, item id and amount, which default to AwardType.current, an empty id
/// and zero.
/// </summary>
public class Award
{
    public AwardType awardType;
    public string itemId;
    public long amount;

    public Award(AwardType awardType = AwardType.current, string itemId = "", long amount = 0)
    {
        this.awardType = awardType;
        this.itemId = itemId;
        this.amount = amount;
    }
}

public class Panel_OpenChest : BasePanel
{
    long silverFishAmount;
    long goldFishAmount;
    string specialtyId;
    int specialtyCount;
    List<Award> awardList = new List<Award>();
    protected override void OnEnter(params object[] objs)
    {
        // objs[0] must be a List<Award>; it replaces the list created when the field was
        // initialised.
        awardList = (List<Award>)objs[0];
        GetNode("GetAward").SetListener_Button(onGetClick);
        GetNode("DoubleAward").SetListener_Button(onAdClick);
        InitUI();
    }


    void InitUI(params object[] objs)
    {
        GameObject rewardCard = GetNode("RewardCard");
        foreach (var award in awardList)
        {
            // Clones are created under the template's parent, so the template stays ahead of them
            // as the first child.
            GameObject go = GameObject.Instantiate(rewardCard, rewardCard.transform.parent);
            go.SetActive(true);
            go.GetComponent<RewardCard>().Set(award);
        }
    }

    protected override void OnExit()
    {
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    /// <param name="doubleAward">是否双倍奖励</param>
    public void CloseUI(bool doubleAward)
    {
        //动画信息
        List<AwardMotionData> motionData = new List<AwardMotionData>();
        for (int i = 0; i < awardList.Count; i++)
        {
            AwardMotionData motion = new AwardMotionData();
            motion.awardData = awardList[i];
            // Award i is read from child i+1 of CardList, skipping the first child, so the cards
            // must follow it in award order.
            Vector3 wpos = GetNode("CardList").transform.GetChild(i + 1).TransformPoint(Vector3.zero);
            motion.posStart = base.transform.InverseTransformPoint(wpos);
            motionData.Add(motion);
        }
        //天赋升星信息
        List<string> starUpSpeId = new List<string>();
        foreach (var award in awardList)
        {
            if (award.awardType == AwardType.specialty)
            {
                SpeDishesProto pro = SpeDishesLib.GetProtoById(award.itemId);
                long count = GameManager.M_DataRt.PlayerData.GetSpecialtyCount(award.itemId);
                // The count is read before AcquireAwardList or DoubleAcquireAwardList runs, so it
                // is the old total. Example: with 8 owned and 3 doubled the new total is 14, and
                // the id is recorded if the star level at 14 differs from the one at 8.
                long amountNew = count + award.amount * (doubleAward ? 2 : 1);
                int levelNew = pro.GetStarLevel(amountNew);
                int levelOld = pro.GetStarLevel(count);
                if (levelNew != levelOld)
                {
                    starUpSpeId.Add(award.itemId);
                }
            }
        }
        GameManager.M_UI.PopPanelAndResumePre(motionData, starUpSpeId);
    }

    public void onAdClick()
    {

        // CloseUI(true) and the doubled grant run only when the ad callback fires.
        GameManager.M_SDK.PlayAD(() =>
        {
            CloseUI(true);
            GameManager.M_Main.GeneralContral.DoubleAcquireAwardList(awardList);
            Debug.Log("广告=====升级加成::开箱Double");
        });
    }

    public void onGetClick()
    {
        CloseUI(false);
        GameManager.M_Main.GeneralContral.AcquireAwardList(awardList);
    }
}
