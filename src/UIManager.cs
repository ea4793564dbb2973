/*
 * Keeps opened panels with their types on a stack held by a lazily created singleton. PushPanel
 * only records a panel that already exists, and PopPanel is the only method that removes one.
 * TopPanel and GetPanel read the stack without changing it, and TopPanel gives null on an empty
 * stack.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI面板栈
/// </summary>
public class UIManager
{
    private static UIManager instance = null;
    public static UIManager Instance
    {
        get
        {
            if (instance == null)
                instance = new UIManager();
            return instance;
        }
    }

    class PanelEntry
    {
        public UIPanelType type;
        public BasePanel panel;
    }

    // 栈顶在末尾
    private List<PanelEntry> panelStack = new List<PanelEntry>();

    /// <summary>
    /// The ref argument is only read, and nothing stops the same type from being pushed twice.
    /// </summary>
    public void PushPanel(UIPanelType type, ref BasePanel panel)
    {
        panelStack.Add(new PanelEntry { type = type, panel = panel });
    }

    /// <summary>
    /// 栈顶面板注销消息, 退出并销毁
    /// </summary>
    public void PopPanel()
    {
        if (panelStack.Count == 0)
            return;

        PanelEntry top = panelStack[panelStack.Count - 1];
        // The entry is taken off first, so TopPanel no longer returns this panel during its exit.
        panelStack.RemoveAt(panelStack.Count - 1);
        top.panel.SetExit();
        Object.Destroy(top.panel.gameObject);
    }

    public BasePanel TopPanel()
    {
        return panelStack.Count > 0 ? panelStack[panelStack.Count - 1].panel : null;
    }

    /// <summary>
    /// 栈中离栈顶最近的该类型面板, 没有则为null
    /// </summary>
    public BasePanel GetPanel(UIPanelType type)
    {
        for (int i = panelStack.Count - 1; i >= 0; i--)
        {
            if (panelStack[i].type == type)
                return panelStack[i].panel;
        }
        return null;
    }
}
