/*
 * Adds extension methods on GameObject that fetch one UI component with GetComponent and set a
 * single property or callback on it. Each method assumes the component is present on that
 * GameObject, and the call fails when it is missing.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// UI节点(GameObject)上组件的便捷设置
/// </summary>
public static class NodeExtension
{
    #region Text
    public static void SetText(this GameObject go, string text)
    {
        go.GetComponent<Text>().text = text;
    }

    /// <summary>
    /// Writes the number to a UI Text component using the default ToString formatting.
    /// </summary>
    public static void SetTextMeshNum(this GameObject go, int num)
    {
        go.GetComponent<Text>().text = num.ToString();
    }

    public static void SetColor_Text(this GameObject go, Color color)
    {
        go.GetComponent<Text>().color = color;
    }

    public static void SetColor_TextOutline(this GameObject go, Color color)
    {
        go.GetComponent<Outline>().effectColor = color;
    }
    #endregion

    #region Button
    /// <summary>
    /// 替换按钮的点击回调(null则清空)
    /// </summary>
    public static void SetListener_Button(this GameObject go, UnityAction call)
    {
        Button button = go.GetComponent<Button>();
        // Clearing first makes each call replace the previous handler instead of stacking another;
        // RemoveAllListeners drops only listeners added from code, not ones wired in the
        // Inspector.
        button.onClick.RemoveAllListeners();
        if (call != null)
            button.onClick.AddListener(call);
    }

    public static void SetInteractable_Button(this GameObject go, bool interactable)
    {
        go.GetComponent<Button>().interactable = interactable;
    }
    #endregion

    #region Image
    public static void SetSprite_Image(this GameObject go, Sprite sprite)
    {
        go.GetComponent<Image>().sprite = sprite;
    }

    public static void SetProcess_Image(this GameObject go, float process)
    {
        // Unity clamps fillAmount to 0..1, and it only has a visible effect when the Image uses a
        // filled type.
        go.GetComponent<Image>().fillAmount = process;
    }

    public static void SetColor_Image(this GameObject go, Color color)
    {
        go.GetComponent<Image>().color = color;
    }
    #endregion

    #region Slider / Toggle
    public static void SetProcess_Slider(this GameObject go, float process)
    {
        go.GetComponent<Slider>().value = process;
    }

    /// <summary>
    /// 替换开关的回调
    /// </summary>
    public static void SetListener_Toggle(this GameObject go, UnityAction<bool> call)
    {
        Toggle toggle = go.GetComponent<Toggle>();
        // Same replace-not-add rule as for buttons: passing null leaves the toggle with no code
        // listeners.
        toggle.onValueChanged.RemoveAllListeners();
        if (call != null)
            toggle.onValueChanged.AddListener(call);
    }
    #endregion
}
