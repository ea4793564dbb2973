/// <summary>
/// 钓鱼状态
/// </summary>
public enum FishState
{
    prepare,        // 等待点击鱼影
    waiting,        // 浮漂落水，等鱼咬钩
    fishSwollow,    // 鱼吞钩挣扎
    fishUp,         // 鱼出水
    showing,        // 展示钓上的鱼
    reward,         // 给奖励
    revive,         // 爆炸，等待复活
}
