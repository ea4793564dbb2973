/*
 * Runs the tutorial overlay: a butterfly marker travels through guide positions taken from the
 * main panel, and a localized tip appears at each stop. OnEnter resets the step index, and the
 * final Next or a Skip marks the guide as played and closes the panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Panel_Guide : BasePanel
{
    private int index = 0;

    protected void Start()
    {
        // Types a row of dots over two seconds on an endless loop, then hides it until the
        // butterfly starts moving.
        GetNode("waite_text").GetComponent<Text>().DOText("......", 2f).SetLoops(-1);
        GetNode("waite_text").SetActive(false);
    }

    protected override void OnEnter(params object[] objs)
    {
        index = 0;
        Panel_Main panel_Main = (Panel_Main)GameManager.M_UI.GetPanel(UIPanelType.main);
        pos = panel_Main.GetGuidePos(index);
        GetNode("btn_skip").SetListener_Button(OnSkipAll);
        GetNode("btn_next").SetListener_Button(OnNext);
        InitUI();
    }

    protected override void OnExit()
    {
    }

    private void InitUI()
    {
        Panel_Main panel_Main = (Panel_Main)GameManager.M_UI.GetPanel(UIPanelType.main);
        GetNode("butterfly").transform.localPosition = panel_Main.GetGuidePos(index);
    }

    private void OnSkipAll() {
        GameManager.M_Main.GeneralContral.OnGuidePlayed();
        GameManager.M_UI.PopPanel();
    }

    private void OnNext()
    {

        Panel_Main panel_Main = (Panel_Main)GameManager.M_UI.GetPanel(UIPanelType.main);

        GetNode("tip").SetActive(false);
        GetNode("waite_text").SetActive(true);
        // With 4 guide positions, indices 0 to 3 are visited, and pressing Next at index 3 ends
        // the guide.
        if (index < panel_Main.GuidePosCount - 1)
        {
            // Next stays disabled until OnButterflyArrive, so a second click cannot advance the
            // index while the butterfly is moving.
            GetNode("btn_next").SetInteractable_Button(false);
            index++;
            Vector3 pos= panel_Main.GetGuidePos(index);
            // For a stop with positive Y, the tip panel goes to its anchor. Otherwise it is lifted
            // by this panel's height minus its own height.
            if (pos.y > 0)
            {
                (GetNode("tipPanel").transform as RectTransform).anchoredPosition = Vector2.zero;
            }
            else
            {
                float height = (transform as RectTransform).rect.height - GetNode("tipPanel").GetComponent<RectTransform>().rect.height;
                (GetNode("tipPanel").transform as RectTransform).anchoredPosition = new Vector3(0, height);
            }
            float moveTime = 1f;
            Tweener tweener = GetNode("butterfly").transform.DOLocalMove(pos, moveTime);
            tweener.onComplete = OnButterflyArrive;
        }
        else
        {
            GameManager.M_Main.GeneralContral.OnGuidePlayed();
            GameManager.M_UI.PopPanel();
        }
    }

    private void OnButterflyArrive()
    {
        GetNode("tip").SetActive(true);
        GetNode("waite_text").SetActive(false);
        // Tip keys are one-based, so arriving at index 1 reads Str_newhand_2_des.
        string tip = StringLib.GetString("Str_newhand_" + (index + 1)+"_des");
        GetNode("tip").SetText(tip);
        GetNode("btn_next").SetInteractable_Button(true);
    }

    private Vector3 pos = Vector3.zero;
}
