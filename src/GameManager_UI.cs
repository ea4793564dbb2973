using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// push的第一个必须为背景面板，
/// 第二个push压栈：
/// 1需Panel类型2需ToPush结构的对象
/// 
/// 以后第二个push时均为这种情况
/// </summary>
/// 

public class GameManager_UI : MonoBehaviour
{


    public Dictionary<UIPanelType, BasePanel> panelInfos { get; private set; }
    public void Init()
    {
        panelInfos = new Dictionary<UIPanelType, BasePanel>();

#if UNITY_EDITOR
        var array = (GameObject[])UnityEditor.AssetDatabase.LoadAllAssetsAtPath("Assets/Prefabs/UI/UIPanel.prefab");
        foreach (var item in array)
        {
            if (item.GetComponent<BasePanel>() != null)
                panelInfos.Add(item.GetComponent<BasePanel>().name, item.GetComponent<BasePanel>());
        }
#endif
        loadingUI = GameManager.UICanvas.GetComponentInChildren<UILoading>(true);
    }

    private static bool isPushing = false;
    public void PushPanel(UIPanelType panelType, params object[] parameters)//, params object[] parameters可以是任意个数的objects
    {
        if (panelType == UIPanelType.award)
        {
            if (isPushing)
                return;

            isPushing = true;
            TimerManager.Register(0.2f, (p) => { isPushing = false; });
        }

        BasePanel panelBase = GameManager.M_Prefab.NewPanel(panelType, GameManager.UICanvas.transform).GetComponent<BasePanel>();
        panelBase.gameObject.SetActive(false);
        UIManager.Instance.PushPanel(panelType, ref panelBase);
        panelBase.transform.localPosition = Vector3.zero;
        if (panelType == UIPanelType.main)
        {
            mainPanel = (Panel_Main)panelBase;
        }
        panelBase.SetData(parameters);

    }



    private Panel_Main mainPanel = null;

    public Panel_Main GetMainPanel()
    {
        return mainPanel;
    }

    public void PopPanel()
    {

        UIManager.Instance.PopPanel();
    }

    public BasePanel GetPanel(UIPanelType panelType)
    {
        return UIManager.Instance.GetPanel(panelType);
    }

    // 关闭栈顶面板, 带参数回到下面的面板
    public void PopPanelAndResumePre(params object[] parameters)
    {
        UIManager.Instance.PopPanel();
        BasePanel pre = UIManager.Instance.TopPanel();
        if (pre != null)
            pre.SetResume(parameters);
    }

    //管理信息显示

    #region mainPanel
    private UILoading loadingUI = null;
    public UILoading LoadingUI
    {
        get
        {
            return loadingUI;
        }
    }

    #endregion

    //(1/4) 添加订单后的动画：添加订单动画： spine：
    //i 洗菜动作；ii 送菜出楼（切菜动作）；iii 出现送菜小道具
    //(2/4)动画结束后，送菜小道具开始走动画   有esaing曲线
    #region hideInhierarchy

    #endregion

}
