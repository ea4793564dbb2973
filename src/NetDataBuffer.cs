/*
 * Accumulates received socket bytes and splits them into length-prefixed packets. A reader fills
 * rawBuffer, copyToBuffer appends the filled part to the pending list, and readNetPkg parses each
 * complete frame and queues it for receiving.
 */
using System;
using System.Collections.Generic;

public class NetDataBuffer
{
    public readonly byte[] rawBuffer = new byte[1024 * 4];
    private readonly List<byte> buffer = new List<byte>(1024 * 8);

    public void copyToBuffer(int dataLen)
    {
        var tmpBuf = new byte[dataLen];
        // Only the first dataLen bytes of rawBuffer are appended, so rawBuffer can be refilled
        // once this returns.
        Buffer.BlockCopy(rawBuffer, 0, tmpBuf, 0, dataLen);
        buffer.AddRange(tmpBuf);
    }

    public int readNetPkg()
    {
        var count = 0;
        while (buffer.Count > NetPkg.HEAD_DATA_LEN)
        {
            // 计算包数据长度
            int PkgDataLen = (buffer[0] << 24) + (buffer[1] << 16) + (buffer[2] << 8) + buffer[3];
            // The header is a 4-byte big-endian body length. For example, 00 00 01 02 gives 258,
            // so 262 bytes must be buffered before the frame is taken.
            var PkgTotalLen = PkgDataLen + NetPkg.HEAD_DATA_LEN;
            // 等待数据
            if (buffer.Count < PkgTotalLen) break;
            var data = buffer.GetRange(NetPkg.HEAD_DATA_LEN, PkgDataLen).ToArray();
            // 解压包数据
            NetHelper.Conn.GetPool().AddToReceive(NetPkg.CreateReceive(data));
            buffer.RemoveRange(0, PkgTotalLen);
            count++;
        }

        return count;
    }

    public void Clear()
    {
        buffer.Clear();
    }
}
