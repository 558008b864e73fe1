// The host's part of the start, as Unity's player does it: the engine points at data/ (Application.DataRoot
// finds it), the first scene StateUpdate is loaded and its persistent objects are made: GameMainControl,
// AssetUpdate, PatchDownloadCtrl, PlatformListener, the object named and tagged "NetControl" holding
// NetControl and Msg, RoleFactory (the roles the views show) and ChatControl (the chat replies, by name).
// An object whose view has a file, data/Scenes/<name>.prefab, is made from it.
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Host
{
    public static void Start()
    {
        Application.LoadLevel("StateUpdate");
        Engine.Frame();
        Make("GameMainControl", typeof(GameMainControl));
        Make("AssetUpdate", typeof(AssetUpdate));
        Make("PatchDownloadCtrl", typeof(PatchDownloadCtrl));
        Make("PlatformListener", typeof(PlatformListener));
        Make("NetControl", typeof(NetControl), typeof(Msg)).tag = "NetControl";
        Make("RoleFactory", typeof(RoleFactory));
        Make("ChatControl", typeof(ChatControl));
    }

    static GameObject Make(string name, params Type[] components)
    {
        GameObject view = Resources.LoadAssetAtPath<GameObject>("Assets/Scenes/" + name + ".prefab");
        GameObject go = view != null ? (GameObject)Object.Instantiate(view) : new GameObject(name);
        go.name = name;
        foreach (Type t in components)
            if (go.GetComponent(t) == null) go.AddComponent(t);
        return go;
    }
}
