using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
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
    /// No connection, no scene load under way, a fresh scene and empty event hubs. The asset
    /// caches are emptied too: a load that a reset
    /// stopped half way would leave its entry waiting for good.
    /// </summary>
    public static void Reset()
    {
        Singleton<ClientSocket>.instance.Close();
        if (!Singleton<SwitchSceneManager>.instance.IsIdle()) Singleton<SwitchSceneManager>.instance.EndLoadScene();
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
    /// The server stand-in in-process with the client connected and past the auth handshake (a
    /// login request goes out first, as NetworkTests does); Stop(server) ends both.
    /// </summary>
    public static GameServer.GameServer Serve()
    {
        GameServer.GameServer server = new GameServer.GameServer("");
        server.Log = s => { };
        server.Start(0);
        Singleton<ClientSocket>.instance.ConnectAsyncUntilSuccess(Msg.address, server.Port);
        RunFor(() => Singleton<ClientSocket>.instance.IsConnected());
        Singleton<ClientSocket>.instance.SendMessage(600, 2, "user", "password");
        Sent(server, 602);
        return server;
    }

    public static void Stop(GameServer.GameServer server)
    {
        Singleton<ClientSocket>.instance.Close();
        server.Stop();
    }

    /// <summary>The latest request of this protocol the server got (running frames in real time
    /// up to 5 s for it), as a Message to Pop its fields from; null when none came.</summary>
    public static Message Sent(GameServer.GameServer server, int protocol)
    {
        byte[] fields = null;
        RunFor(() =>
        {
            lock (server.Received)
            {
                int i = server.Received.LastIndexOf(protocol);
                if (i >= 0) fields = server.ReceivedFields[i];
            }
            return fields != null;
        });
        if (fields == null) return null;
        byte[] body = System.BitConverter.GetBytes(protocol).Concat(fields).ToArray();
        Message msg = new Message(body.Length + 4, body);
        msg.Clear();
        return msg;
    }

    /// <summary>Runs frames in real time (the socket works on its own threads) until done, up to 5 s.</summary>
    static void RunFor(System.Func<bool> done)
    {
        System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
        while (!done() && watch.ElapsedMilliseconds < 5000)
        {
            Engine.Frame();
            System.Threading.Thread.Sleep(2);
        }
    }

    static IEnumerable<object> Flatten(object[] fields)
    {
        return fields.SelectMany(f => f is object[] nested ? Flatten(nested) : new[] { f });
    }

    /// <summary>
    /// The server stand-in in-process with the client connected and past the auth handshake (a
    /// login request starts it), the player "me" logged in and the game's controls built; Sent()
    /// lists the requests that reached it since. Dispose closes both.
    /// </summary>
    public sealed class TestServer : IDisposable
    {
        const int Login = 602, Marker = 99;
        readonly GameServer.GameServer server;

        public TestServer(string script = "")
        {
            server = new GameServer.GameServer(script);
            server.Log = s => { };
            server.Start(0);
            Singleton<ClientSocket>.instance.ConnectAsyncUntilSuccess(Msg.address, server.Port);
            RunUntil(() => Singleton<ClientSocket>.instance.IsConnected(), true);
            Singleton<ClientSocket>.instance.SendMessage(600, 2, "user", "password");
            RunUntil(() => Received().Contains(Login), true);
            // The connect emptied the data stores: the player logs in again and, as at login, the
            // game's controls are built.
            UserDetail me = new UserDetail();
            me.Init(1, "me");
            DataShortcut.M_UserData.InitMyDetail(me);
            SingletonBehaviour<GameMainControl>.instance.InitGameControl();
        }

        /// <summary>The requests received after the login, once a marker request sent last has
        /// arrived (requests arrive in order).</summary>
        public List<int> Sent()
        {
            Singleton<ClientSocket>.instance.SendMessage(Marker, 0);
            RunUntil(() => Received().Contains(Marker), false);
            List<int> sent = Received();
            sent = sent.Skip(sent.IndexOf(Login) + 1).Where(p => p != Marker).ToList();
            lock (server.Received) server.Received.RemoveAll(p => p == Marker);
            return sent;
        }

        List<int> Received()
        {
            lock (server.Received) return server.Received.ToList();
        }

        public void Dispose()
        {
            Singleton<ClientSocket>.instance.Close();
            server.Stop();
        }

        /// <summary>Waits (running frames if asked: the handshake answers on them) until done.</summary>
        static void RunUntil(Func<bool> done, bool frames)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < 5000)
            {
                if (frames) Engine.Frame();
                Thread.Sleep(2);
            }
            Xunit.Assert.True(done());
        }
    }

    /// <summary>
    /// A config table as BytesReader reads it (the data/ tables hold no rows): row count, field
    /// definitions (5 int, 2 byte, 0 string), then the rows.
    /// </summary>
    public static byte[] Table(byte[] defs, params object[][] rows)
    {
        List<byte> bytes = new List<byte>(BitConverter.GetBytes(rows.Length));
        bytes.AddRange(BitConverter.GetBytes(defs.Length));
        bytes.AddRange(defs);
        foreach (object[] row in rows)
        {
            for (int i = 0; i < defs.Length; i++)
            {
                object value = i < row.Length ? row[i] : null;
                if (defs[i] == 0)
                {
                    byte[] text = System.Text.Encoding.UTF8.GetBytes((string)value ?? string.Empty);
                    bytes.AddRange(BitConverter.GetBytes(text.Length));
                    bytes.AddRange(text);
                }
                else if (defs[i] == 2) bytes.Add(Convert.ToByte(value ?? 0));
                else bytes.AddRange(BitConverter.GetBytes(Convert.ToInt32(value ?? 0)));
            }
        }
        return bytes.ToArray();
    }

    /// <summary>
    /// A view as its prefab makes it: the component on an inactive object, its serialized fields
    /// (by name, in the class or a base class) set, then the object activated (Awake, OnEnable).
    /// </summary>
    public static T View<T>(params (string field, object value)[] fields) where T : Component
    {
        GameObject obj = new GameObject(typeof(T).Name);
        obj.SetActive(false);
        T view = obj.AddComponent<T>();
        foreach ((string field, object value) in fields)
        {
            System.Reflection.FieldInfo info = null;
            for (Type type = typeof(T); info == null && type != null; type = type.BaseType)
            {
                info = type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            }
            info.SetValue(view, value);
        }
        obj.SetActive(true);
        return view;
    }

    /// <summary>A child object holding a component of the given type (a GameObject for GameObject).</summary>
    public static object Child(Type type)
    {
        GameObject child = new GameObject(type.Name);
        return type == typeof(GameObject) ? child : (object)child.AddComponent(type);
    }
}
