using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Shows an item sprite and runs a stored callback when the object is clicked.
/// </summary>
public class Probe_Helper_Drop : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer itemSprite;

    /// <summary>
    /// 设置图片
    /// </summary>
    public void SetSprite(Sprite sprite)
    {
        this.itemSprite.sprite = sprite;
    }

    // 设置点击回调函数
    UnityAction callBack;
    /// <summary>
    /// A new listener replaces the previous one.
    /// </summary>
    public void SetClickListener(UnityAction callBack)
    {
        this.callBack = callBack;
    }
    // 点击回调函数
    public void OnMouseDown()
    {
        if(callBack!=null)
            callBack();
    }
}
