using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Game")]
public class StartTests
{
    // GameManager's loading runs through the UI, tables, player data, prefabs, atlases, the bars and the ads.
    [Fact]
    public void LoadingRunsToTheMainPanelAndLoadsAnAd()
    {
        TestWorld.Start();

        UILoading loading = GameManager.M_UI.LoadingUI;
        Assert.False(loading.gameObject.activeSelf);
        Assert.Equal("95%", TestWorld.GetField<Text>(loading, "progressText").text);
        MapLevelRt rt = Assert.Single(MapLevelLib.MapRts.Values);
        Assert.Equal(MapLevelLib.GetProtoIdByUnlockOrder(0), rt.ProtoID);
        Assert.Equal(1, GameManager.M_DataRt.PlayerData.Level);
        Assert.NotEqual("Str_newhand_1_des", StringLib.GetString("Str_newhand_1_des"));
        Assert.NotNull(GameManager.M_Prefab.NewCustomer(rt.ProtoData.CustomerList[0]));
        Assert.NotNull(GameManager.M_SpriteAtlas.GetSprite("food", "sp_crab"));
        Assert.NotNull(GameManager.M_SpriteAtlas.GetSprite("ui", "icon_box"));
        Assert.Equal(rt.Bar.Scene.CameraPos, GameManager.MainCamera.transform.position);
        Assert.Equal(rt.ID, GameManager.M_UI.GetMainPanel().CurBarId);
        Assert.Same(GameManager.M_UI.GetMainPanel(), GameManager.M_UI.GetPanel(UIPanelType.main));
        Assert.NotNull(GameManager.M_UI.GetPanel(UIPanelType.guide));
        Frame.Play(TestWorld.FrameTime);
        Assert.True(TestWorld.GetField<bool>(GameManager.M_SDK, "isADLoaded"));
        Assert.Equal(0, Debug.ExceptionCount);
    }

    // A saved game with maps on two scenes starts with a bar for each, and the camera and main panel on the newest.
    [Fact]
    public void ASavedGameStartsWithABarForEachMapAndTheNewestInView()
    {
        TestWorld.Start();
        GameManager.M_Main.MakeNextMap();
        GameManager.M_Main.MakeNextMap();
        GameManager.M_DataRt.save();

        TestWorld.Start(keepSaves: true);
        Assert.Equal(2, MapLevelLib.MapRts.Count);
        foreach (MapLevelRt map in MapLevelLib.MapRts.Values)
            Assert.Equal(map.ScenePos, map.Bar.Scene.transform.position);
        MapLevelRt newest = MapLevelLib.GetNewestMapRt();
        Assert.Equal(MapLevelLib.UnlockOrder[MapLevelLib.UnlockOrder.Count - 1], newest.ProtoID);
        Assert.Equal(newest.Bar.Scene.CameraPos, GameManager.MainCamera.transform.position);
        Assert.Equal(newest.ID, GameManager.M_UI.GetMainPanel().CurBarId);
        Assert.Equal(0, Debug.ExceptionCount);
    }
}
