using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// The connection to the game server (ClientSocket) against the server stand-in in-process, with the
// persistent objects of the first scene: GameMainControl and the "NetControl" object.
public class NetworkTests : IDisposable
{
    readonly GameServer.GameServer server;
    readonly List<GameEvent> events = new List<GameEvent>();

    public NetworkTests()
    {
        TestGame.Start();
        GameObject net = new GameObject("NetControl");
        net.tag = "NetControl";
        net.AddComponent<NetControl>();
        server = new GameServer.GameServer(
            "602 => 612 int:0\n" +      // login -> GW_CHANNELSEL_ACK, routed by GameMessageControl
            "602 => 150\n");            // EH_ALIVE_REQ once logged in (before it the answer is held back), answered by NetControl.MSG_ALIVE_REQ with 151
        server.Log = s => { };
        server.Start(0);
    }

    public void Dispose()
    {
        Singleton<ClientSocket>.instance.Close();
        server.Stop();
    }

    /// <summary>Runs frames in real time (the socket works on its own threads) until done.</summary>
    static bool RunUntil(Func<bool> done)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!done() && watch.ElapsedMilliseconds < 20000)
        {
            Engine.Frame();
            Thread.Sleep(2);
        }
        return done();
    }

    bool Received(int protocol)
    {
        lock (server.Received) return server.Received.Contains(protocol);
    }

    void Connect()
    {
        Singleton<ClientSocket>.instance.ConnectAsyncUntilSuccess(Msg.address, server.Port);
        Assert.True(RunUntil(() => Singleton<ClientSocket>.instance.IsConnected()));
    }

    [Fact]
    public void LoginWaitsForTheHandshakeAndRepliesReachTheirHandlers()
    {
        Connect();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.LOGIN_FINISH, args => events.Add(GameEvent.LOGIN_FINISH));
        // Sent before the handshake: 638 goes out, the login waits for 641's canLogin.
        Singleton<ClientSocket>.instance.SendMessage(600, 2, "user", "password");
        Assert.True(RunUntil(() => Received(602) && Received(151) && events.Count > 0));
        Assert.True(Singleton<ClientSocket>.instance.IsConnected());
    }

    [Fact]
    public void QuickReconnectsAndABurstOfRepliesLeaveTheClientConnectedAndWorking()
    {
        GameServer.GameServer burst = new GameServer.GameServer(
            string.Concat(Enumerable.Repeat("602 => 9 int:1\n", 3000)) + "602 => 150\n");
        burst.Log = s => { };
        burst.Start(0);
        try
        {
            // Connections replaced before they connect must not close the one that follows.
            for (int i = 0; i < 30; i++) Singleton<ClientSocket>.instance.ConnectAsyncUntilSuccess(Msg.address, burst.Port);
            Assert.True(RunUntil(() => Singleton<ClientSocket>.instance.IsConnected()));
            Singleton<ClientSocket>.instance.SendMessage(600, 2, "user", "password");
            // 3,000 replies arrive at once, then 150, which the game answers with 151 once it reaches it.
            Stopwatch watch = Stopwatch.StartNew();
            while (!burst.Received.Contains(151) && watch.ElapsedMilliseconds < 30000) Engine.Frame();
            lock (burst.Received) Assert.Contains(151, burst.Received);
            Assert.True(Singleton<ClientSocket>.instance.IsConnected());
        }
        finally
        {
            burst.Stop();
        }
    }

    [Fact]
    public void AReconnectAfterAConnectionResetMidMessageFramesTheNewStreamFromItsStart()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        try
        {
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            byte[] frame = GameServer.GameServer.Encode(9, new List<object> { 1, 2, 3 });
            // The first connection gets a length prefix and 6 bytes of the message, then is reset.
            Singleton<ClientSocket>.instance.ConnectAsyncUntilSuccess(Msg.address, port);
            using (Socket first = listener.AcceptSocket())
            {
                first.Send(frame, 0, 10, SocketFlags.None);
                Thread.Sleep(300);
                first.LingerState = new LingerOption(true, 0);
            }
            Assert.True(SpinWait.SpinUntil(() => !Singleton<ClientSocket>.instance.IsConnected(), 20000));
            // The next connection's first message arrives whole.
            Singleton<ClientSocket>.instance.ConnectAsyncUntilSuccess(Msg.address, port);
            using (Socket second = listener.AcceptSocket())
            {
                second.Send(frame);
                Message msg = null;
                Assert.True(SpinWait.SpinUntil(() => (msg = Singleton<ClientSocket>.instance.message) != null, 5000));
                Assert.Equal(9, msg.protocol);
            }
        }
        finally
        {
            listener.Stop();
        }
    }

    [Fact]
    public void CachedUserDetailAnswersNextFrameAndAMissAsksTheServer()
    {
        Connect();
        // A login request starts the handshake; the detail requests go out once it is done.
        Singleton<ClientSocket>.instance.SendMessage(600, 2, "user", "password");
        Assert.True(RunUntil(() => Received(602)));
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.MSG_USERDETAIL_ACK, args => events.Add(GameEvent.MSG_USERDETAIL_ACK));
        UserDetail cached = new UserDetail();
        cached.Init(1, "Cached");
        DataShortcut.M_UserData.AddUserDetail(cached);

        DataShortcut.M_UserData.RequestUserDetail("Cached");
        Assert.Empty(events);
        Engine.Frame();
        Assert.Single(events);

        DataShortcut.M_UserData.RequestUserDetail("Stranger");
        Assert.True(RunUntil(() => Received(709)));
        Assert.Single(events);
    }
}
