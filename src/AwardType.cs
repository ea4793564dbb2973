/* 奖励类型 */
public enum AwardType
{
	current,    //货币
	specialty,  //特色菜
}
