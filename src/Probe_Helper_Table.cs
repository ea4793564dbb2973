/*
 * Exposes the position points of a table, stove or serving counter as placed in the prefab, and
 * runs the world-space UI above it. The per-seat getters index straight into the prefab lists, so
 * an index has to be in range for the list it reads. The progress bar, number tip and unlock
 * button canvases are created on first use by their properties. Each is placed at its prefab
 * anchor, or at the object's own position when no anchor is set. Sorting orders come from world Y
 * through Util_Normal.Y2SortingOrder.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 探针 协助 桌子/灶台/出餐台 类（位置点在预制件里挂好）
/// </summary>
public class Probe_Helper_Table : MonoBehaviour
{
    #region Fields
    /// <summary> 座位 </summary>
    [SerializeField] List<GameObject> _seats = new List<GameObject>();
    /// <summary> 摆菜点（餐桌：每个座位一个；出餐台/点单台：排队的菜） </summary>
    [SerializeField] List<Transform> _dishPoses = new List<Transform>();
    /// <summary> 出餐台上待取的菜的位置 </summary>
    [SerializeField] List<Transform> _orderPoses = new List<Transform>();
    /// <summary> 服务员点单/上菜站位（按座位） </summary>
    [SerializeField] List<Transform> _servePoses = new List<Transform>();
    /// <summary> 超级食客的临时服务员站位（按座位） </summary>
    [SerializeField] List<Transform> _superEaterServePoses = new List<Transform>();
    /// <summary> 清理站位（按座位） </summary>
    [SerializeField] List<Transform> _cleanPoses = new List<Transform>();
    /// <summary> 顾客坐的位置（按座位） </summary>
    [SerializeField] List<Transform> _seatPoses = new List<Transform>();
    /// <summary> 超级食客坐的位置（按座位） </summary>
    [SerializeField] List<Transform> _superEaterSeatPoses = new List<Transform>();
    /// <summary> 取菜点 </summary>
    [SerializeField] Transform _dishTakePos;
    /// <summary> 烹饪点 </summary>
    [SerializeField] Transform _cookPos;
    /// <summary> 厨师站位 </summary>
    [SerializeField] Transform _chefPos;
    /// <summary> 进度条、数量提示、解锁按钮的挂点 </summary>
    [SerializeField] Transform _processPos;
    /// <summary>
    /// These are the anchors for the number tip and the unlock button; when one is null, its canvas
    /// is placed at the object's position.
    /// </summary>
    [SerializeField] Transform _numTipPos;
    [SerializeField] Transform _unlockBtnPos;
    /// <summary> 未解锁时显示的节点 </summary>
    [SerializeField] GameObject _lockNode;
    /// <summary> 加速特效 </summary>
    [SerializeField] GameObject _speedUpEffect;

    /// <summary>
    /// The object's own sorting order, set by SetSortingOrders. It stays 0 until that method runs.
    /// </summary>
    private int sortingOrder = 0;
    /// <summary>
    /// Each of these canvases stays null until its property is first read.
    /// </summary>
    private WorldUI_Canvas_Process processCanvas;
    private WorldUI_Canvas_NumTip numTipCanvas;
    private GameObject unlockBtnCanvas;
    #endregion

    #region Properties
    public List<GameObject> Seats { get { return _seats; } }
    public List<Transform> DishPoses { get { return _dishPoses; } }
    public List<Transform> OrderPoses { get { return _orderPoses; } }

    private WorldUI_Canvas_Process ProcessCanvas
    {
        get
        {
            // Unity's == null is also true once a canvas has been destroyed, so a destroyed canvas
            // is created again.
            if (processCanvas == null)
            {
                GameObject canvasObj = GameManager.M_Prefab.NewProcessCanvas(transform);
                canvasObj.transform.position = (_processPos != null ? _processPos : transform).position;
                processCanvas = canvasObj.GetComponent<WorldUI_Canvas_Process>();
            }
            return processCanvas;
        }
    }
    private WorldUI_Canvas_NumTip NumTipCanvas
    {
        get
        {
            if (numTipCanvas == null)
            {
                GameObject canvasObj = GameManager.M_Prefab.NewNumTipCanvas(transform);
                canvasObj.transform.position = (_numTipPos != null ? _numTipPos : transform).position;
                numTipCanvas = canvasObj.GetComponent<WorldUI_Canvas_NumTip>();
            }
            return numTipCanvas;
        }
    }
    private GameObject UnlockBtnCanvas
    {
        get
        {
            if (unlockBtnCanvas == null)
            {
                unlockBtnCanvas = GameManager.M_Prefab.NewUnlockBtnCanvas(transform);
                unlockBtnCanvas.transform.position = (_unlockBtnPos != null ? _unlockBtnPos : transform).position;
            }
            return unlockBtnCanvas;
        }
    }
    #endregion

    #region 排序
    public void SetSortingOrders()
    {
        // Each child sprite takes its order from its own Y, so parts of one prefab at different
        // heights layer separately. The true argument includes inactive children, so nodes that
        // are hidden now are already sorted when they are shown.
        sortingOrder = Util_Normal.Y2SortingOrder(transform.position.y);
        foreach (SpriteRenderer sp in GetComponentsInChildren<SpriteRenderer>(true))
        {
            sp.sortingOrder = Util_Normal.Y2SortingOrder(sp.transform.position.y);
        }
    }
    /// <summary> 放在桌面上的东西的层级 </summary>
    public int GetTableSortingOrder()
    {
        // Items on the table get one above the table's order, so they draw over it. Before
        // SetSortingOrders runs, this returns 1.
        return sortingOrder + 1;
    }
    public int GetDishTableSortingOrder()
    {
        return sortingOrder + 1;
    }
    public int GetDishSortingOrderByIndex(int index)
    {
        return sortingOrder + 1;
    }
    #endregion

    #region 位置
    /// <summary>
    /// Each index is a seat or slot number; an index outside the prefab list throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public Vector3 GetDishPosByIndex(int index) { return _dishPoses[index].position; }
    public Vector3 GetServePosByIndex(int index) { return _servePoses[index].position; }
    public Vector3 GetSuperEaterServePosByIndex(int index) { return _superEaterServePoses[index].position; }
    public Vector3 GetCleanPosByIndex(int index) { return _cleanPoses[index].position; }
    public Vector3 GetSeatPosByIndex(int index) { return _seatPoses[index].position; }
    public Vector3 GetSESeatPosByIndex(int index) { return _superEaterSeatPoses[index].position; }
    public Vector3 GetDishTakePos() { return _dishTakePos.position; }
    public Vector3 GetCookPos() { return _cookPos.position; }
    public Vector3 ChefPos() { return _chefPos.position; }
    #endregion

    #region 烹饪进度
    public void OnCookBegin(bool speedUp)
    {
        ProcessCanvas.gameObject.SetActive(true);
        // The slider is set to 0 so the bar does not start from the previous dish's progress. The
        // speed-up effect follows the flag.
        ProcessCanvas.SetSlider(0);
        if (_speedUpEffect != null) _speedUpEffect.SetActive(speedUp);
    }
    public void SetCookProcess(float process)
    {
        ProcessCanvas.SetSlider(process);
    }
    public void OnCookDone(bool speedUp)
    {
        // The bar and the effect are both hidden whatever speedUp is.
        ProcessCanvas.gameObject.SetActive(false);
        if (_speedUpEffect != null) _speedUpEffect.SetActive(false);
    }
    public void OnSpeedUp()
    {
        if (_speedUpEffect != null) _speedUpEffect.SetActive(true);
    }
    public void OnSpeedUpDone()
    {
        if (_speedUpEffect != null) _speedUpEffect.SetActive(false);
    }
    #endregion

    #region 数量提示
    public void SetNumTip(int num)
    {
        NumTipCanvas.SetNum(num);
    }
    public void ShowNumTip(bool isVisible)
    {
        // Hiding returns early when no canvas exists yet, so only showing creates one.
        // ShowUnlockButton works the same way.
        if (!isVisible && numTipCanvas == null) return;
        NumTipCanvas.gameObject.SetActive(isVisible);
    }
    #endregion

    #region 解锁
    public void SetTableLock(bool lockState)
    {
        if (_lockNode != null) _lockNode.SetActive(lockState);
    }
    /// <summary>
    /// 显示下一张可解锁桌子的解锁按钮与价格
    /// </summary>
    public void ShowUnlockButton(bool isVisible, int consume)
    {
        if (!isVisible && unlockBtnCanvas == null) return;
        UnlockBtnCanvas.SetActive(isVisible);
        // The price text is updated only while the button is visible, formatted by
        // BigNum.ToLargeNum.
        if (isVisible) UnlockBtnCanvas.transform.Find("btn_unlock/txt_consume").gameObject.SetText(BigNum.ToLargeNum(consume));
    }
    public void SetUnlockButtonOnClick(UnityAction callback)
    {
        // Reading UnlockBtnCanvas creates the canvas if needed, so the listener can be set before
        // the button is ever shown.
        UnlockBtnCanvas.transform.Find("btn_unlock").gameObject.SetListener_Button(callback);
    }
    /// <summary>
    /// 看广告解锁：广告播完再回调
    /// </summary>
    public void SetAdUnlockButtonClick(UnityAction callback)
    {
        UnlockBtnCanvas.transform.Find("btn_adUnlock").gameObject.SetListener_Button(() =>
        {
            // The unlock callback waits for PlayAD's completion callback instead of running on the
            // click.
            GameManager.M_SDK.PlayAD(() => callback());
        });
    }
    #endregion
}
