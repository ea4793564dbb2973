/*
 * Builds inactive template copies of every game prefab once, then hands out fresh clones of them
 * on request. Init creates an "assets" child under this object, and each Load method fills a cache
 * under it in a fixed order: it loads a prefab with Resources.Load, instantiates it there,
 * deactivates it and stores it by name or panel type. The New methods look up a cached template
 * and clone it. Because those caches stay null until their loader runs, Init must finish before
 * any New call.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameManager_Prefab : MonoBehaviour
{
    void Start()
    {
        
    }

    public void Init()
    {
        // Grouping every template under one child keeps them out of the scene root and parented to
        // this manager.
        GameObject assets = new GameObject("assets");
        assets.transform.parent = gameObject.transform;
        LoadCustomers(assets.transform);
        LoadWaiters(assets.transform);
        LoadChefs(assets.transform);
        LoadFishes(assets.transform);
        LoadFishShadows(assets.transform);
        LoadWorldCanvasPrefab(assets.transform);
        // The loading screen is set to half progress after the character, fish and world-canvas
        // templates have loaded, and before the order, drop and panel templates load.
        GameManager.M_UI.LoadingUI.SetProgress(0.5f);
        LoadOrder(assets.transform);
        LoadDrop(assets.transform);
        LoadUIPanelsPrefab(assets.transform);


    }

    #region 加载
    // 加载顾客预制件
    public void LoadCustomers(Transform parent)
    {
        // Each call replaces the cache, so calling the loader again drops the old dictionary but
        // leaves its earlier clones under the parent.
        prefab_customers = new Dictionary<string, GameObject>();
        string[] names =
        {
            "Prefab_CustomerPig","Prefab_CustomerFox",
            "Prefab_CustomerCat",
            "Prefab_CustomerBuck","Prefab_CustomerDoe",
            "Prefab_SuperEater"
        };
        foreach (var name in names)
        {
            string path = "Prefabs/Customers/" + name;
            // If a prefab is missing at this path, Resources.Load returns null and Instantiate
            // throws, which stops the rest of Init.
            GameObject obj = (GameObject)Resources.Load(path);
            GameObject go = Instantiate(obj, parent);
            // Templates are deactivated so they never run or render themselves, and clones taken
            // from them also start inactive until the caller activates them.
            go.SetActive(false);
            // The key is the bare prefab name, for example "Prefab_CustomerFox", and it is the
            // same string callers later pass to NewCustomer. A repeated name would make Add throw.
            prefab_customers.Add(name, go);

        }
    }
    // 加载服务员预制件
    public void LoadWaiters(Transform parent)
    {
        prefab_waiters = new Dictionary<string, GameObject>();
        string[] names =
        {
            "Prefab_WaiterXiaobai","Prefab_WaiterXiaohei",
        };
        foreach (var name in names)
        {
            string path = "Prefabs/Waiters/" + name;
            GameObject obj = (GameObject)Resources.Load(path);
            GameObject go = Instantiate(obj, parent);
            go.SetActive(false);
            prefab_waiters.Add(name, go);
        }
        // 加载服务员群体预制件
        {
            string path = "Prefabs/Waiters/Prefab_WaiterGroup";
            GameObject obj = (GameObject)Resources.Load(path);
            // The waiter group has a single template held in its own field rather than in the
            // waiters dictionary.
            prefab_waiterGroup = Instantiate(obj, parent);
            prefab_waiterGroup.SetActive(false);
        }
    }
    // 加载厨师预制件
    public void LoadChefs(Transform parent)
    {
        prefab_chefs = new Dictionary<string, GameObject>();
        string[] names =
        {
            "Prefab_ChefChuixue","Prefab_ChefDabai","Prefab_ChefLaoluo","Prefab_ChefLaowu"
        };
        foreach (var name in names)
        {
            string path = "Prefabs/Chefs/" + name;
            GameObject obj = (GameObject)Resources.Load(path);
            GameObject go = Instantiate(obj, parent);
            go.SetActive(false);
            prefab_chefs.Add(name, go);
        }
    }

    // 加载鱼种类预制件
    public void LoadFishes(Transform parent)
    {
        prefab_fishes = new Dictionary<string, GameObject>();
        string[] names =
        {
            "Prefab_Flatfish","Prefab_Perch","Prefab_Puffer","Prefab_Ray","Prefab_RedSnapper",
            "Prefab_Sardine","Prefab_Suitcase","Prefab_Tuna"
        };
        foreach (var name in names)
        {
            string path = "Prefabs/Fishes/" + name;
            GameObject obj = (GameObject)Resources.Load(path);
            GameObject go = Instantiate(obj, parent);
            go.SetActive(false);
            prefab_fishes.Add(name, go);
        }
    }
    // 加载鱼影子预制件
    public void LoadFishShadows(Transform parent)
    {
        prefab_fishShadows = new Dictionary<string, GameObject>();
        string[] names =
        {
            "Prefab_FishShadowBig","Prefab_FishShadowMid","Prefab_FishShadowSmall","Prefab_FishShadowBall",
        };
        foreach (var name in names)
        {
            string path = "Prefabs/FishShadows/" + name;
            GameObject obj = (GameObject)Resources.Load(path);
            GameObject go = Instantiate(obj, parent);
            go.SetActive(false);
            prefab_fishShadows.Add(name, go);
        }
    }

    // 加载WolrdCanvas预制件
    public void LoadWorldCanvasPrefab(Transform parent)
    {
        // 进度条ui
        string processCanvasPath = "Prefabs/WorldUI/Prefab_ProcessCanvas";
        // The second progress-bar canvas is a separate template, handed out only through
        // NewProcessCanvas2.
        string processCanvasPath2 = "Prefabs/WorldUI/Prefab_ProcessCanvas2";
        // 头顶提示数字ui
        string numTipPath = "Prefabs/WorldUI/Prefab_NumTipCanvas";
        // 头顶点单ui
        string orderCanvasPath = "Prefabs/WorldUI/Prefab_TalkBoxCanvas";
        // 解锁按钮ui
        string unlockBtnCanvasPath = "Prefabs/WorldUI/Prefab_TableUnlockCanvas";

        GameObject processCanvasObj = (GameObject)Resources.Load(processCanvasPath);
        GameObject processCanvasObj2 = (GameObject)Resources.Load(processCanvasPath2);
        GameObject numTipCanvasObj = (GameObject)Resources.Load(numTipPath);
        GameObject orderCanvasObj = (GameObject)Resources.Load(orderCanvasPath);
        GameObject unlockBtnCanvasObj = (GameObject)Resources.Load(unlockBtnCanvasPath);

        // These assignments replace any canvas set on the serialized fields, so after this method
        // runs the fields hold the loaded templates.
        prefab_processCanvas = Instantiate(processCanvasObj, parent);
        prefab_processCanvas2 = Instantiate(processCanvasObj2, parent);
        prefab_numTipCanvas = Instantiate(numTipCanvasObj, parent);
        prefab_talkBoxCanvas = Instantiate(orderCanvasObj, parent);
        prefab_unlockButtonCanvas = Instantiate(unlockBtnCanvasObj, parent);

        prefab_processCanvas.SetActive(false);
        prefab_processCanvas2.SetActive(false);
        prefab_numTipCanvas.SetActive(false);
        prefab_talkBoxCanvas.SetActive(false);
        prefab_unlockButtonCanvas.SetActive(false);
    }
    // 加载UI面板
    public void LoadUIPanelsPrefab(Transform parent)
    {
        prefab_panels = new Dictionary<UIPanelType, GameObject>();
        // Every enum value except none needs a matching prefab, or Instantiate throws on the null
        // load.
        foreach (UIPanelType uiType in System.Enum.GetValues(typeof(UIPanelType)))
        {
            if (uiType == UIPanelType.none) continue;
            // The type name is used twice, as the folder and in the file name. A value named Shop,
            // for example, loads "Prefabs/UI/Panels/Shop/panel_Shop".
            string path = string.Format("Prefabs/UI/Panels/{0}/panel_{0}", uiType.ToString());

            GameObject obj = (GameObject)Resources.Load(path);
            GameObject go = Instantiate(obj, parent);
            go.SetActive(false);
            prefab_panels.Add(uiType, go);
        }
    }

    public void LoadOrder(Transform parent)
    {
        GameObject obj = (GameObject)Resources.Load("Prefabs/Orders/Prefab_Order");
        prefab_order = Instantiate(obj, parent);
        prefab_order.SetActive(false);
    }

    public void LoadDrop(Transform parent)
    {
        GameObject obj = (GameObject)Resources.Load("Prefabs/Drop/Prefab_Drop");
        prefab_drop = Instantiate(obj, parent);
        prefab_drop.SetActive(false);
    }

    public GameObject NewCustomer(string name)
    {
        // An unknown name returns null instead of throwing. The clone has no parent, so it lands
        // at the scene root and is inactive like its template.
        return prefab_customers.ContainsKey(name) ? Instantiate(prefab_customers[name]) : null;
    }
    public GameObject NewChef(string name)
    {
        return prefab_chefs.ContainsKey(name) ? Instantiate(prefab_chefs[name]) : null;
    }
    public GameObject NewWaiter(string name)
    {
        return prefab_waiters.ContainsKey(name) ? Instantiate(prefab_waiters[name]) : null;
    }
    /// <summary>
    /// With no parent the clone goes to the scene root. Otherwise it is created as a child of the
    /// given transform.
    /// </summary>
    public GameObject NewWaiterGroup(Transform parent = null)
    {
        // This null check covers calls made before Init has loaded the template, as long as the
        // serialized field was also left empty.
        if (prefab_waiterGroup != null)
        {
            return parent != null ? Instantiate(prefab_waiterGroup, parent) : Instantiate(prefab_waiterGroup);
        }
        return null;
    }
    public GameObject NewOrder(Transform parent = null)
    {
        if (prefab_order != null)
        {
            return parent != null ? Instantiate(prefab_order, parent) : Instantiate(prefab_order);
        }
        return null;
    }
    public GameObject NewDrop(Transform parent = null)
    {
        if (prefab_drop != null)
        {
            return parent != null ? Instantiate(prefab_drop, parent) : Instantiate(prefab_drop);
        }
        return null;
    }
    public GameObject NewFishingCat(Transform parent = null)
    {
        return null;
    }

    public GameObject NewFish(string name)
    {
        return prefab_fishes.ContainsKey(name) ? Instantiate(prefab_fishes[name]) : null;
    }
    public GameObject NewFishShadow(string name)
    {
        return prefab_fishShadows.ContainsKey(name) ? Instantiate(prefab_fishShadows[name]) : null;
    }
    /// <summary>
    /// This method alone logs a message when its template is missing. Its siblings return null
    /// without logging.
    /// </summary>
    public GameObject NewProcessCanvas(Transform parent = null)
    {
        if (prefab_processCanvas != null)
        {
            return parent != null ? Instantiate(prefab_processCanvas, parent) : Instantiate(prefab_processCanvas);
        }
        else
        {
            Debug.Log("WorldCanvas Process isNull");
            return null;
        }
    }

    public GameObject NewProcessCanvas2(Transform parent = null)
    {
        if (prefab_processCanvas2 != null)
        {
            return parent != null ? Instantiate(prefab_processCanvas2, parent) : Instantiate(prefab_processCanvas2);
        }
        return null;
    }



    public GameObject NewNumTipCanvas(Transform parent = null)
    {
        if (prefab_numTipCanvas != null)
        {
            return parent != null ? Instantiate(prefab_numTipCanvas, parent) : Instantiate(prefab_numTipCanvas);
        }
        return null;
    }

    public GameObject NewOrderCanvas(Transform parent = null)
    {
        if (prefab_talkBoxCanvas != null)
        {
            return parent != null ? Instantiate(prefab_talkBoxCanvas, parent) : Instantiate(prefab_talkBoxCanvas);
        }
        return null;
    }

    public GameObject NewUnlockBtnCanvas(Transform parent = null)
    {
        if (prefab_unlockButtonCanvas != null)
        {
            return parent != null ? Instantiate(prefab_unlockButtonCanvas, parent) :
                Instantiate(prefab_unlockButtonCanvas);
        }
        return null;
    }

    /// <summary>
    /// The lookup throws if LoadUIPanelsPrefab has not run yet, because prefab_panels is still
    /// null.
    /// </summary>
    public GameObject NewPanel(UIPanelType uiType, Transform parent)
    {
        if (prefab_panels.ContainsKey(uiType))
        {
            return Instantiate(prefab_panels[uiType], parent);
        }
        return null;
    }
    #endregion

    #region 预制件缓存
    // 顾客预制件缓存
    private Dictionary<string, GameObject> prefab_customers = null;
    // 厨师预制件缓存
    private Dictionary<string, GameObject> prefab_chefs = null;
    // 服务员预制件缓存
    private Dictionary<string, GameObject> prefab_waiters = null;
    //服务员群体预制体
    private GameObject prefab_waiterGroup = null;
    // 鱼种类预制件缓存
    private Dictionary<string, GameObject> prefab_fishes = null;
    // 鱼影子预制件缓存
    private Dictionary<string, GameObject> prefab_fishShadows = null;
    // 进度条画布预制件缓存
    [SerializeField]
    private GameObject prefab_processCanvas = null;
    /// <summary>
    /// Each SerializeField template can be set in the Inspector, but LoadWorldCanvasPrefab,
    /// LoadOrder or LoadDrop overwrites it when Init runs.
    /// </summary>
    [SerializeField]
    private GameObject prefab_processCanvas2 = null;

    // 提示数量画布预制件缓存
    [SerializeField]
    private GameObject prefab_numTipCanvas = null;
    // 提示点单画布预制件缓存
    [SerializeField]
    private GameObject prefab_talkBoxCanvas = null;
    // 解锁按钮画布预制件缓存
    [SerializeField]
    private GameObject prefab_unlockButtonCanvas = null;
    // UI面板预制件集合
    private Dictionary<UIPanelType, GameObject> prefab_panels = null;
    //顾客点单预制件
    [SerializeField]
    private GameObject prefab_order = null;
    //钞票ui掉落预制件
    [SerializeField]
    private GameObject prefab_drop = null;

    #endregion
}
