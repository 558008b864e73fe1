using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// A running game for the tests: a fresh scene holding the first scene's persistent objects, fresh
// data stores, empty event hubs and a logged-in player; and replies built as the server sends them.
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

    static IEnumerable<object> Flatten(object[] fields)
    {
        return fields.SelectMany(f => f is object[] nested ? Flatten(nested) : new[] { f });
    }
}
