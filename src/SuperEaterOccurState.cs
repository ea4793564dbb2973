/// <summary>
/// 超级食客来访状态
/// </summary>
public enum SuperEaterOccurState
{
    waitingOccur,   //等待出现
    waitingRecieve, //等待接待
    serving,        //接待中
}
