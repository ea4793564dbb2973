/*
 * Shows an order's food icon on a world-space tip and binds the tip's button.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class WorldUI_Canvas_OrderTip : MonoBehaviour
{
    [SerializeField] private Image image;
    [SerializeField] private Button button;
    public void Awake()
    {

    }

    public void SetOrderIcon(DataRt_SnackOrder theOrder)
    {
        image.sprite = GameManager.M_SpriteAtlas.GetSprite("food", theOrder.GetShowSprite());
    }
    public void SetButtonClick(UnityAction callback)
    {
        // Clearing first leaves only the latest callback when the tip is reused.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(callback);
    }
}
