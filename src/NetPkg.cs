/*
 * Converts between protobuf NetMsg objects and wire frames. CreateSend serializes a message,
 * prefixes a compression flag byte, gzips payloads of 512 bytes or more, and then prefixes a
 * 4-byte big-endian length. CreateReceive takes a body already stripped of that length, reads the
 * flag, inflates if needed and parses a NetMsg. CreateInner builds packets carrying only a socket
 * state.
 */
using System.Collections.Generic;
using System.IO;
using Google.Protobuf;
using ICSharpCode.SharpZipLib.GZip;

public class NetPkg
{
    //包头 -- 包体大小
    public const int HEAD_DATA_LEN = 4;
    /// <summary>
    /// First byte of every body. Zero means raw protobuf follows, and UnzipData treats any other
    /// value as gzip.
    /// </summary>
    private const byte FLAG_ZIP_NO = 0;
    private const byte FLAG_ZIP_YES = 1;

    //消息类型
    private NetMsgType mType = NetMsgType.none;

    //NONE消息
    private NetSocketState mSocketState = NetSocketState.none;
    private byte[] mData;
    private IMessage mMessage;

    //Get - 消息类型
    public NetMsgType GetMsgType()
    {
        return mType;
    }

    //Get - 消息内容
    public byte[] GetData()
    {
        return mData;
    }

    public IMessage GetMessage()
    {
        return mMessage;
    }

    public NetSocketState GetSocketState()
    {
        return mSocketState;
    }

    /// <summary>
    /// Returns an empty string for a message packet with no mMessage. Both server_client and none
    /// fall into the ToClient branch.
    /// </summary>
    public override string ToString()
    {
        var str = "";
        if (mType == NetMsgType.inner_socket)
        {
            str = "T_NET_PACKAGE : InnerMsg : mSocketState = " + mSocketState;
        }
        else if (mType == NetMsgType.client_server)
        {
            if (mMessage != null)
                str = "T_NET_PACKAGE : ToServer : mMessage = " + mMessage;
        }
        else
        {
            if (mMessage != null)
                str = "T_NET_PACKAGE : ToClient : mMessage = " + mMessage;
        }

        return str;
    }

    //////////工厂函数///////////
    public static NetPkg CreateInner(NetSocketState state)
    {
        return new NetPkg
        {
            mType = NetMsgType.inner_socket,
            mSocketState = state,
        };
    }

    //创建 -- 解析收到的包
    public static NetPkg CreateReceive(byte[] data)
    {
        var pkg = new NetPkg
        {
            mType = NetMsgType.server_client
        };

        //解码
        var realData = UnzipData(data);
        pkg.mMessage = global::protobuf.NetMsg.Parser.ParseFrom(realData);
        return pkg;
    }

    //创建 -- 打包要发送的
    public static NetPkg CreateSend(IMessage iMessage)
    {
        var pkg = new NetPkg
        {
            mType = NetMsgType.client_server
        };

        //数据 - 转byte[]
        var bytes = IMessageToBytes(iMessage);

        //加个小包大包的区别，小包100多字节的，压缩会增加一些无用的字节，小包就不压缩了
        var bZipFlag = bytes != null && bytes.Length >= 512;
        // The length written next counts the flag byte too. For example, a 100-byte message
        // becomes 101 bytes, giving the header 00 00 00 65.
        bytes = ZipData(bytes, bZipFlag);

        //数据添加包头的大小
        var headAndBody = new List<byte>(bytes.Length + HEAD_DATA_LEN);
        // Masks and shifts write the length big-endian, matching how NetDataBuffer.readNetPkg
        // reads it back.
        headAndBody.Add((byte)((bytes.Length & 0xff000000) >> 24));
        headAndBody.Add((byte)((bytes.Length & 0x00ff0000) >> 16));
        headAndBody.Add((byte)((bytes.Length & 0x0000ff00) >> 8));
        headAndBody.Add((byte)((bytes.Length & 0x000000ff) >> 0));

        //添加压缩后的写入数据
        headAndBody.AddRange(bytes);

        // mData holds the whole frame, length header included.
        pkg.mData = headAndBody.ToArray();

        return pkg;
    }

    //Protobuf消息转byte[]
    private static byte[] IMessageToBytes(IMessage message)
    {
        var ms = new MemoryStream();
        var cos = new CodedOutputStream(ms);
        message.WriteTo(cos);
        cos.Flush();
        return ms.ToArray();
    }

    private static byte[] ZipData(byte[] data, bool flagZip)
    {
        var ms = new MemoryStream();

        if (!flagZip)
        {
            ms.WriteByte(FLAG_ZIP_NO);
            ms.Write(data, 0, data.Length);
            ms.Flush();
            return ms.ToArray();
        }

        ms.WriteByte(FLAG_ZIP_YES);
        var gzipStream = new GZipOutputStream(ms);
        gzipStream.Write(data, 0, data.Length);
        gzipStream.Flush();
        // Closing finishes the gzip stream so its trailer reaches ms before ToArray, which
        // MemoryStream still allows after closing.
        gzipStream.Close();
        return ms.ToArray();
    }

    // 解压服务器返回过来的压缩的zip数据
    private static byte[] UnzipData(byte[] data)
    {
        // Strips the flag byte. data must be non-empty, because an empty array gives a negative
        // array size and throws.
        var tmpData = new byte[data.Length - 1];
        System.Array.Copy(data, 1, tmpData, 0, tmpData.Length);

        if (data[0] == FLAG_ZIP_NO) return tmpData;

        var zipStream = new MemoryStream(tmpData);
        var inputStream = new GZipInputStream(zipStream);


        var outputStream = new MemoryStream();
        var readLen = 0;
        // Inflates in 4 KB chunks until Read returns 0, so the output size is not bounded by the
        // chunk size.
        var buffer = new byte[1024 * 4];
        while ((readLen = inputStream.Read(buffer, 0, buffer.Length)) != 0) outputStream.Write(buffer, 0, readLen);

        return outputStream.ToArray();
    }
}
