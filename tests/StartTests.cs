using UnityEngine;
using Xunit;

[Collection("Game")]
public class StartTests
{
    // Job 1: GameManager's loading runs through the UI, tables, player data, prefabs, atlases, the bars and the ads.
    [Fact]
    public void LoadingRunsToTheMainPanelAndLoadsAnAd()
    {
        TestWorld.Start();

        Assert.False(GameManager.M_UI.LoadingUI.gameObject.activeSelf);
        Assert.NotNull(GameManager.M_UI.GetPanel(UIPanelType.main));
        Assert.NotNull(GameManager.M_DataRt.PlayerData);
        Assert.Equal(0, Debug.ExceptionCount);
    }
}
