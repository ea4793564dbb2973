/* 奖励面板类型 */
public enum AwardType_UI
{
	offline,    //离线收益
	hotSpeedUp, //火热加速收益
	superEater, //大胃王收益
}
