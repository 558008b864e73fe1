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
        // Server 1 picked, as at login, before anything shows a head picture: PictureChatManager reads its chat address once.
        Singleton<ServerManager>.instance.SetServerStatusData(LitJson.JsonMapper.ToObject("[{\"per\":0,\"status\":2,\"isNew\":0,\"id\":1}]"));
        Msg.serverID = 1;
        Singleton<ServerManager>.instance.ReadServerInfoByID(1).charaddress = "http://" + Msg.address;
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
        Offline();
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

    /// <summary>Runs frames in real time (the socket works on its own threads) until done, for up to
    /// twenty seconds (a loaded machine answers slowly).</summary>
    public static bool RunUntil(Func<bool> done)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!done() && watch.ElapsedMilliseconds < 20000)
        {
            Engine.Frame();
            Thread.Sleep(2);
        }
        return done();
    }

    static GameServer.GameServer s_Server;

    /// <summary>
    /// Online with the server stand-in in-process: the client connects (which, as in the game, clears
    /// the data stores and the in-game controls) and sends a login request (which completes the auth
    /// handshake); then the in-game controls are made as after login and the player logged in again.
    /// </summary>
    public static void Online(string nick = "me")
    {
        Offline();
        s_Server = new GameServer.GameServer(string.Empty);
        s_Server.Log = s => { };
        s_Server.Start(0);
        Singleton<ClientSocket>.instance.ConnectAsyncUntilSuccess(Msg.address, s_Server.Port);
        RunUntil(() => Singleton<ClientSocket>.instance.IsConnected());
        Singleton<ClientSocket>.instance.SendMessage(600, 2, "user", "password");
        RunUntil(() => { lock (s_Server.Received) return s_Server.Received.Contains(602); });
        SingletonBehaviour<GameMainControl>.instance.InitGameControl();
        UserDetail me = new UserDetail();
        me.Init(1, nick);
        DataShortcut.M_UserData.InitMyDetail(me);
        // What the game sent on its own so far has arrived before Sent counts.
        Sent(() => { });
    }

    public static void Offline()
    {
        if (s_Server == null) return;
        Singleton<ClientSocket>.instance.Close();
        s_Server.Stop();
        s_Server = null;
    }

    /// <summary>
    /// What a job sends once Online: the requests (protocol, fields) that reached the server stand-in
    /// before a closing marker request (protocol 1) sent after the job.
    /// </summary>
    public static List<KeyValuePair<int, byte[]>> Sent(Action job)
    {
        int before;
        lock (s_Server.Received) before = s_Server.Requests.Count;
        job();
        Singleton<ClientSocket>.instance.SendMessage(1, 0);
        RunUntil(() => { lock (s_Server.Received) return s_Server.Requests.Skip(before).Any(r => r.Key == 1); });
        lock (s_Server.Received) return s_Server.Requests.Skip(before).TakeWhile(r => r.Key != 1).ToList();
    }

    /// <summary>Request fields as the client writes them, to compare with what Sent gives.</summary>
    public static byte[] Fields(params object[] fields)
    {
        return GameServer.GameServer.Encode(0, fields.ToList()).Skip(8).ToArray();
    }

    static IEnumerable<object> Flatten(object[] fields)
    {
        return fields.SelectMany(f => f is object[] nested ? Flatten(nested) : new[] { f });
    }

    /// <summary>A config table as shipped (data/Data), as ConfigTableDataMgr reads it.</summary>
    public static byte[] Shipped(string name)
    {
        byte[] bytes = System.IO.File.ReadAllBytes(System.IO.Path.Combine(Application.persistentDataPath, "Data", name));
        ConfigFileDecoder.decode(bytes);
        return bytes;
    }

    /// <summary>
    /// The shipped items, products and shops, loaded anew as ConfigTableDataMgr hands them on (items
    /// first: a shop adds its products to their items).
    /// </summary>
    public static void ShopTables()
    {
        Singleton<ItemInformationManager>.instance.Clear();
        Singleton<ShopInformationManager>.instance.Clear();
        Singleton<ItemInformationManager>.instance.streamReader = Shipped("Item");
        ShopInformationManager shops = Singleton<ShopInformationManager>.instance;
        shops.ProductStreamReader = Shipped("Product");
        shops.NormalStreamReader = Shipped("Shop");
        shops.VIPStreamReader = Shipped("Vip_shop");
        shops.RiftStreamReader = Shipped("Rift_shop");
        shops.MarryStreamReader = Shipped("Marry_shop");
        shops.DisneyStreamReader = Shipped("Disney_shop");
        shops.BianShenStreamReader = Shipped("bianshen_shop");
    }

    /// <summary>
    /// A config table as BytesReader reads it, for a row that a test needs and the shipped tables
    /// lack: row count, field definitions (5 int, 2 byte, 0 string), then the rows.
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

    /// <summary>
    /// A scene's view as the engine applies it on the scene's load: the prefab file of
    /// tests/Game.Tests/Prefabs with more lines, made as the root named after the scene (Awake, OnEnable).
    /// </summary>
    public static GameObject Scene(string scene, string file, string more, [System.Runtime.CompilerServices.CallerFilePath] string source = "")
    {
        string text = System.IO.File.ReadAllText(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(source), "Prefabs", file)) + "\n" + more;
        System.Reflection.MethodInfo parse = typeof(GameObject).Assembly.GetType("UnityEngine.PrefabFile").GetMethod("Parse");
        GameObject view = (GameObject)UnityEngine.Object.Instantiate((GameObject)parse.Invoke(null, new object[] { text, scene, file }));
        view.name = scene;
        return view;
    }

    /// <summary>What a dance takes from the first scene: the role factory, and the shipped songs, dance
    /// moves, move paths and battle rows (loaded once, as ConfigTableDataMgr hands them on).</summary>
    public static void DanceTables()
    {
        UnityEngine.Object.Instantiate(Resources.LoadAssetAtPath<GameObject>("Assets/Scenes/RoleFactory.prefab"));
        foreach (string place in new[] { "Avatar_location_man", "Avatar_location_baby" })
            Singleton<GlobalManager>.instance.AddInformation(place, new GlobalManager.GlobalData { key = place, value = "0;0;0" });
        if (Singleton<DancePathManager>.instance.count > 0) return;
        Singleton<MusicInfoManager>.instance.streamReader = Shipped("SongInfo");
        Singleton<DanceListManager>.instance.streamReader = Shipped("Dance");
        Singleton<DancePathManager>.instance.streamReader = Shipped("Game_path");
        Singleton<DanceBattleCSVManager>.instance.streamReader = Shipped("DanceBattle_action");
        Singleton<DanceListManager>.instance.processData();
        Singleton<DancePathManager>.instance.processData();
    }

    /// <summary>Presses the dance keys of the note row on screen (clicks, as the player's hands give them),
    /// then the space key.</summary>
    public static void DanceKeys(string scene)
    {
        string[] names = { "up", "left", "down" };
        foreach (UISprite ball in GameObject.Find(scene).transform.Find("Notes/Panel/NoteGroup").GetComponentsInChildren<UISprite>())
            if (ball.name == "Ball") ConsoleDevice.Execute("click " + scene + "/Keyboard/" + Array.IndexOf(names, ball.spriteName));
        ConsoleDevice.Execute("click " + scene + "/Keyboard/Space");
    }

    /// <summary>A child object holding a component of the given type (a GameObject for GameObject).</summary>
    public static object Child(Type type)
    {
        GameObject child = new GameObject(type.Name);
        return type == typeof(GameObject) ? child : (object)child.AddComponent(type);
    }
}
