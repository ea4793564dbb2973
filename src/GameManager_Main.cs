/*
 * Owns the runtime scene controllers and the main camera's position. Start creates a bars root,
 * and Init builds one general controller plus one snack bar controller per existing map, aims the
 * camera at the newest map and opens the main UI. Each frame, a one-finger vertical drag scrolls
 * the camera within the map limits and snaps it to the bar beneath on release. A timestamp check
 * also triggers a daily reset. MakeNextMap either reuses the current bar controller or builds a
 * new one, and GoFishing/GoBackMain switch to and from a distant fishing scene.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// fishing no great change but set active false.
/// </summary>
public class GameManager_Main :MonoBehaviour
{

    /// <summary>
    /// main map
    /// </summary>
    private Contral_General _generalContral = null;
    /// <summary>
    /// One entry per bar controller built, in build order; looked up either by map runtime ID or by
    /// index.
    /// </summary>
    private List<Contral_SnackBar> _snackBars = new List<Contral_SnackBar>();

    private Contral_Fishing _fishingContral = null;

    /// <summary>
    /// ID of the map runtime whose bar the camera shows; set by the camera-positioning methods and
    /// used as the fallback when no bar lies under the camera.
    /// </summary>
    private long curObservingBar;
    
    /// <summary>
    /// The fishing scene sits far along x so it does not overlap the bars, which are placed at the
    /// origin.
    /// </summary>
    private static Vector3 fishScenePos = new Vector3(10000,0,0);

    /// <summary>
    /// 根物体 0
    /// </summary>
    private Transform barsTrans;
    

    /// <summary>
    /// 点击产生的几个数据
    /// </summary>
    private Vector2 pressPos;
    private Vector3 mouseDownPos;

    public Contral_General GeneralContral
    {
        get { return _generalContral; }
    }

    public Contral_Fishing FishingContral
    {
        get { return _fishingContral; }
    }

    public bool IsFishing
    {
        // True only while the fishing controller exists and its object is active.
        get { return _fishingContral != null && _fishingContral.gameObject.activeSelf; }
    }
    void Start()
    {
        GameObject bars = new GameObject("bars");
        barsTrans = bars.transform;
        bars.transform.parent = gameObject.transform;
        bars.transform.position = Vector3.zero;
    }
    public void Init()
    {
        // Init parents its objects under the root made in Start; if Init ran first, barsTrans
        // would still be null and the objects would land at the scene root.
        GameObject generalObj = new GameObject("general");
        generalObj.transform.parent = barsTrans;
        generalObj.transform.position = Vector3.zero;
        _generalContral = generalObj.AddComponent<Contral_General>();
        _generalContral.Init();
        
        // Every map runtime already in MapLevelLib gets a controller, with initial customers
        // enabled.
        foreach (KeyValuePair<long,MapLevelRt> item  in  MapLevelLib.MapRts)
        {
            BuildContralForMapRt(item.Value, true);
        }

        // The immediate camera move also sets curObservingBar, which the main panel then receives,
        // so this call has to come before PushPanel.
        SetCameraToBarImmediately(MapLevelLib.GetNewestMapRt().ID);
        GameManager.M_UI.PushPanel(UIPanelType.main, curObservingBar);
        if (!GameManager.M_DataRt.PlayerData.GuidePlayed)
        {
            GameManager.M_UI.PushPanel(UIPanelType.guide);
        }
    }
    public void BuildContralForMapRt(MapLevelRt mapRt,bool initCustomer = false)
    {
        GameObject dayObj = new GameObject("bar_" + mapRt.protoId);
        dayObj.transform.parent = barsTrans;
        dayObj.transform.position = Vector3.zero;
        Contral_SnackBar dayCtrl = dayObj.AddComponent<Contral_SnackBar>();
        dayCtrl.InitSnackBar(mapRt.ID,initCustomer);
        _snackBars.Add(dayCtrl);
    }

    /// <summary>
    /// 在构建第一个day的地图时用！！！
    /// </summary>
    /// <returns></returns>
    public long MakeAMapLevelRt()
    {
        // Creates, registers and loads a runtime for the schoolGate prototype and returns its ID;
        // it builds no controller for it.
        MapLevelRt NewMap = new MapLevelRt("schoolGate");
        MapLevelLib.AddRt(NewMap);
        NewMap.load();
        return NewMap.ID;
    }

    public Contral_SnackBar GetBarContral(long id)
    {
        // Linear search that returns null when no controller has that runtime ID. An int argument
        // picks the index overload below, so a map ID held as an int must be cast to long to reach
        // this one.
        return _snackBars.Find(e => { return e.DataRtID == id; });
    }
    public Contral_SnackBar GetBarContral(int index)
    {
        // Returns null for any index at or beyond the count.
        if (_snackBars.Count > index)
        {
            return _snackBars[index];
        }
        return null;
    }

    void Update()
    {
        UpdateTouchContral();
        UpdateMouseContral();
        
        UpdateDataRefreshByTime();
    }
    private void UpdateTouchContral()
    {
        // Touch scrolling is off while there is no newest map, while that map has no bar yet, or
        // while its speed-up is on.
        MapLevelRt mapLevel = MapLevelLib.GetNewestMapRt();
        if (mapLevel == null || mapLevel.Bar == null || mapLevel.Bar.IsSpeedUpOn)
        {
            return;
        }

        // Only one-finger gestures are handled; two or more fingers are ignored.
        if (Input.touchCount != 1)
            return;
        
        if (Input.touches[0].phase == TouchPhase.Began)
        {
            Debug.Log("点击屏幕：");
            pressPos = Input.touches[0].position;
        }
        else if(Input.touches[0].phase == TouchPhase.Moved)
        {
            // The camera moves opposite to the finger, scaled by frame time: a 110-pixel upward
            // drag in a 0.02 s frame gives DY = -110 * 0.02 / 1.1 = -2.
            float DY = -Input.touches[0].deltaPosition.y  * Time.deltaTime / 1.1f;
            Debug.Log("点击屏幕：" + "DY = " + DY);
            Vector3 pos = GameManager.MainCamera.transform.position;
            pos.y += DY;
            float topLimit = 0; float bottomLimit = 0;
            // Clamps to the vertical range MapLevelLib reports: with topLimit 0 and bottomLimit
            // -30, a target y of 5 becomes 0.
            MapLevelLib.GetCameraYLimit(ref topLimit, ref bottomLimit);
            if (pos.y > topLimit)
            {
                pos.y = topLimit;
            }
            else if (pos.y < bottomLimit)
            {
                pos.y = bottomLimit;
            }
            GameManager.MainCamera.transform.position = pos;
        }

        else if(Input.touches[0].phase == TouchPhase.Ended)
        {
            // Any vertical difference between press and release counts as a drag and snaps to the
            // bar under the camera; a release at the same y leaves the camera where it is.
            if (Mathf.Abs(pressPos.y - Input.touches[0].position.y) != 0)
            {
                // 相机滑动过
                RollCameraToBar(GetTheBarCameraIn());
            }
        }
    }

    private void UpdateMouseContral()
    {
        MapLevelRt mapLevel = MapLevelLib.GetNewestMapRt();
        if (mapLevel == null || mapLevel.Bar == null || mapLevel.Bar.IsSpeedUpOn)
        {
            return;
        }
    }

    /// <summary>
    /// Timestamp seen on the previous frame, so the daily reset runs once even when several frames
    /// read the same timestamp.
    /// </summary>
    private long timeLast = 0;
    private void UpdateDataRefreshByTime()
    {
        long timeActual = Util_Normal.GetTimeStamp();
        // The reset only runs on a frame whose timestamp is an exact multiple of 24 * 60 * 60 =
        // 86400, and the timeLast check limits it to one run for that value.
        if (timeActual % (24 * 60* 60) == 0)
        {
            if (timeLast != timeActual)
            {
                GameManager.M_DataRt.PlayerData.ResetPressSpeedUpData();
                EventHelper.Dispatch(GameEventType.RefreshData);
            }
        }

        timeLast = timeActual;
    }

    private long GetTheBarCameraIn() //计算相机下方的店对应MapRT
    {
        // Walks the maps in unlock order and returns the first whose bar scene spans the camera's
        // y, with the top inclusive and the bottom exclusive; otherwise it keeps the bar already
        // observed.
        foreach (string item in MapLevelLib.UnlockOrder)
        {
            MapLevelRt rt = MapLevelLib.GetRtByProtoId(item);

            if (rt != null && rt.Bar != null)
            {
                float cameraY = GameManager.MainCamera.transform.position.y;
                if (cameraY <= rt.Bar.Scene.Top && cameraY > rt.Bar.Scene.Bottom)
                {
                    return rt.ID;
                }
            }
        }
        return curObservingBar;
    }
    
        
    /// <summary>
    /// 初始调用，将相机定位到某一个place
    /// </summary>
    /// <param name="mapRtId"></param>
    public void SetCameraToBarImmediately(long mapRtId)
    {
        MapLevelRt rt = MapLevelLib.GetRtById(mapRtId);
        // Does nothing when the map or its bar is missing, leaving curObservingBar unchanged.
        if (rt != null && rt.Bar != null)
        {// mapRt and bar scene check
            curObservingBar = mapRtId;
            Vector3 barCamPos = rt.Bar.Scene.CameraPos;
            EventHelper.Dispatch(GameEventType.CameraTransformToOtherBar, mapRtId);
            GameManager.MainCamera.transform.position = barCamPos;
        }
    }
    
    
    public void RollCameraToBar(long mapRtId)
    {
        MapLevelRt rt = MapLevelLib.GetRtById(mapRtId);
        if (rt != null && rt.Bar != null)
        {// mapRt and bar scene check
            curObservingBar = mapRtId;
            Vector3 barCamPos = rt.Bar.Scene.CameraPos;
            EventHelper.Dispatch(GameEventType.CameraTransformToOtherBar, mapRtId);
            // Tweens only y, over 0.2 s; x and z stay put, unlike SetCameraToBarImmediately, which
            // copies the whole position.
            GameManager.MainCamera.transform.DOMoveY(barCamPos.y, 0.2f,false);
        }
    }

    public void MakeInitMap()
    {
        
    }
    
    /// <summary>
    /// 制造下一张地图
    /// </summary>
    /// <returns>error -1 || 新地图id</returns>
    public long MakeNextMap()
    {
        // Returns -1 when no further prototype exists.
        string protoId = MapLevelLib.GetNextProtoId();
        if (string.IsNullOrEmpty(protoId))
        {
            return -1;
        }

        MapLevelProto mp = MapLevelLib.GetProtoById(protoId);
        // Read before AddRt registers the new runtime.
        MapLevelRt oldMapRt = MapLevelLib.GetNewestMapRt();
        MapLevelRt newMapRt = new MapLevelRt(protoId);
        MapLevelLib.AddRt(newMapRt);

        // Same scene: the ad speed-up time carries over, the old bar controller is restarted and
        // rebound to the new runtime, and the old runtime is removed, so the controller count
        // stays the same. Different scene: a new controller is built and the old one remains.
        if (mp.SceneId == oldMapRt.ProtoData.SceneId)
        {
            //do data init
            newMapRt.SetChefSpeedUpTimeAD(oldMapRt.ChefSpeedUpTimeLeft_AD);
            
            Contral_SnackBar ctrl = oldMapRt.Bar;
            ctrl.OnReStart();
            ctrl.InitSnackBar(newMapRt.ID);
            MapLevelLib.DelRt(oldMapRt);
        }
        else
        {
            // invoke make new map
            BuildContralForMapRt(newMapRt);
        }
        
        EventHelper.Dispatch(GameEventType.NextMap);
        GameManager.M_DataRt.PlayerData.ResetSpecialCurrent();

        return newMapRt.ID;
    }

    private void Destroy(bool really)
    {
        // Passes the flag through to the general controller and to every bar controller.
        _generalContral.Destroy(really);
        foreach (Contral_SnackBar bar in _snackBars)
        {
            bar.Destroy(really);
        }
    }

    public void GoFishing()
    {
        GameManager.M_UI.PopPanel();
        //看起来不用destroy bar 直接设置为false即可，再次激活会重新初始化
        if (_fishingContral == null)
        {
            GameObject obj = new GameObject("fishPlate");
            obj.transform.parent = gameObject.transform;
            obj.transform.position = fishScenePos;
            _fishingContral = obj.AddComponent<Contral_Fishing>();
        }
        _fishingContral.gameObject.SetActive(true);
        _fishingContral.Init();
        GameManager.M_UI.PushPanel(UIPanelType.mainFish);
        
        AudioManager.Am.ChangeBGM("Sound/BGMforest");
        AudioManager.Am.PlayAssistantBGM("Sound/waveSound");
        
        // The camera jumps to the fishing scene and switches to perspective; GoBackMain switches
        // it back to orthographic.
        Vector3 fishCam = _fishingContral.Scene.CameraPos;
        GameManager.MainCamera.transform.position = fishCam;
        GameManager.MainCamera.orthographic = false;
    }

    public void GoBackMain()
    {
        // Puts the camera back on curObservingBar without a tween and pushes the main panel for
        // that bar.
        _fishingContral.Destroy(false);
        GameManager.MainCamera.orthographic = true;
        SetCameraToBarImmediately(curObservingBar);
        GameManager.M_UI.PushPanel(UIPanelType.main, curObservingBar);
        AudioManager.Am.ChangeBGM("Sound/BGMcity");
        AudioManager.Am.EndAssistantBGM();
    }
}
