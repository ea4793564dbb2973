/*
 * Shows the fishing result. OnEnter takes the award list from its first argument, wires the two
 * buttons and clones a hidden card template once for each award. Both buttons end in CloseUI: one
 * directly, the other after an ad finishes, and the ad path doubles the awards. CloseUI builds
 * fly-out motion data from the card positions, works out which specialty dishes move up a star
 * level, pops the panel and hands both lists to the fishing controller before it leaves with the
 * reward.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 钓鱼结算面板: 带着本局奖励离开(可看广告双倍)
/// 参数: List<Award>
/// </summary>
public class Panel_Acquire : BasePanel
{
    List<Award> awardList = new List<Award>();

    protected override void OnEnter(params object[] objs)
    {
        // objs[0] must be a List<Award>; any other type fails the cast.
        awardList = (List<Award>)objs[0];
        GetNode("GetAward").SetListener_Button(onGetClick);
        GetNode("DoubleAward").SetListener_Button(onAdClick);
        InitUI();
    }

    protected override void OnExit()
    {
    }

    void InitUI()
    {
        GameObject rewardCard = GetNode("RewardCard");
        foreach (var award in awardList)
        {
            // Each clone is added under the template's parent, after the existing children.
            GameObject go = GameObject.Instantiate(rewardCard, rewardCard.transform.parent);
            go.SetActive(true);
            go.GetComponent<RewardCard>().Set(award);
        }
    }

    /// <summary>
    /// 关闭界面, 交给钓鱼控制回到主界面
    /// </summary>
    /// <param name="doubleAward">是否双倍奖励</param>
    void CloseUI(bool doubleAward)
    {
        //动画信息
        List<AwardMotionData> motionData = new List<AwardMotionData>();
        for (int i = 0; i < awardList.Count; i++)
        {
            AwardMotionData motion = new AwardMotionData();
            motion.awardData = awardList[i];
            // GetChild(i + 1) skips child 0 and relies on card i sitting at position i + 1 under
            // CardList.
            Vector3 wpos = GetNode("CardList").transform.GetChild(i + 1).TransformPoint(Vector3.zero);
            // The world position is turned into the panel's local space, so each motion starts
            // where its card sits.
            motion.posStart = base.transform.InverseTransformPoint(wpos);
            motionData.Add(motion);
        }
        //天赋升星信息: 同一特色菜的奖励合计后比较星级
        Dictionary<string, long> speAdded = new Dictionary<string, long>();
        foreach (var award in awardList)
        {
            if (award.awardType == AwardType.specialty)
            {
                long added;
                speAdded.TryGetValue(award.itemId, out added);
                // Two awards of the same dish with amounts 3 and 4 on the ad path add 14 in total.
                // The star level at the current count is then compared with the level at the
                // current count plus 14.
                speAdded[award.itemId] = added + award.amount * (doubleAward ? 2 : 1);
            }
        }
        List<string> starUpSpeId = new List<string>();
        foreach (var pair in speAdded)
        {
            SpeDishesProto pro = SpeDishesLib.GetProtoById(pair.Key);
            long count = GameManager.M_DataRt.PlayerData.GetSpecialtyCount(pair.Key);
            if (pro.GetStarLevel(count + pair.Value) != pro.GetStarLevel(count))
            {
                starUpSpeId.Add(pair.Key);
            }
        }

        GameManager.M_UI.PopPanel();
        Contral_Fishing fishing = GameManager.M_Main.FishingContral;
        // Both lists are handed over before LeaveWithReward, which is the last call.
        fishing.SetResumeList(motionData);
        fishing.SetLevelUpSpecialtyList(starUpSpeId);
        fishing.LeaveWithReward(doubleAward);
    }

    public void onAdClick()
    {
        // CloseUI runs only inside the callback that PlayAD calls when the ad is done.
        GameManager.M_SDK.PlayAD(() =>
        {
            CloseUI(true);
            Debug.Log("广告=====钓鱼收获::Double");
        });
    }

    public void onGetClick()
    {
        CloseUI(false);
    }
}
