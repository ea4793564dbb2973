/// <summary>
/// Plain counters of packets and bytes sent and received, plus a latest send time.
/// </summary>
public class NetTotalInfo
{
    //接收包的总数
    public int mReceivePackageNum = 0;

    //接收的总字节数
    public int mReceiveByteSize = 0;

    //发送包的总数
    public int mSendPackageNum = 0;

    //发送的总字节数
    public int mSendByteSize = 0;

    public static float mReceiveMsg_WaitingTime = 0.0f;

    //最新发送的时间点
    public long mSend_NewTime = 0;
}
