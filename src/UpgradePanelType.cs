/* 升级面板类型 */
public enum UpgradePanelType
{
	/// <summary>
	/// waiter is member 0, so it is the default of an UpgradePanelType.
	/// </summary>
	waiter,
	chef,
	marketing,
}
