/* 特色菜卡片模式 */
public enum SpecialtyCardMode
{
	detail,     //详情
	levelUp,    //升星
}
