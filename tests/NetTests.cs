using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using protobuf;
using UnityEngine;
using Xunit;

// The network client (NetHelper, NetConn, NetSendPing, NetReConnect) against the game server stand-in on loopback
[Collection("Game")]
public class NetTests : IDisposable
{
    /// <summary>
    /// GameServer listens on a loopback port for each test.
    /// </summary>
    private readonly GameServer server = new GameServer();
    private readonly ConcurrentQueue<NetSocketState> results = new ConcurrentQueue<NetSocketState>();
    private readonly Action<NetSocketState> onConnectResult;

    public NetTests()
    {
        // NetHelper.Conn and NetReConnect are static, so each test closes the socket, empties the
        // queues and clears the reconnect state left by the test before.
        Frame.Reset();
        NetHelper.Conn.CloseSocket(NetSocketCloseReason.closegame);
        NetHelper.Conn.Pool.Clear();
        NetHelper.ResumeMsgDistribute();
        NetReConnect.Clear();
        server.Start();
        // The client is pointed at the port taken from server.Port.
        NetHelper.Conn.SetIP("127.0.0.1", server.Port);
        // The delegate is kept so Dispose removes the same instance it added.
        onConnectResult = s => results.Enqueue(s);
        EventHelper.AddListener(GameEventType.ConnectResult, onConnectResult);
    }

    public void Dispose()
    {
        EventHelper.RemoveListener(GameEventType.ConnectResult, onConnectResult);
        NetHelper.Conn.CloseSocket(NetSocketCloseReason.closegame);
        NetReConnect.Clear();
        NetHelper.ResumeMsgDistribute();
        server.Stop();
    }

    // plays frames (the game calls NetHelper.Update each frame) until done or 5 s of real time
    private static bool PlayUntil(Func<bool> done)
    {
        var sw = Stopwatch.StartNew();
        while (sw.ElapsedMilliseconds < 5000)
        {
            // Game time moves 0.02 s per frame, while Thread.Sleep gives the socket callbacks real
            // time to run.
            Frame.Play(0.02f);
            NetHelper.Update();
            if (done()) return true;
            Thread.Sleep(5);
        }
        // One last check after the 5 s are up.
        return done();
    }

    private static List<T> Listen<T>(GameEventType type, List<Action> undo)
    {
        var got = new List<T>();
        Action<T> act = m => got.Add(m);
        EventHelper.AddListener(type, act);
        // The removal is queued in undo so the finally block takes the listener off even when an
        // assert fails.
        undo.Add(() => EventHelper.RemoveListener(type, act));
        return got;
    }

    private void Connect()
    {
        NetHelper.Conn.ReConnect();
        // Exactly one ConnectResult is expected for each connect.
        Assert.True(PlayUntil(() => NetHelper.Conn.CheckState_Valid() && results.Count == 1));
    }

    [Fact]
    public void Connect_ThenLogout_ServerCloses()
    {
        NetHelper.Conn.ReConnect();
        // the link begins in link_test: its inner message is queued first (the state itself may already have moved on)
        var inner = NetHelper.Conn.Pool.mInnerQueue;
        // The inner queue is peeked under its own lock.
        lock (inner)
            Assert.Equal(NetSocketState.link_test, inner.Peek().GetSocketState());

        // ConnectResult follows the state, from the connect callback
        Assert.True(PlayUntil(() => results.Count == 1));
        Assert.Equal(new[] { NetSocketState.connect_success }, results.ToArray());
        Assert.True(NetHelper.Conn.CheckState_Valid());
        // Connected, but not yet logged in.
        Assert.False(NetHelper.Conn.CheckState_PlayLogin());

        // the server closes on C_Logout: the client sees the session end
        NetHelper.Send(new NetMsg { CLogout = new C_Logout() });
        Assert.True(PlayUntil(() => NetHelper.Conn.State == NetSocketState.closed));
        Assert.True(NetHelper.Conn.CheckState_ConnectBad());
        // A session the server closes counts as a bad connection, not as a failed link.
        Assert.False(NetHelper.Conn.CheckState_LinkingBad());
        Assert.Equal(new[] { NetMsg.DataOneofCase.CLogout }, server.GetReceived());
    }

    [Fact]
    public void Ping_AnsweredAndMeasured_OncePerCooldown()
    {
        var undo = new List<Action>();
        try
        {
            var pings = Listen<S_Ping>(GameEventType.ServerPing, undo);
            var lists = Listen<S_MailList>(GameEventType.SMailList, undo);
            Connect();

            NetSendPing.Update();
            // 60 ms pass before the answer is handled, so the measured ping is at least 60.
            Thread.Sleep(60);
            Assert.True(PlayUntil(() => pings.Count == 1));
            // measured from the echoed send time when the answer is handled
            Assert.InRange(NetSendPing.GetRealPing(), 60, 999);
            Assert.Equal(NetSendPing.GetRealPing(), NetSendPing.GetRealPing_Ave());
            // an answer that is not to the last ping is not measured
            Assert.Equal(NetSendPing.GetRealPing(), NetSendPing.Receive_ClientPing(pings[0].ClientFlag - 1));

            // within its 3 s no second ping goes out
            NetSendPing.Update();
            NetHelper.Send(new NetMsg { CMailList = new C_MailList() });
            Assert.True(PlayUntil(() => lists.Count == 1));
            // The server got only one ping, followed by the mail list.
            Assert.Equal(new[] { NetMsg.DataOneofCase.CPing, NetMsg.DataOneofCase.CMailList }, server.GetReceived());
            Assert.Single(pings);
        }
        finally
        {
            undo.ForEach(u => u());
        }
    }

    [Fact]
    public void ServerMessages_DispatchedAsEvents_PlayerInitPausesTheRest()
    {
        long welcome = server.AddMail("Welcome", "Hello");
        long gift = server.AddMail("Gift", new string('g', 600)); // the list is gzipped by the server
        var undo = new List<Action>();
        try
        {
            var inits = Listen<S_PlayerInit>(GameEventType.PlayerInit, undo);
            var lists = Listen<S_MailList>(GameEventType.SMailList, undo);
            var mails = Listen<S_Mail>(GameEventType.SMail, undo);
            var dels = Listen<S_MailDel>(GameEventType.SMailDel, undo);
            Connect();

            NetHelper.Send(new NetMsg { CLogin = new C_Login { Passport = "p1" } });
            NetHelper.Send(new NetMsg { CMailList = new C_MailList() });
            // The mail list waits in the receive queue while PlayerInit holds distribution.
            Assert.True(PlayUntil(() => inits.Count == 1 && NetHelper.Conn.Pool.mReceiveQueue.Count == 1));
            Assert.NotEqual(0, inits[0].PlayerId);
            Assert.Empty(lists); // held until the player's data is taken in

            // Resuming and one Update hand the held list on.
            NetHelper.ResumeMsgDistribute();
            NetHelper.Update();
            Assert.Single(lists);
            Assert.Equal(new[] { welcome, gift }, lists[0].Mails.Select(m => m.Id));
            Assert.Equal(600, lists[0].Mails[1].Content.Length);

            NetHelper.Send(new NetMsg { CMailFetch = new C_MailFetch { Id = gift } });
            NetHelper.Send(new NetMsg { CMailDel = new C_MailDel { Id = welcome } });
            NetHelper.Send(new NetMsg { CMailList = new C_MailList() });
            Assert.True(PlayUntil(() => lists.Count == 2));
            // Fetching the mail marks it both fetched and read.
            Assert.True(mails[0].Fetched && mails[0].Read && mails[0].Id == gift);
            Assert.Equal(welcome, dels[0].Id);
            Assert.Equal(new[] { gift }, lists[1].Mails.Select(m => m.Id));
        }
        finally
        {
            undo.ForEach(u => u());
        }
    }

    [Fact]
    public void RefusedConnection_EndsInLinkFail()
    {
        // With the server stopped, the connection is refused.
        server.Stop();
        NetHelper.Conn.ReConnect();
        Assert.True(PlayUntil(() => results.Count == 1));
        Assert.Equal(new[] { NetSocketState.link_fail_serverError }, results.ToArray());
        Assert.Equal(NetSocketState.closed, NetHelper.Conn.State);
        Assert.True(NetHelper.Conn.CheckState_LinkingBad());
        Assert.True(NetHelper.Conn.CheckState_LinkError());
        Assert.False(NetHelper.Conn.Flag_SocketMissServer_ReConnect);
        Assert.False(NetReConnect.Do_ReConnect()); // a failed link is not retried on its own
    }

    // a link that times out is closed; the closed socket's own callback changes nothing after it
    [Fact]
    public void LinkTimeout_ClosedLinksCallbackIsIgnored()
    {
        // a server whose accept queue is full leaves the link waiting
        var busy = new TcpListener(IPAddress.Loopback, 0);
        busy.Start(0);
        var waiting = new TcpClient();
        try
        {
            waiting.Connect(IPAddress.Loopback, ((IPEndPoint)busy.LocalEndpoint).Port);
            NetHelper.Conn.SetIP("127.0.0.1", ((IPEndPoint)busy.LocalEndpoint).Port);
            NetHelper.Conn.ReConnect();
            Thread.Sleep(100);
            Assert.True(NetHelper.Conn.CheckState_Linking());

            // 11 s of game time passes the link timeout. The sleep lets the closed socket's
            // callback run, and the second Update shows it changed nothing.
            Frame.Play(11f);
            NetHelper.Update();
            Thread.Sleep(200);
            NetHelper.Update();
            Assert.Equal(new[] { NetSocketState.link_fail_timeout }, results.ToArray());
            Assert.True(NetHelper.Conn.CheckState_LinkError());
        }
        finally
        {
            waiting.Close();
            busy.Stop();
            Thread.Sleep(1500); // the next test times a ping in real time: without this pause it was seen ~1 s late
        }
    }

    [Fact]
    public void ServerDrop_ReconnectsKeptToCooldown()
    {
        // The port is kept so the server comes back where the client reconnects.
        int port = server.Port;
        Connect();

        server.Stop();
        Assert.True(PlayUntil(() => NetHelper.Conn.State == NetSocketState.closed));
        // A drop by the server marks the socket for reconnecting.
        Assert.True(NetHelper.Conn.Flag_SocketMissServer_ReConnect);
        server.Start(port);

        // The first reconnect after a drop goes through.
        Assert.True(NetReConnect.Do_ReConnect());
        Assert.True(PlayUntil(NetHelper.Conn.CheckState_Valid));
        // the queued C_NetReConnect goes out ahead of the next message
        NetHelper.Send(new NetMsg { CMailList = new C_MailList() });
        Assert.True(PlayUntil(() => server.GetReceived().Count == 2));
        Assert.Equal(new[] { NetMsg.DataOneofCase.CNetReConnect, NetMsg.DataOneofCase.CMailList }, server.GetReceived());

        // a second drop within the 7 s cooldown waits for it
        server.Stop();
        Assert.True(PlayUntil(() => NetHelper.Conn.State == NetSocketState.closed));
        server.Start(port);
        Assert.False(NetReConnect.Do_ReConnect());
        Assert.Equal(NetSocketState.closed, NetHelper.Conn.State);
        // Seven seconds of game time end the cooldown.
        for (int i = 0; i < 7; i++)
            Frame.Play(1f);
        Assert.True(NetReConnect.Do_ReConnect());
        Assert.True(PlayUntil(NetHelper.Conn.CheckState_Valid));
    }
}
