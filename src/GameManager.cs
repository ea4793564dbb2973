/*
 * Runs a singleton that creates the game's sub-manager components at startup and exposes them
 * through static properties. Start stores this object as the shared instance, adds each manager as
 * a component on its own GameObject, takes the SDK manager from a separate transform, then starts
 * a coroutine. The coroutine initializes the managers in a fixed order and advances a loading bar
 * between the steps. Every static accessor reads through the instance field, so all of them depend
 * on Start having run first. Update drives the global timer once per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class GameManager : MonoBehaviour
{
    //参数挂载
    [SerializeField]
    public Camera cameraMain;
    [SerializeField]
    public Canvas uiCanvas;

    [SerializeField]
    private Transform transSDK;

    #region manager

    /// <summary>
    /// Like every accessor here, this reads through the static instance, which is null until Start
    /// assigns it, so calling it earlier throws a NullReferenceException.
    /// </summary>
    public static GameManager_UI M_UI
    {
        get
        {
            return instance.uiManager;
        }
    }

    public static GameManager_Animation M_Animation
    {
        get
        {
            return instance.animationManager;
        }
    }

    public static GameManager_Database M_Database
    {
        get
        {
            return instance.databaseManager;
        }
    }

    public static GameManager_Move M_Move
    {
        get
        {
            return instance.moveManager;
        }
    }

    public static GameManager_Prefab M_Prefab
    {
        get
        {
            return instance.prefabManager;
        }
    }

    public static GameManager_Main M_Main
    {
        get
        {
            return instance.mainManager;
        }
    }

    public static GameManager_DataRt M_DataRt
    {
        get
        {
            return instance.dataRtManager;
        }
    }

    public static GameManager_SpriteAtlas M_SpriteAtlas
    {
        get
        {
            return instance.spriteAtlasManager;
        }
    }

    public static GameManager_SDK M_SDK
    {
        get
        {
            return instance.sdkManager;
        }
    }

    #endregion

    #region 参数挂载
    public static Camera MainCamera
    {
        get
        {
            return instance.cameraMain;
        }
    }

    public static Canvas UICanvas
    {
        get
        {
            return instance.uiCanvas;
        }
    }
    #endregion

    private GameManager_Database databaseManager = null;
    private GameManager_DataRt dataRtManager = null;
    private GameManager_Animation animationManager = null;
    private GameManager_UI uiManager = null;
    private GameManager_Move moveManager = null;
    private GameManager_Prefab prefabManager = null;
    private GameManager_Main mainManager = null;
    private GameManager_SpriteAtlas spriteAtlasManager = null;
    private GameManager_SDK sdkManager = null;


    /// <summary>
    /// Assigned only in Start, so if a second GameManager starts later it replaces this reference.
    /// </summary>
    private static GameManager instance = null;


    /// <summary>
    /// Set in the Inspector and read through SceneInterval.
    /// </summary>
    [SerializeField]
    private float sceneInterval;
    public static float SceneInterval
    {
        get
        {
            return instance.sceneInterval;
        }
    }



    void Start()
    {
        instance = this;

        uiManager = gameObject.AddComponent<GameManager_UI>();
        databaseManager = gameObject.AddComponent<GameManager_Database>();
        dataRtManager = gameObject.AddComponent<GameManager_DataRt>();
        prefabManager = gameObject.AddComponent<GameManager_Prefab>();
        animationManager = gameObject.AddComponent<GameManager_Animation>();
        moveManager = gameObject.AddComponent<GameManager_Move>();
        spriteAtlasManager = gameObject.AddComponent<GameManager_SpriteAtlas>();
        mainManager = gameObject.AddComponent<GameManager_Main>();

        // The SDK manager is not created here and must already sit on transSDK; if it is absent,
        // GetComponent returns null and M_SDK.LoadAD fails later.
        sdkManager = transSDK.GetComponent<GameManager_SDK>();
        

        Application.targetFrameRate = 60;

        // Makes the camera render a depth texture that shaders can sample.
        instance.cameraMain.depthTextureMode = DepthTextureMode.Depth;

        StartCoroutine(LoadInit());
    }

    /// <summary>
    /// UI is initialized first because LoadingUI must exist before any SetProgress call. Each yield
    /// return null waits one frame so the bar can redraw; the steps from 0.9 to the end run in the
    /// same frame.
    /// </summary>
    IEnumerator LoadInit()
    {   
        AdjustCameraSize();

        M_UI.Init();
        M_UI.LoadingUI.gameObject.SetActive(true);
        yield return null;

        M_UI.LoadingUI.SetProgress(0.1f);
        M_Database.Init();
        yield return null;

        M_UI.LoadingUI.SetProgress(0.3f);
        M_DataRt.Init();
        yield return null;
        M_UI.LoadingUI.SetProgress(0.5f);

        M_Prefab.Init();
        yield return null;

        M_UI.LoadingUI.SetProgress(0.7f);
        M_SpriteAtlas.Init();

        yield return null;

        M_UI.LoadingUI.SetProgress(0.9f);
        M_Main.Init();

        M_UI.LoadingUI.SetProgress(0.95f);
        M_SDK.LoadAD();

        M_UI.LoadingUI.gameObject.SetActive(false);


    }

    void Update()
    {
        // Timers registered through TimerManager.Register, such as the offline-reward popup,
        // advance only because of this per-frame call.
        TimerManager.onTick();

    }


    /// <summary>
    /// Does nothing when there is no network. The static method needs the instance to host the
    /// coroutine.
    /// </summary>
    public static void loadNewAd()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable) return;
        instance.StartCoroutine(M_SDK.LoadNew());
    }

    public static void Destroy()
    {

    }
    /// <summary>
    /// On portrait screens this keeps the visible world width fixed at 2 × 3.655 = 7.31 units,
    /// because width = 2 × size × W/H. For example, at 1080×1920 the size becomes 3.655/1080 × 1920
    /// ≈ 6.50. Landscape screens keep the Inspector value.
    /// </summary>
    private void AdjustCameraSize()
    {
        if (Screen.width < Screen.height)
            cameraMain.orthographicSize = 3.655f / Screen.width * Screen.height;
    }
}
