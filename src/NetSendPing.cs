/*
 * Measures round-trip latency. While the connection is valid, Update sends a C_Ping stamped with
 * the current millisecond time at most once every 3000 ms. When NetHelper hands back the echoed
 * stamp, Receive_ClientPing computes the delay if the stamp matches the last one sent. The last 15
 * samples feed an average.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NetSendPing
{
    private static long mPing_LastSendTime = 0;
    private static long mPing_SendCdMax = 3000;

    //连接状态处理
    private static int mPing_Value = 0;

    //平均值
    private static int PoolNum = 15;
    private static readonly Queue<int> mPingQueue = new Queue<int>(PoolNum);
    private static int mPing_Average = 0;

    //清除当前信息
    public static void Clear()
    {
        mPing_Value = 0;
        mPingQueue.Clear();
    }

    //Get - 测试当前ping的表象值 预留给UI展示时让玩家明白只是服务器给特殊处理的
    public static int GetPing()
    {
        return Mathf.Clamp(mPing_Value, 0, 999);
    }

    //Get - 测试当前ping的真实值
    public static int GetRealPing()
    {
        return mPing_Value;
    }

    //Get - 测试当前ping的表象值-平均值
    public static int GetRealPing_Ave()
    {
        return mPing_Average;
    }

    //Receive - 检测接收到的发送时间戳，与本地记录的一致就进行数值处理
    public static int Receive_ClientPing(long t_clientFlag)
    {
        // Only the reply to the latest ping counts. An echo of an older stamp changes nothing and
        // returns the previous value.
        if (mPing_LastSendTime == t_clientFlag)
        {
            mPing_Value =
                (int)(DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond - t_clientFlag);

            //ping记录入栈 ping的数量限制
            if (mPingQueue.Count >= PoolNum)
                mPingQueue.Dequeue();

            mPingQueue.Enqueue(mPing_Value);

            mPing_Average = 0;
            foreach (var ping in mPingQueue)
                mPing_Average += ping;
            // The queue is never empty here. For example, samples 40, 50 and 60 sum to 150 and
            // average 50, with integer division dropping any remainder.
            mPing_Average /= mPingQueue.Count;
        }

        return mPing_Value;
    }

    //网络帧协议
    public static void Update()
    {
        if (NetHelper.Conn.CheckState_Valid())
        {
            var nowMs = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
            if (nowMs - mPing_LastSendTime > mPing_SendCdMax)
            {
                mPing_LastSendTime = nowMs;

                var msg = new protobuf.NetMsg();
                msg.CPing = new protobuf.C_Ping();
                msg.CPing.ClientFlag = nowMs;
                NetHelper.Send(msg);
            }
        }
    }
}
