/*
 * Keeps one 3D room scene instantiated for the current room type and item ID. RefreshScene maps
 * the pair to an asset name, destroys the previous instance and asks the shared AssetManager to
 * load the new asset from the Scene3D folder. OnSceneLoadFinish then instantiates it and hands its
 * transform to the caller's callback. Repeat calls with the same pair reuse the existing instance.
 * Destroying the component unloads the last asset name.
 */
using UnityEngine;

public class RoomScene : MonoBehaviour
{
    public delegate void OnLoadGameObject(Transform sceneTrans);

    /// <summary>
    /// These start values mean the first RefreshScene with a known room type always loads.
    /// </summary>
    ROOM_TYPE m_CurRoomType = ROOM_TYPE.UNKNOW;
    int m_ItemID = -1;

    string m_SceneName;
    GameObject m_SceneObj;

    void OnDestroy()
    {
        UnloadScene();
    }

    string GetSceneName(ROOM_TYPE roomType, int itemID = 0)
    {
        string name = string.Empty;
        if ( roomType == ROOM_TYPE.GENERAL )
        {
            name = "lovegirl_waitingroom";
        }
        else if ( roomType == ROOM_TYPE.WEDDING )
        {
            name = "weddinghall";
            // A nonzero item ID replaces the wedding hall name entirely, so item 5 loads asset
            // "5".
            if ( itemID != 0 ) name = itemID.ToString();
        }
        else if ( roomType == ROOM_TYPE.VIP )
        {
            name = "wscene";
        }
        else if ( roomType == ROOM_TYPE.SUPERGROUP )
        {
            // Item 3 gives SuperGroup3; unmatched types return an empty name.
            name = "SuperGroup" + itemID;
        }
        return name;
    }

    public void RefreshScene(ROOM_TYPE roomType, int itemID, OnLoadGameObject loadObj = null)
    {
        if ( roomType == ROOM_TYPE.UNKNOW )
        {
            return;
        }
        if ( m_CurRoomType != roomType || m_ItemID != itemID )
        {
            m_ItemID = itemID;
            if ( m_SceneObj != null )
            {
                DestroyImmediate(m_SceneObj);
                Singleton<AssetManager<GameObject>>.instance.Unload(m_SceneName, OnSceneLoadFinish);
            }
            m_CurRoomType = roomType;
            m_SceneName = GetSceneName(roomType, itemID);
            Singleton<AssetManager<GameObject>>.instance.folder = "Scene3D";
            Singleton<AssetManager<GameObject>>.instance.LoadAsset(this, m_SceneName, OnSceneLoadFinish, loadObj);
        }
        else
        {
            // A call before the first load finishes, or after a failed load, finds m_SceneObj
            // null here and skips the callback.
            if (loadObj != null && m_SceneObj != null)
                loadObj(m_SceneObj.transform);
        }
    }

    void OnSceneLoadFinish(GameObject asset, params System.Object[] args)
    {
        // Expects args[0] to be the delegate passed to LoadAsset, and reads it before the null
        // check.
        OnLoadGameObject loadObj = (OnLoadGameObject)args[0];
        if ( asset == null )
        {
            return;
        }
        m_SceneObj = (GameObject)Instantiate(asset);
        if ( loadObj != null )
        {
            loadObj(m_SceneObj.transform);
        }
    }

    void UnloadScene()
    {
        Singleton<AssetManager<GameObject>>.instance.Unload(m_SceneName, OnSceneLoadFinish);
    }
}
