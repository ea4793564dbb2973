/*
 * Builds two send frames with NetPkg, checks their header bytes, then joins them into one byte
 * stream and feeds it to a NetDataBuffer in slices. The running count of decoded frames is checked
 * after each slice, and the connection pool's receive queue must end with both messages in order.
 */
using System;
using System.Collections.Generic;
using Google.Protobuf;
using protobuf;
using Xunit;

// NetPkg's frames (length, zip flag, NetMsg) read back by NetDataBuffer, whole or in pieces
[Collection("Game")]
public class NetPkgTests
{
    private static int PkgDataLen(byte[] data)
    {
        // Reads the first four bytes as a big-endian length, so bytes 0,0,1,2 give 258.
        return (data[0] << 24) | (data[1] << 16) | (data[2] << 8) | data[3];
    }

    /// <summary>
    /// 4096 passes the whole stream in one piece; 3 splits headers and bodies across many calls.
    /// </summary>
    [Theory]
    [InlineData(4096)]
    [InlineData(3)]
    public void Frames_PlainAndZipped_ReadBackByDataBuffer(int pieceSize)
    {
        UnityEngine.Frame.Reset();
        // Emptying the pool lets the final queue count be exactly the two frames sent here.
        NetHelper.Conn.Pool.Clear();

        var small = new NetMsg { CPing = new C_Ping { ClientFlag = 123456789 } };
        var large = new NetMsg { CLogin = new C_Login { Passport = "p1", Token = new string('t', 3000) } };
        var smallData = NetPkg.CreateSend(small).GetData();
        var largeData = NetPkg.CreateSend(large).GetData();

        // the length counts the zip flag and the body; small stays plain, 512 bytes and more are gzipped
        Assert.Equal(smallData.Length - NetPkg.HEAD_DATA_LEN, PkgDataLen(smallData));
        Assert.Equal(0, smallData[NetPkg.HEAD_DATA_LEN]);
        // The body starts after the four length bytes and the flag byte.
        Assert.Equal(small.ToByteArray(), smallData[5..]);
        Assert.Equal(largeData.Length - NetPkg.HEAD_DATA_LEN, PkgDataLen(largeData));
        Assert.Equal(1, largeData[NetPkg.HEAD_DATA_LEN]);
        // The 3000 repeated characters shrink under gzip, so the zipped frame is shorter than the
        // raw message.
        Assert.True(largeData.Length < large.CalculateSize());

        var stream = new List<byte>(smallData);
        stream.AddRange(largeData);
        var bytes = stream.ToArray();

        var reader = new NetDataBuffer();
        int read = 0;
        for (int pos = 0; pos < bytes.Length; pos += pieceSize)
        {
            int n = Math.Min(pieceSize, bytes.Length - pos);
            // Each slice is written at offset 0 of rawBuffer, so the reader must carry a partial
            // frame over to the next call.
            Buffer.BlockCopy(bytes, pos, reader.rawBuffer, 0, n);
            reader.copyToBuffer(n);
            // Accumulates the frames completed by each call.
            read += reader.readNetPkg();
            // a frame is handed on only once its last byte is in
            int expected = pos + n >= bytes.Length ? 2 : (pos + n >= smallData.Length ? 1 : 0);
            Assert.Equal(expected, read);
        }

        var queue = NetHelper.Conn.Pool.mReceiveQueue;
        Assert.Equal(2, queue.Count);
        var first = queue.Dequeue();
        Assert.Equal(NetMsgType.server_client, first.GetMsgType());
        Assert.Equal(small, first.GetMessage());
        Assert.Equal(large, queue.Dequeue().GetMessage());
    }
}
