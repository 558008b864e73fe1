/*
 * Loads Star.bytes from the Data folder, passes its raw bytes to StarLevelManager and releases the
 * asset; OnDestroy releases it too in case the object goes away first.
 */
using UnityEngine;

public class StarLevelText : MonoBehaviour {

    private const string textName = "Star.bytes";

    void Start()
    {
        Singleton<AssetManager<TextAsset>>.instance.folder = "Data";
        Singleton<AssetManager<TextAsset>>.instance.LoadAsset(this, textName, OnTextLoadFinish);
    }

    void OnTextLoadFinish(TextAsset asset, params object[] args)
    {
        var text = asset;
        if (text != null)
        {
            Singleton<StarLevelManager>.instance.streamReader = text.bytes;
            text = null;

            Singleton<AssetManager<TextAsset>>.instance.Unload(textName, OnTextLoadFinish);
        }
    }

    void OnDestroy()
    {
        Singleton<AssetManager<TextAsset>>.instance.Unload(textName, OnTextLoadFinish);
    }
}
