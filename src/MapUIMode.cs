/* 地图面板模式 */
public enum MapUIMode
{
	normal,     //查看
	upgrade,    //解锁新区域
}
