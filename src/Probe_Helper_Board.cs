/*
 * Prepares a queue board. Awake puts the board sprite on the "ForeGround" layer with an order
 * taken from its Y, then points the UI canvas at GameManager.MainCamera. The setters pass values
 * on to the text and button objects and do nothing when those are unassigned.
 */
using UnityEngine;
using UnityEngine.Events;

public class Probe_Helper_Board : MonoBehaviour
{

    [SerializeField]
    private GameObject board;
    [SerializeField]
    private Canvas uiCanvas;
    [SerializeField]
    private GameObject text;
    [SerializeField]
    private GameObject button;
    [SerializeField]
    private ParticleSystem effect;

    /// <summary>
    /// board and uiCanvas must be assigned, or Awake throws.
    /// </summary>
    protected void Awake()
    {
        SetSortingOrders();
        SetCanvas();

    }

    /// <summary>
    /// 设置排序层次
    /// </summary>
    public void SetSortingOrders()
    {
        board.GetComponent<SpriteRenderer>().sortingLayerName = "ForeGround";
        // The order is computed only here, so moving the board later does not change it.
        board.GetComponent<SpriteRenderer>().sortingOrder = Util_Normal.Y2SortingOrder(transform.position.y);
    }
    // 设置排队号码
    public void SetQueNumber(int n)
    {
        if (text != null)
            text.SetText(n.ToString());
    }
    // 设置点击回调
    public void SetCallBack(UnityAction callback)
    {
        if (button != null)
            button.SetListener_Button(callback);
    }

    public void SetCanvas()
    {
        // Canvas.worldCamera is the camera Unity uses for this canvas's events in world space.
        uiCanvas.GetComponent<Canvas>().worldCamera = GameManager.MainCamera;
    }

    public void PlayAddCustomerEffect()
    {
        effect.Play();
    }
}
