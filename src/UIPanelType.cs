/* UI面板类型 (预制件路径 Prefabs/UI/Panels/{0}/panel_{0}) */
public enum UIPanelType
{
	/// <summary>
	/// none is member 0 and so the default value of a UIPanelType.
	/// </summary>
	none,
	main,
	guide,
	msg,
	mapThrough,
	roleUpgrade,
	openChest,
	recieveSuperEater,
	specialty,
	specialtyDetail,
	specialtyLevelUp,
	shop,
	roleInfo,
	map,
	mainFish,
	itemShow,
	revive,
	acquire,
	award,
	more,
}
