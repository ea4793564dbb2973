/*
 * Connects the game to an Android ad plugin. Start takes the current Unity activity through
 * AndroidJavaClass, and LoadAD, LoadNew and PlayAD call Java methods on it by name. isADLoaded is
 * the shared state: a load clears it, OnAdLoad sets it, and OnADClose clears it, runs the stored
 * callback and asks GameManager for a new ad. PlayAD only calls the native PlayAD while the flag
 * is set, and otherwise shows a message panel whose confirm button starts a fresh load. Start must
 * run before any load or play call, because androidInstance stays null until then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager_SDK : MonoBehaviour
{
    // 广告是否已经加载好
    private bool isADLoaded = false;
    // 广告播放回调
    public System.Action callBack;

    AndroidJavaClass jc = null;
    AndroidJavaObject androidInstance = null;

    public void OnHandleNativeMessage(string data)
    {
        Debug.Log("ios调用：" + data);
    }

    void Start()
    {
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        androidInstance = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    //加载广告
    public void LoadAD()
    {
        // With no network the native call is skipped and isADLoaded keeps its old value.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }
        isADLoaded = false;  // 开始加载广告
        androidInstance.Call("LoadAD");
    }

    /// <summary>
    /// A coroutine form of LoadAD that has no reachability check and yields one frame after the
    /// call.
    /// </summary>
    public IEnumerator LoadNew()
    {
        isADLoaded = false;  // 开始加载广告
        androidInstance.Call("LoadAD");
        yield return null;
    }

    //播放广告
    public void PlayAD(System.Action callBack = null)
    {
        // The callback is stored even when the ad cannot play, so a later OnADClose would still
        // run it.
        this.callBack = callBack;
        if (isADLoaded)
        {
            androidInstance.Call("PlayAD");
        }
        else
        {
            Confirm_Cancel_Msg msg = new Confirm_Cancel_Msg();
            msg.content = "广告无法加载，请检查网络状况";
            msg.showConfirmBtn = true;
            msg.confirmCall = () =>
            {
                GameManager.loadNewAd();
            };
            GameManager.M_UI.PushPanel(UIPanelType.msg, msg);
        }
    }

    // 广告加载成功时调用
    public void OnAdLoad()
    {
        Debug.Log("SDK_Msg_A2U：广告开始加载");
        this.isADLoaded = true;  // 广告加载完毕
    }

    // 广告资源缓存结束后调用
    public void OnVideoCached() 
    {
        Debug.Log("SDK_Msg_A2U：广告缓存完毕");
    }

    // 广告获得奖励时调用
    public void OnReward()
    {
        Debug.Log("SDK_Msg_A2U：广告奖励触发");
    }

    // 广告播放完成时调用
    public void OnVideoComplete()
    {
        Debug.Log("SDK_Msg_A2U：广告播放完毕");
    }

    // 广告播放结束时调用
    public void OnADClose()
    {
        Debug.Log("SDK_Msg_A2U：广告关闭");
        // callBack is not cleared here, so it runs again on a later close unless PlayAD has
        // replaced it.
        if (callBack != null)
        {
            callBack();
        }
        this.isADLoaded = false;  // 销毁广告
        GameManager.loadNewAd();
    }
}
