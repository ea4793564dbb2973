// Stands in for the game server: a small TCP server on loopback that speaks the client's frames
// (4-byte big-endian length of what follows, one zip flag byte: 0 plain, 1 gzip, then a protobuf.NetMsg).
// It answers C_Ping, C_Login, the mail list, fetch and delete requests from a small in-memory mail list, and closes on C_Logout.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Google.Protobuf;
using protobuf;

public class GameServer
{
    private const byte FLAG_ZIP_NO = 0;
    private const byte FLAG_ZIP_YES = 1;
    private const int ZIP_MIN_LEN = 512;

    private readonly object mLock = new object();
    private TcpListener mListener;
    private readonly List<TcpClient> mClients = new List<TcpClient>();

    private readonly List<S_Mail> mMails = new List<S_Mail>();
    private long mNextMailId = 1;
    private readonly Dictionary<string, long> mPlayers = new Dictionary<string, long>();
    private readonly List<NetMsg.DataOneofCase> mReceived = new List<NetMsg.DataOneofCase>();

    public int Port { get; private set; }

    #region Start Stop
    // port 0: a free port; the bound port is in Port afterwards (Start(Port) again after Stop restarts on it)
    public void Start(int port = 0)
    {
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        mListener = listener;
        var thread = new Thread(() => AcceptLoop(listener)) { IsBackground = true, Name = "GameServer.Accept" };
        thread.Start();
    }

    // drops every connection and stops listening
    public void Stop()
    {
        var listener = mListener;
        mListener = null;
        if (listener != null)
            listener.Stop();

        lock (mLock)
        {
            foreach (var client in mClients)
                client.Close();
            mClients.Clear();
        }
    }

    private void AcceptLoop(TcpListener listener)
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = listener.AcceptTcpClient();
            }
            catch (Exception)
            {
                return;
            }

            client.NoDelay = true;
            lock (mLock)
            {
                mClients.Add(client);
            }
            var thread = new Thread(() => Serve(client)) { IsBackground = true, Name = "GameServer.Client" };
            thread.Start();
        }
    }
    #endregion

    #region Mail data
    public long AddMail(string title, string content)
    {
        lock (mLock)
        {
            var mail = new S_Mail { Id = mNextMailId++, Title = title, Content = content };
            mMails.Add(mail);
            return mail.Id;
        }
    }

    private S_Mail FindMail(long id)
    {
        return mMails.Find(m => m.Id == id);
    }
    #endregion

    // the kinds of message received so far, in order
    public List<NetMsg.DataOneofCase> GetReceived()
    {
        lock (mLock)
        {
            return new List<NetMsg.DataOneofCase>(mReceived);
        }
    }

    #region Session
    private void Serve(TcpClient client)
    {
        try
        {
            var stream = client.GetStream();
            while (true)
            {
                var msg = ReadFrame(stream);
                if (msg == null)
                    break;

                lock (mLock)
                {
                    mReceived.Add(msg.DataCase);
                }

                if (msg.DataCase == NetMsg.DataOneofCase.CLogout)
                    break;

                var answer = Answer(msg);
                if (answer != null)
                    WriteFrame(stream, answer);
            }
        }
        catch (Exception)
        {
            // connection dropped
        }

        lock (mLock)
        {
            mClients.Remove(client);
        }
        client.Close();
    }

    private NetMsg Answer(NetMsg msg)
    {
        lock (mLock)
        {
            switch (msg.DataCase)
            {
                case NetMsg.DataOneofCase.CPing:
                    return new NetMsg { SPing = new S_Ping { ClientFlag = msg.CPing.ClientFlag } };

                case NetMsg.DataOneofCase.CLogin:
                    var passport = msg.CLogin.Passport;
                    long playerId;
                    if (!mPlayers.TryGetValue(passport, out playerId))
                    {
                        playerId = 10000 + mPlayers.Count + 1;
                        mPlayers.Add(passport, playerId);
                    }
                    return new NetMsg { SPlayerInit = new S_PlayerInit { PlayerId = playerId } };

                case NetMsg.DataOneofCase.CMailList:
                    var list = new S_MailList();
                    foreach (var m in mMails)
                        list.Mails.Add(m.Clone());
                    return new NetMsg { SMailList = list };

                case NetMsg.DataOneofCase.CMailFetch:
                    var fetch = FindMail(msg.CMailFetch.Id);
                    if (fetch == null) return null;
                    fetch.Read = true;
                    fetch.Fetched = true;
                    return new NetMsg { SMail = fetch.Clone() };

                case NetMsg.DataOneofCase.CMailDel:
                    var del = FindMail(msg.CMailDel.Id);
                    if (del == null) return null;
                    mMails.Remove(del);
                    return new NetMsg { SMailDel = new S_MailDel { Id = del.Id } };
            }
            return null;
        }
    }
    #endregion

    #region Frames
    // one frame, or null when the client has closed
    private static NetMsg ReadFrame(Stream stream)
    {
        var head = ReadExactly(stream, 4);
        if (head == null)
            return null;

        int len = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
        var data = ReadExactly(stream, len);
        if (data == null)
            return null;

        var body = new MemoryStream(data, 1, data.Length - 1);
        if (data[0] == FLAG_ZIP_YES)
        {
            var unzipped = new MemoryStream();
            using (var gzip = new GZipStream(body, CompressionMode.Decompress))
                gzip.CopyTo(unzipped);
            body = new MemoryStream(unzipped.ToArray());
        }
        return NetMsg.Parser.ParseFrom(body);
    }

    private static byte[] ReadExactly(Stream stream, int len)
    {
        var buf = new byte[len];
        int got = 0;
        while (got < len)
        {
            int n = stream.Read(buf, got, len - got);
            if (n == 0)
                return null;
            got += n;
        }
        return buf;
    }

    private static void WriteFrame(Stream stream, NetMsg msg)
    {
        var bytes = msg.ToByteArray();
        var body = new MemoryStream();
        if (bytes.Length >= ZIP_MIN_LEN)
        {
            body.WriteByte(FLAG_ZIP_YES);
            using (var gzip = new GZipStream(body, CompressionLevel.Optimal, true))
                gzip.Write(bytes, 0, bytes.Length);
        }
        else
        {
            body.WriteByte(FLAG_ZIP_NO);
            body.Write(bytes, 0, bytes.Length);
        }

        int len = (int)body.Length;
        var frame = new byte[4 + len];
        frame[0] = (byte)(len >> 24);
        frame[1] = (byte)(len >> 16);
        frame[2] = (byte)(len >> 8);
        frame[3] = (byte)len;
        Array.Copy(body.ToArray(), 0, frame, 4, len);
        stream.Write(frame, 0, frame.Length);
        stream.Flush();
    }
    #endregion
}
