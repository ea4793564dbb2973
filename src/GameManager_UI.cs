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


    public Dictionary<UIPanelType, UIPanelBase> panelInfos { get; private set; }
    public void Init()
    {
        panelInfos = new Dictionary<UIPanelType, UIPanelBase>();

#if UNITY_EDITOR
        var array = (GameObject[])UnityEditor.AssetDatabase.LoadAllAssetsAtPath("Assets/Prefabs/UI/UIPanel.prefab");
        foreach (var item in array)
        {
            if (item.GetComponent<UIPanelBase>() != null)
                panelInfos.Add(item.GetComponent<UIPanelBase>().name, item.GetComponent<UIPanelBase>());
        }
#endif
    }

    private static bool isPushing = false;
    public void PushPanel(UIPanelType panelType, object[] parameters)//, params object[] parameters可以是任意个数的objects
    {
        if (panelType == UIPanelType.award)
        {
            if (isPushing)
                return;

            isPushing = true;
            TimerManager.Register(0.2f, (p) => { isPushing = false; });
        }

        UIPanelBase panelBase = GameObject.Instantiate<UIPanelBase>(panelInfos[panelType], GameManager.UICanvas.transform);
        panelBase.gameObject.SetActive(false);
        UIManager.Instance.PushPanel(panelType, ref panelBase);
        panelBase.transform.localPosition = Vector3.zero;
        if (panelType == UIPanelType.UI)
        {
            uiPanel = (PanelMain)panelBase;
            panelBase.SetData(parameters);
            (panelBase as PanelMain).InitMainUI();
        }
        else if (panelType == UIPanelType.CancelOrder)
        {
            panelBase.SetData(parameters);
        }
        else if (panelType == UIPanelType.DispatchWater)
        {
            panelBase.SetData(parameters);
        }
        else if (panelType == UIPanelType.UpgradeRole)
        {
            panelBase.SetData(parameters);
        }
        else if (panelType == UIPanelType.RoleInfo)
        {
            panelBase.SetData(parameters);
        }
        else if (panelType == UIPanelType.MapSetting)
        {
            panelBase.SetData(parameters);
        }
        else if ((panelType == UIPanelType.UnlockMap))
        {
            panelBase.SetData(parameters);
        }
        else if (panelType == UIPanelType.guide)
        {
            panelBase.SetData(parameters);
        }
        else if (panelType == UIPanelType.BottleMessage)
        {
            panelBase.SetData(parameters);
        }
        else if (panelType == UIPanelType.BottleMessageUnlock)
        {
            panelBase.SetData(parameters);
        }
        else if (panelType == UIPanelType.KeyComingBack)
        {
            panelBase.SetData(parameters);
        }
        else if (panelType == UIPanelType.SpeedUpTime)
        {
            panelBase.SetData(parameters);
        }
        else if (panelType == UIPanelType.gotoAnotherMap)
        {
            panelBase.SetData(parameters);
        }
        else if (panelType == UIPanelType.award)
        {
            panelBase.SetData(parameters);
        }
        else
        {
            //第一个push的必须是panel_main
            panelBase.SetData();
        }

    }



    private PanelMain uiPanel = null;

    public PanelMain GetMainPanel()
    {
        return uiPanel;
    }

    public void PopPanel()
    {

        UIManager.Instance.PopPanel();
    }

    //管理信息显示

    #region mainPanel
    public LoadingPanel LoadingUI
    {
        get
        {
            return PanelMainLoading;
        }
    }

    public BackPipeCtrl BackPipeCtrl
    {
        get
        {
            if (uiPanel.BackPipeCtrl == null)
            {
                uiPanel.BackPipeCtrl = Util_Normal.FindAComponentFromChild<BackPipeCtrl>(uiPanel.transform, "BackPipeCtrl");
            }

            return uiPanel.BackPipeCtrl;
        }
    }



    public MapProgress MapProgress
    {
        get
        {
            if (uiPanel.MapProgress == null)
            {
                uiPanel.MapProgress = Util_Normal.FindAComponentFromChild<MapProgress>(uiPanel.transform, "PanelMain/Canvas/icon_AdvancedNode");
            }
            return uiPanel.MapProgress;
        }
    }

    public UpgradeRow TitleUpgradeRow
    {
        get
        {
            if (uiPanel.TitleUpgradeRow == null)
            {
                uiPanel.TitleUpgradeRow = Util_Normal.FindAComponentFromChild<UpgradeRow>(uiPanel.transform, "TitleUpgradeRow");
            }
            return uiPanel.TitleUpgradeRow;
        }
    }


    public void RefreshCoinAmount(long amount)
    {
        if (uiPanel.TextCoin == null)
        {
            uiPanel.TextCoin = Util_Normal.FindAComponentFromChild<Text>(uiPanel.transform, "PanelMain/Canvas/MoneyNode/Text");
        }
        uiPanel.TextCoin.text = Util_Normal.BigNumberToString(amount, 2);
    }

    public void RefreshCrystalAmount(long amount)
    {
        if (uiPanel.TextCrystal == null)
        {
            uiPanel.TextCrystal = Util_Normal.FindAComponentFromChild<Text>(uiPanel.transform, "PanelMain/Canvas/CrystalNode/Text");
        }
        uiPanel.TextCrystal.text = Util_Normal.BigNumberToString(amount, 2);
    }




    /// <summary>
    /// 修改左上角显示的等级
    /// </summary>
    /// <param name="level"></param>
    public void ChangePlayerLevelUI(int level)
    {
        uiPanel.SetPlayerLevel(level);
    }


    /// <summary>
    /// 修改经验条的进度
    /// </summary>
    /// <param name="progress"></param>
    public void ChangeExpBarUI(long currentExp, long maxExp)
    {
        if (uiPanel == null)
            return;

        uiPanel.SetExpBarProgress(currentExp, maxExp);
    }
    #endregion

    //(1/4) 添加订单后的动画：添加订单动画： spine：
    //i 洗菜动作；ii 送菜出楼（切菜动作）；iii 出现送菜小道具
    //(2/4)动画结束后，送菜小道具开始走动画   有esaing曲线
    #region hideInhierarchy

    #endregion

    //(3/4) 小道具下落至后厨；
    public Transform FindReceiveOrderStartPlace()
    {
        if (uiPanel == null)
            return null;

        if (uiPanel.AddBarItemStartPlace == null)
        {
            uiPanel.AddBarItemStartPlace = Util_Normal.FindATransformFromChild(uiPanel.transform, "PanelMain/Canvas/FlowerNode");
        }
        return uiPanel.AddBarItemStartPlace;
    }

    //(4/4) 
    //①若无空位：l显示“厨师忙碌中”（比较复杂交互未定）
    //②若未开卡，显示“下一个空位解锁需要开卡”，未开卡，则开卡；l开卡动画（等待待定）
    //ii开卡后，重新从步骤（1）检查空位，若①无空位，继续提示（重复i，为防止以接单后，长时间内未有餐具被清空，卡死）
    //i 若有空位：杀手那个跳过开卡提示么？ 
    // l洗菜动作；l机器人把直接送菜送到空位；
    public Transform FindReceiveOrderEndPlace()
    {
        if (uiPanel == null)
            return null;

        if (uiPanel.AddBarItemEndPlace == null)
        {
            uiPanel.AddBarItemEndPlace = Util_Normal.FindATransformFromChild(uiPanel.transform, "PanelMain/Canvas/FlowerNode/0");
        }
        return uiPanel.AddBarItemEndPlace;
    }

    public Vector2 GetExitPointPosition()
    {
        if (uiPanel.ExitPoint == null)
        {
            uiPanel.ExitPoint = Util_Normal.FindATransformFromChild(uiPanel.transform, "PanelMain/Canvas/FlowerNode/16");
        }
        return uiPanel.ExitPoint.position;
    }

    public Vector2 GetExitPointOrigin()
    {
        var kitchen = GameManager.M_Main.MainMap.mapKitchen;

        var tablePointPosition = kitchen.GetRandomTablePoisition();
        return tablePointPosition;
    }

    public Vector3 GetRoleBeginPosition()
    {
        if (uiPanel.RoleBeginPosition == null)
        {
            uiPanel.RoleBeginPosition = Util_Normal.FindATransformFromChild(uiPanel.transform, "PanelMain/Canvas/Role_1/FlowerStart");
        }
        return uiPanel.RoleBeginPosition.position;
    }

    public Vector3 GetCurrentCoinPosition()
    {
        if (uiPanel.TextCoin == null)
        {
            uiPanel.TextCoin = Util_Normal.FindAComponentFromChild<Text>(uiPanel.transform, "PanelMain/Canvas/MoneyNode/Text");
        }
        return uiPanel.TextCoin.transform.position;
    }



    public Vector3 GetWaiterGroupBeginPosition()
    {
        if (uiPanel.WaiterGourpBeginPosition == null)
        {
            uiPanel.WaiterGourpBeginPosition = Util_Normal.FindATransformFromChild(uiPanel.transform, "PanelMain/Canvas/FlowerNode/0");
        }
        return uiPanel.WaiterGourpBeginPosition.position;
    }




    public void DoJellyAnimation(Transform table)
    {
        if (uiPanel == null)
            return;

        uiPanel.DoJellyAnimation(table);
    }






}
