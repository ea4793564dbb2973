using UnityEngine;

/// <summary>
/// UI面板基类 (由GameManager_UI压栈, UIManager管理)
/// </summary>
public abstract class BasePanel : Node
{
    #region 生命周期
    /// <summary>
    /// 压栈时调用: 注册消息, 进入, 显示
    /// </summary>
    public void SetData(params object[] objs)
    {
        RegisterMsg();
        OnEnter(objs);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 上层面板关闭后, 带参数回到本面板
    /// </summary>
    public void SetResume(params object[] objs)
    {
        OnResume(objs);
    }

    /// <summary>
    /// 出栈时调用: 注销消息, 退出
    /// </summary>
    public void SetExit()
    {
        UnRegisterMsg();
        OnExit();
    }
    #endregion

    protected abstract void OnEnter(params object[] objs);

    protected abstract void OnExit();

    protected virtual void OnResume(params object[] objs)
    {
    }

    protected virtual void RegisterMsg()
    {
    }

    protected virtual void UnRegisterMsg()
    {
    }
}
