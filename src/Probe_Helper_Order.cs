/*
 * Drives the sprites of one order marker. OnSetOrderState and SetMotionNode both switch the dish,
 * order, dishRaiment and frame children on or off, so the last call decides what shows, and
 * neither one resets a child it leaves out. SetSprite, FlipDish, SetSortingOrder and SetPos adjust
 * how the dish is drawn and where it sits, and a click on the object runs whatever action
 * SetOnClick last stored.
 */
using UnityEngine;
using UnityEngine.Events;

public class Probe_Helper_Order : MonoBehaviour
{
    [SerializeField] GameObject node_Visible;
    [SerializeField] GameObject node_Model;
    [SerializeField] GameObject node_Effect;
    [SerializeField] SpriteRenderer dish;
    [SerializeField] SpriteRenderer dishRaiment;
    [SerializeField] SpriteRenderer order;
    [SerializeField] SpriteRenderer frame;
    /// <summary>
    /// Run by OnMouseUpAsButton and set at runtime through SetOnClick; while it is null, clicks do
    /// nothing.
    /// </summary>
    [SerializeField] UnityAction OnClick;

    public void SetVisible(bool isVisible)
    {
        node_Visible.SetActive(isVisible);
    }
    /// <summary>
    /// 根据订单状态设置精灵图
    /// </summary>
    /// <param name="state"></param>
    public void OnSetOrderState(global::DataRt_SnackOrder.OrderState state)
    {
        // Each state sets only some children: waitingCook leaves dishRaiment as it was, done
        // leaves order as it was, and no case touches frame. Unlisted values change nothing.
        switch (state)
        {
            case global::DataRt_SnackOrder.OrderState.waitingTake:
                dish.gameObject.SetActive(false);
                order.gameObject.SetActive(false);
                dishRaiment.gameObject.SetActive(false);
                break;
            case global::DataRt_SnackOrder.OrderState.waitingCook:
                dish.gameObject.SetActive(false);
                order.gameObject.SetActive(true);
                break;
            case global::DataRt_SnackOrder.OrderState.cooking:
            case global::DataRt_SnackOrder.OrderState.waitingServe:
            case global::DataRt_SnackOrder.OrderState.beingServed:
            case global::DataRt_SnackOrder.OrderState.served:
                dish.gameObject.SetActive(true);
                order.gameObject.SetActive(false);
                break;
            case global::DataRt_SnackOrder.OrderState.done:
                dish.gameObject.SetActive(false);
                dishRaiment.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 设置菜在最前面
    /// </summary>
    /// <param name="sortingOrder"></param>
    public void SetSortingOrder(int sortingOrder)
    {
        // Passing true includes inactive children, so hidden model sprites already have the right
        // order when they are shown again.
        var sp = this.node_Model.GetComponentsInChildren<SpriteRenderer>(true);
        foreach (var item in sp)
        {
            item.sortingOrder = sortingOrder;
        }
        // Food is drawn one above the model sprites, so 10 gives the model 10 and Food 11. If
        // frame has no child named Food, Find returns null and this line throws.
        this.frame.transform.Find("Food").GetComponent<SpriteRenderer>().sortingOrder = sortingOrder+1;
    }
    /// <summary>
    /// 设置菜品的坐标
    /// </summary>
    /// <param name="newPos"></param>
    public void SetPos(Vector3 newPos)
    {
        transform.position = newPos;
    }

    public void SetSprite(Sprite dishSprite)
    {
        this.dish.sprite = dishSprite;
    }

    public void SetMotionNode(MotionType motionType,Sprite dishSprite)
    {
        // BeginCook and ReceiveOrder give the same result: only frame stays visible, with
        // dishSprite in its Food child. CookOver reverses this and shows the dish through
        // SetSprite.
        switch (motionType)
        {
            case MotionType.BeginCook:
                dish.gameObject.SetActive(false);
                order.gameObject.SetActive(false);
                dishRaiment.gameObject.SetActive(false);
                frame.gameObject.SetActive(true);
                frame.transform.Find("Food").GetComponent<SpriteRenderer>().sprite = dishSprite;
                break;
            case MotionType.CookOver:
                dish.gameObject.SetActive(true);
                order.gameObject.SetActive(false);
                dishRaiment.gameObject.SetActive(false);
                frame.gameObject.SetActive(false);
                SetSprite(dishSprite);
                break;
            case MotionType.ReceiveOrder:
                dish.gameObject.SetActive(false);
                order.gameObject.SetActive(false);
                dishRaiment.gameObject.SetActive(false);
                frame.gameObject.SetActive(true);
                frame.transform.Find("Food").GetComponent<SpriteRenderer>().sprite = dishSprite;
                break;
            default:
                break;
        }
    }

    public void ShowEffect(bool isVisible= true)
    {
        node_Effect.SetActive(isVisible);
    }

    /// <summary>
    /// Unity calls this when the mouse is released over the same collider it was pressed on, so the
    /// object needs a collider.
    /// </summary>
    public void OnMouseUpAsButton() {
        if (OnClick != null) {
            OnClick();
        }
    }

    public void SetOnClick(UnityAction clickCall) {
        // This replaces any earlier handler instead of adding to it.
        this.OnClick = clickCall;
    }

    public void FlipDish(bool doFlip) {
        dish.flipX = doFlip;
    }
}

public enum MotionType
{
    BeginCook,
    CookOver,
    ReceiveOrder
}
