using Google.Protobuf;
using UnityEngine;

public class NetHelper
{
    private static bool _pauseMsgDistribute;

    public static NetConn Conn { get; } = new NetConn();

    public static void ResumeMsgDistribute()
    {
        _pauseMsgDistribute = false;
    }

    public static void Send(IMessage msg)
    {
        var netMsg = (protobuf.NetMsg)msg;
        if (netMsg.DataCase != protobuf.NetMsg.DataOneofCase.CPing)
        {
            Debug.Log("【发送消息】" + msg);
        }

        Conn.Pool.AddToSend(NetPkg.CreateSend(msg));
        Conn.ActionSend();
    }

    public static void Update()
    {
        // 连接处理
        Conn.Update();

        // 消息处理
        if (!_pauseMsgDistribute)
        {
            var msgQueue = Conn.Pool.mReceiveQueue;
            lock (msgQueue)
            {
                while (msgQueue.Count > 0)
                {
                    var pkg = msgQueue.Dequeue();
                    var pause = false;
                    Distribute(pkg, ref pause);

                    if (pause)
                    {
                        _pauseMsgDistribute = true;
                        break;
                    }
                }
            }
        }

        // Socket消息处理
        var innerQueue = Conn.Pool.mInnerQueue;
        lock (innerQueue)
        {
            while (innerQueue.Count > 0)
            {
                var pkg = innerQueue.Dequeue();
                var pause = false;
                Distribute(pkg, ref pause);
            }
        }
    }

    // 消息分发
    private static void Distribute(NetPkg pkg, ref bool pause)
    {
        switch (pkg.GetMsgType())
        {
            case NetMsgType.inner_socket:
                CallBackInner(pkg.GetSocketState(), ref pause);
                break;
            case NetMsgType.server_client:
                DistributeServer(pkg.GetMessage(), ref pause);
                break;
        }
    }

    // 设置要处理的消息回调函数
    private static void DistributeServer(IMessage iMessage, ref bool pause)
    {
        if (iMessage == null) return;

        var netMsg = (protobuf.NetMsg)iMessage;
        if (netMsg.DataCase != protobuf.NetMsg.DataOneofCase.SPing)
        {
#if !SWITCH_CLOSE_LOG_NET
            Debug.Log("【接收消息】" + netMsg);
#endif
        }

        if (netMsg.DataCase == protobuf.NetMsg.DataOneofCase.SPing)
            NetSendPing.Receive_ClientPing(netMsg.SPing.ClientFlag);

        switch (netMsg.DataCase)
        {
            case protobuf.NetMsg.DataOneofCase.None:
                break;
            // Server Msg
            case protobuf.NetMsg.DataOneofCase.SPing:
                EventHelper.Dispatch(GameEventType.ServerPing, netMsg.SPing);
                break;
            case protobuf.NetMsg.DataOneofCase.SPlayerInit:
                EventHelper.Dispatch(GameEventType.PlayerInit, netMsg.SPlayerInit);
                pause = true;
                break;
            case protobuf.NetMsg.DataOneofCase.SMailList:
                EventHelper.Dispatch(GameEventType.SMailList, netMsg.SMailList);
                break;
            case protobuf.NetMsg.DataOneofCase.SMail:
                EventHelper.Dispatch(GameEventType.SMail, netMsg.SMail);
                break;
            case protobuf.NetMsg.DataOneofCase.SMailDel:
                EventHelper.Dispatch(GameEventType.SMailDel, netMsg.SMailDel);
                break;
        }
    }

    // Socket回调，用于处理连接和断开
    private static void CallBackInner(NetSocketState socketState, ref bool pause)
    {
        switch (socketState)
        {
            case NetSocketState.link_test:
                Debug.Log("[SOCKET][MsgDeal] link test.");
                break;
            case NetSocketState.link_again:
                Debug.Log("[SOCKET][MsgDeal] link again.");
                break;
            case NetSocketState.connect_success:
                Debug.Log("[SOCKET][MsgDeal] link success.");
                break;
            case NetSocketState.link_fail_common:
                Debug.Log("[SOCKET][MsgDeal] link error : common.");
                break;
            case NetSocketState.link_fail_hostIsNull:
                Debug.Log("[SOCKET][MsgDeal] link error : host is null.");
                break;
            case NetSocketState.link_fail_localerror:
                Debug.Log("[SOCKET][MsgDeal] link error : local network is null.");
                break;
            case NetSocketState.link_fail_portIsValid:
                Debug.Log("[SOCKET][MsgDeal] link error : port is valid.");
                break;
            case NetSocketState.link_fail_serverError:
                Debug.Log("[SOCKET][MsgDeal] link error : server refused.");
                break;
            case NetSocketState.link_fail_socketClosed:
                Debug.Log("[SOCKET][MsgDeal] link error : socket closed.");
                break;
            case NetSocketState.link_fail_timeout:
                Debug.Log("[SOCKET][MsgDeal] link error : timeout.");
                break;
            case NetSocketState.connect_error_common:
                Debug.Log("[SOCKET][MsgDeal] connect error : common.");
                break;
            case NetSocketState.connect_error_serverClosed:
                Debug.Log("[SOCKET][MsgDeal] connect error : server closed.");
                break;
            case NetSocketState.connect_error_timeout:
                Debug.Log("[SOCKET][MsgDeal] connect error : timeout.");
                break;
        }
    }
}
