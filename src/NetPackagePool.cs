/*
 * Holds three NetPkg queues shared across threads: received server messages, outgoing messages and
 * internally raised socket-state packets. Each Add method locks the queue itself, the same object
 * NetHelper.Update locks while draining.
 */
using System.Collections.Generic;

//存放协议的数据池
public class NetPackagePool
{
    //收到的消息 -- 默认小于等于
    public readonly Queue<NetPkg> mReceiveQueue = new Queue<NetPkg>();

    //发送的消息
    public readonly Queue<NetPkg> mSendQueue = new Queue<NetPkg>();

    //最新的设计，全部使用protobuff
    //消息队列 -- 由内部触发的SOCKET消息
    public readonly Queue<NetPkg> mInnerQueue = new Queue<NetPkg>();

    public void AddToReceive(NetPkg pkg)
    {
        lock (mReceiveQueue)
        {
            mReceiveQueue.Enqueue(pkg);
        }
    }

    public void AddToSend(NetPkg pkg)
    {
        lock (mSendQueue)
        {
            mSendQueue.Enqueue(pkg);
        }
    }

    public void AddToInner(NetPkg pkg)
    {
        lock (mInnerQueue)
        {
            mInnerQueue.Enqueue(pkg);
        }
    }

    public void Clear()
    {
        // Each queue is locked and cleared separately, not as one atomic step.
        lock (mReceiveQueue) mReceiveQueue.Clear();
        lock (mSendQueue) mSendQueue.Clear();
        lock (mInnerQueue) mInnerQueue.Clear();
    }
}
