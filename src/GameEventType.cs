/* 全局事件类型 (EventHelper) */
public enum GameEventType
{
	#region 数据
	/// <summary>
	/// Members take implicit values counting from 0 in declaration order, so inserting or removing
	/// one renumbers every member after it.
	/// </summary>
	PlayerInit,
	RefreshData,
	ResetData,
	Income,
	Expenses,
	ExpUp,
	ExpConsume,
	RoleLevelUp,
	#endregion

	#region 酒吧
	CustomerDone,
	TalkBoxClick,
	WaiterTakeOrderDone,
	WaiterCleanDone,
	DishTakenByWaiter,
	DishCookBegin,
	DishCookDone,
	DishServed,
	DishRemainClick,
	DropItemClick,
	DishLevelUp,
	WaiterLevelUp,
	ChefLevelUp,
	MarketingLevelUp,
	TableUnlock,
	#endregion

	#region 加速
	HotSpeedUpBegin,
	HotSpeedUpDone,
	HotSpeedUpIcomeToken,
	SpeedUpBegin,
	PressSpeedUpTimeUp,
	#endregion

	#region 大胃王
	SuperEaterCome,
	SuperEaterLeave,
	RecieveSuperEater,
	RefuseSuperEater,
	#endregion

	#region 地图
	NextMap,
	CameraTransformToOtherBar,
	#endregion

	#region 钓鱼
	NewFishAward,
	#endregion

	#region 网络
	/// <summary>
	/// The network members come last, so adding game events anywhere above them shifts their values
	/// too.
	/// </summary>
	ConnectResult,
	ServerPing,
	SMailList,
	SMail,
	SMailDel,
	#endregion
}
