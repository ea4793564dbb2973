using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Game")]
public class AdsTests
{
    // An ad loaded through GameManager_SDK plays and its reward callback runs; the played ad is used up and the next one loads by itself.
    [Fact]
    public void ALoadedAdPlaysAndRunsTheRewardCallback()
    {
        TestWorld.Start();
        GameManager.M_SDK.LoadAD();
        Frame.Play(TestWorld.FrameTime); // the SDK answers OnAdLoad on the next frame

        int rewards = 0;
        GameManager.M_SDK.PlayAD(() => rewards++);
        Assert.Equal(0, rewards);
        Frame.Play(TestWorld.FrameTime); // OnReward, OnVideoComplete, OnADClose
        Assert.Equal(1, rewards);
        // A loaded ad shows no message panel.
        Assert.Null(GameManager.M_UI.GetPanel(UIPanelType.msg));

        // used up: until the reload answers, there is no ad to play
        GameManager.M_SDK.PlayAD(() => rewards++);
        Assert.NotNull(GameManager.M_UI.GetPanel(UIPanelType.msg));
        GameManager.M_UI.PopPanel();
        // One frame for the reload, asked for after the last play, to answer.
        Frame.Play(TestWorld.FrameTime);
        GameManager.M_SDK.PlayAD(() => rewards += 10);
        Frame.Play(TestWorld.FrameTime);
        // 1 from the first play plus 10 from the last; had the refused play run its callback, this
        // would be 12.
        Assert.Equal(11, rewards);
        Assert.Equal(0, Debug.ExceptionCount);
    }

    // AndroidSDK, the plain bridge, loads and plays through the same activity; its answers reach GameManager_SDK.
    [Fact]
    public void TheAndroidBridgeLoadsAndPlaysAnAd()
    {
        TestWorld.Start();
        AndroidSDK bridge = new GameObject("AndroidSDK").AddComponent<AndroidSDK>();
        Frame.Play(TestWorld.FrameTime); // its Start
        bridge.LoadAD();
        Frame.Play(TestWorld.FrameTime);

        int rewards = 0;
        // bridge.PlayAD takes no callback, so the one GameManager_SDK runs on reward is set
        // directly.
        GameManager.M_SDK.callBack = () => rewards++;
        bridge.PlayAD();
        Frame.Play(TestWorld.FrameTime);
        Assert.Equal(1, rewards);
        Assert.Equal(0, Debug.ExceptionCount);
    }

    // With no ad loaded, PlayAD runs no callback and shows the "ad could not load" message; its confirm closes it and asks for an ad, which then plays.
    [Fact]
    public void PlayWithoutALoadedAdShowsTheMessage()
    {
        TestWorld.Start(); // the loading asks for an ad on its last frame; the answer has not come yet
        bool rewarded = false;
        GameManager.M_SDK.PlayAD(() => rewarded = true);
        Frame.Play(TestWorld.FrameTime);
        Assert.False(rewarded);

        BasePanel msg = GameManager.M_UI.GetPanel(UIPanelType.msg);
        Assert.NotNull(msg);
        // Only the start of the message text is checked.
        Assert.StartsWith("广告无法加载", msg.GetNode("txt_content").GetComponent<Text>().text);
        msg.GetNode("btn_confirm").GetComponent<Button>().onClick.Invoke();
        Assert.Null(GameManager.M_UI.GetPanel(UIPanelType.msg));

        // One frame for the ad the confirm asked for to load.
        Frame.Play(TestWorld.FrameTime);
        GameManager.M_SDK.PlayAD(() => rewarded = true);
        Frame.Play(TestWorld.FrameTime);
        Assert.True(rewarded);
        Assert.Equal(0, Debug.ExceptionCount);
    }
}
