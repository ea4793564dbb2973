using protobuf;
using UnityEngine;

public class NetReConnect
{
    //接收服务器关闭协议
    private static bool _receiceServerMsg_ServerStop = false;

    //[冷却]
    private static float _cdMax = 7;
    private static float _cd = 0;

    //服务器关闭消息 - 已接收
    public static void Notify_ReceiveMsg_ServerStop()
    {
        _receiceServerMsg_ServerStop = true;
    }

    //服务器关闭消息 - 已接收 - 清空
    private static void Clear_ReceiveMsg_ServerStop()
    {
        _receiceServerMsg_ServerStop = false;
    }

    public static bool Do_ReConnect()
    {
        var flagResult = NetHelper.Conn.Flag_SocketMissServer_ReConnect && !_receiceServerMsg_ServerStop;
        if (flagResult)
            flagResult = ReConnect();

        return flagResult;
    }

    //断网重连
    private static bool ReConnect()
    {
        //CD检测
        var cur = Time.unscaledTime;
        if (cur < _cd)
        {
            Debug.Log("重连冷却中..._cd=" + _cd + "  cur=" + cur);

            return false;
        }

        NetHelper.Conn.ReConnect();

        //发送一个包进行服务器的ClientStep操作
        Send_Msg();

        //开始进行CD
        _cd = cur + _cdMax;

        //关闭开关
        NetHelper.Conn.Flag_SocketMissServer_ReConnect = false;
#if !SWITCH_CLOSE_LOG_NET
        Debug.Log("重连真实动作");
#endif
        return true;
    }

    public static void Clear()
    {
        Clear_ReceiveMsg_ServerStop();
        NetHelper.Conn.Flag_SocketMissServer_ReConnect = false;
    }

    private static void Send_Msg()
    {
        var msg = new protobuf.NetMsg();
        msg.CNetReConnect = new C_NetReConnect();
        msg.CNetReConnect.PlayerId = 0;
        NetHelper.Send(msg);
        Debug.Log("[断网重连] id=" + msg.CNetReConnect.PlayerId);
    }
}
