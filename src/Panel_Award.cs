/*
 * Award popup that shows a title picked by award type, the currency's icon and the amount, and
 * credits the money when a button closes it. OnEnter unboxes its arguments by position: award
 * type, then currency id string, then amount as a boxed long (a boxed int would throw). The ad
 * button pays double, but only from the ad's completion callback. Both paths pop the panel before
 * adding money.
 */
using UnityEngine;

/// <summary>
/// 收益奖励面板: 离线收益, 火热加速收益, 大胃王收益
/// 参数: AwardType_UI, 货币id, 数量
/// </summary>
public class Panel_Award : BasePanel
{
    private AwardType_UI awardType;
    private string currentId;
    private long amount;

    protected override void OnEnter(params object[] objs)
    {
        awardType = (AwardType_UI)objs[0];
        currentId = (string)objs[1];
        amount = (long)objs[2];

        GetNode("btn_get").SetListener_Button(OnGetClick);
        GetNode("btn_getDouble").SetListener_Button(OnAdClick);
        InitUI();
    }

    protected override void OnExit()
    {
    }

    void InitUI()
    {
        string title = "";
        // Any other award type leaves the title empty.
        switch (awardType)
        {
            case AwardType_UI.offline:
                title = "离线收益";
                break;
            case AwardType_UI.hotSpeedUp:
                title = "火热加速收益";
                break;
            case AwardType_UI.superEater:
                title = "大胃王收益";
                break;
        }
        GetNode("txt_title").SetText(title);

        var protoData = CurrentLib.GetProtoById(currentId);
        if (protoData != null)
            GetNode("icon").SetSprite_Image(GameManager.M_SpriteAtlas.GetSprite("ui", protoData.Sprite));
        GetNode("txt_award").SetText("x" + amount.ToLargeNum());
    }

    public void OnAdClick()
    {
        GameManager.M_SDK.PlayAD(() =>
        {
            CloseUI();
            GameManager.M_Main.GeneralContral.AddMoney(currentId, amount * 2, true);
            Debug.Log("广告=====收益加成::" + amount + "=>" + amount * 2);
        });
    }

    public void OnGetClick()
    {
        CloseUI();
        GameManager.M_Main.GeneralContral.AddMoney(currentId, amount, true);
    }

    void CloseUI()
    {
        GameManager.M_UI.PopPanel();
        // Only the hot speed-up award also dispatches an event after the pop.
        if (awardType == AwardType_UI.hotSpeedUp)
        {
            EventHelper.Dispatch(GameEventType.HotSpeedUpIcomeToken);
        }
    }
}
