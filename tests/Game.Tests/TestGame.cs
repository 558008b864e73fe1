using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// A running game for the tests: a fresh scene holding the first scene's persistent objects, fresh
// data stores, empty event hubs and a logged-in player; replies built as the server sends them and
// handed on as the game does; and recorders of the events raised.
static class TestGame
{
    public static void Start(string nick = "me")
    {
        Reset();
        GameObject main = new GameObject("GameMainControl");
        main.AddComponent<GameMainControl>();
        main.AddComponent<AssetUpdate>();
        DataShortcut.Clear();
        SingletonBehaviour<GameMainControl>.instance.GetGameData().Init();
        UserDetail me = new UserDetail();
        if (nick != null) me.Init(1, nick);
        DataShortcut.M_UserData.InitMyDetail(me);
    }

    /// <summary>
    /// A fresh scene and empty event hubs. The asset caches are emptied too: a load that a reset
    /// stopped half way would leave its entry waiting for good.
    /// </summary>
    public static void Reset()
    {
        Engine.Reset();
        AssetManager<GameObject>.instance.UnloadAll();
        AssetManager<TextAsset>.instance.UnloadAll();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.Clear();
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.Clear();
    }

    /// <summary>A reply as ClientSocket hands it on: [int32 length][int32 protocol][fields]; nested
    /// field arrays are written in order.</summary>
    public static Message Reply(int protocol, params object[] fields)
    {
        byte[] frame = GameServer.GameServer.Encode(protocol, Flatten(fields).ToList());
        return new Message(frame.Length, frame.Skip(4).ToArray());
    }

    /// <summary>The hub the game raises its events on.</summary>
    public static EventControlSingleton<GameEventControl, GameEvent> Hub
    {
        get { return Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance; }
    }

    /// <summary>A reply routed by GameMessageControl, as the socket hands it on.</summary>
    public static void Handle(Message msg)
    {
        new GameMessageControl().HandleMessage(msg);
    }

    public static void Handle(int protocol, params object[] fields)
    {
        Handle(Reply(protocol, fields));
    }

    /// <summary>A reply handed to the handlers named after the message in the scene's behaviours
    /// (EventBehaviour), as GameMainControl.Update hands it on each frame.</summary>
    public static void HandleByName(Message msg)
    {
        GameMainControl.message = msg;
        EventBehaviour.HandleFrameMessage();
        GameMainControl.message = null;
    }

    public static void HandleByName(int protocol, params object[] fields)
    {
        HandleByName(Reply(protocol, fields));
    }

    /// <summary>Every firing of the event, with its arguments.</summary>
    public static List<object[]> Listen(GameEvent gameEvent)
    {
        List<object[]> seen = new List<object[]>();
        Hub.AddEventHandler(gameEvent, args => seen.Add(args));
        return seen;
    }

    /// <summary>
    /// The server stand-in in-process (replying by script) with ClientSocket connected to it and
    /// logged in, so that requests go out; the caller closes the socket and stops the server.
    /// </summary>
    public static GameServer.GameServer ConnectServer(string script = "")
    {
        GameServer.GameServer server = new GameServer.GameServer(script);
        server.Log = s => { };
        server.Start(0);
        Singleton<ClientSocket>.instance.ConnectAsyncUntilSuccess(Msg.address, server.Port);
        RunUntil(() => Singleton<ClientSocket>.instance.IsConnected());
        Singleton<ClientSocket>.instance.SendMessage(600, 2, "user", "password");
        RunUntil(() => Received(server, 602));
        return server;
    }

    /// <summary>Whether the server has received a request of this protocol.</summary>
    public static bool Received(GameServer.GameServer server, int protocol)
    {
        lock (server.Received) return server.Received.Contains(protocol);
    }

    /// <summary>Runs frames in real time (the socket works on its own threads) until done, at most 5 s.</summary>
    public static bool RunUntil(System.Func<bool> done)
    {
        System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
        while (!done() && watch.ElapsedMilliseconds < 5000)
        {
            Engine.Frame();
            System.Threading.Thread.Sleep(2);
        }
        return done();
    }

    static IEnumerable<object> Flatten(object[] fields)
    {
        return fields.SelectMany(f => f is object[] nested ? Flatten(nested) : new[] { f });
    }
}
