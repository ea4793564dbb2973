/*
 * Shows a choice panel with two buttons. Accepting plays an ad through the SDK, and only the
 * callback passed to PlayAD closes the panel and grants the super eater. Refusing closes the panel
 * at once and reports the refusal.
 */
using UnityEngine;

public class Panel_RecieveSuperEater : BasePanel
{
    protected override void OnEnter(params object[] objs)
    {
        InitUI(objs);
    }

    protected override void OnExit()
    {

    }


    public void InitUI(params object[] objs)
    {
        GetNode("btn_recieve").SetListener_Button(OnBtnRecieveClick);
        GetNode("btn_refuse").SetListener_Button(OnBtnRefuseClick);
    }

    void OnBtnRecieveClick()
    {
        // Closing and granting both sit inside the ad callback, so nothing changes unless the SDK
        // invokes it.
        GameManager.M_SDK.PlayAD(() =>
        {
            CloseUI();
            GameManager.M_Main.GeneralContral.RecieveSuperEater();
            Debug.Log("广告=====招待小熊-大胃王");
        });
    }

    void OnBtnRefuseClick()
    {
        CloseUI();
        GameManager.M_Main.GeneralContral.RefuseSuperEater();
    }


    void CloseUI()
    {
        GameManager.M_UI.PopPanel();
    }
}
