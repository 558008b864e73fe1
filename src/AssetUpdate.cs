/*
 * Keeps per-scene asset dependencies loaded through AssetManager and caches the loaded fonts,
 * atlases and prefabs in dictionaries keyed by path. Each dependency array is indexed by the
 * integer value of SwitchSceneManager's current or last state, and each entry is a
 * semicolon-separated list of asset paths. On a scene change, LoadDependencies unloads paths that
 * only the last state listed and loads paths that only the current state lists, and the load
 * callbacks fill the caches. Update does deferred work: it preloads named fonts when preload is
 * set and calls Resources.UnloadUnusedAssets once waitingUnload drops to zero. OnDestroy releases
 * fonts, tracked instances and the current state's dependencies.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class AssetUpdate : SingletonBehaviour<AssetUpdate>
{
    #region internal dependency file

    /// <summary>
    /// One atlas path per scene state index. An empty entry, or a state past the array's end, means
    /// that state loads no mask.
    /// </summary>
    [SerializeField]
    private string[] loadingMasks = new string[39];

    //平时没用的资产依赖，在当前场景会用到
    [SerializeField]
    private string[] atlasDependencies = new string[39];

    /// <summary>
    /// Semicolon-separated prefab paths per scene state, loaded from the "Data" folder into
    /// _gameObjects.
    /// </summary>
    [SerializeField]
    private string[] gameObjectDependencies = new string[39];

    /// <summary>
    /// Same layout as gameObjectDependencies but loaded from "EffectPrefab". It shares the
    /// _gameObjects cache, so a path listed in both arrays ends up as one entry.
    /// </summary>
    [SerializeField]
    private string[] effectDependencies = new string[39];
    #endregion

    /// <summary>
    /// Start registers these inspector-assigned fonts in fonts under each object's name.
    /// </summary>
    [SerializeField]
    private UIFont[] preloadFonts;
    /// <summary>
    /// Loaded from the "Font" folder on the first Update after preload is set, and unloaded again
    /// in OnDestroy.
    /// </summary>
    [SerializeField]
    private string[] preloadFontNames;
    [HideInInspector]
    public Dictionary<string, UIFont> fonts = new Dictionary<string, UIFont>();
    [HideInInspector]
    public Dictionary<string, UIAtlas> atlases = new Dictionary<string, UIAtlas>();
    /// <summary>
    /// Loaded prefabs keyed by their full dependency path. OnGameObjectLoadFinish fills it and
    /// LoadGameoObject instantiates from it.
    /// </summary>
    private Dictionary<string, GameObject> _gameObjects = new Dictionary<string, GameObject>();
    /// <summary>
    /// Instances made by LoadGameoObject. OnDestroy destroys them, and LoadGameObjectDependencies
    /// prunes entries that are already destroyed.
    /// </summary>
    private List<GameObject> _gameObjectInstances = new List<GameObject>();
    [HideInInspector]
    public string version;
	[HideInInspector]
    public bool preload;
	[HideInInspector]
    public int waitingLoad;
    private bool _BGMusicLoading;
    private GameObject _BGMusic;
    private bool _musicLoading;
    private string _musicName;
    private AudioSource _audioSource;
    private bool _unloadUnusedAssets;
    private int _waitingUnload;

    public Dictionary<string, GameObject> gameObjects
    {
        get
        {
            return _gameObjects;
        }
    }
    public string versionCode
    {
        get
        {
            return version;
        }
    }
    public string bgMusicName
    {
        get
        {
            return _musicName;
        }
    }
    public AudioSource bgAudioSource
    {
        get
        {
            return _audioSource;
        }
    }
    public int waitingUnload
    {
        set
        {
            // Flags an unload only when the count changes to zero, as on the last step of 2→1→0.
            // Assigning 0 when it is already 0 sets the flag to false.
            _unloadUnusedAssets = _waitingUnload != value && value == 0;
            _waitingUnload = value;
        }
        get
        {
            return _waitingUnload;
        }
    }

    private void Start()
    {
        foreach(UIFont font in preloadFonts)
        {
            // Later loads from OnFontLoadFinish overwrite these entries when the requested name
            // matches.
            fonts[font.name] = font;
        }
    }
    private void Update()
    {
        if (preload)
        {
            // The folder is set on the shared AssetManager instance before the loads are queued.
            AssetManager<UIFont>.instance.folder = "Font";

            foreach (string name in preloadFontNames)
            {
                // The requested name is passed as the callback argument, so the cache is keyed by
                // that name rather than by the loaded asset's own name.
                AssetManager<UIFont>.instance.LoadAsset(this, name, OnFontLoadFinish, name);
            }

            // Clearing the flag makes this a one-shot. Set preload again to reload the fonts.
            preload = false;
        }

        if(_unloadUnusedAssets)
        {
            // Runs at most once per frame, after the waitingUnload setter has flagged it.
            Resources.UnloadUnusedAssets();
            LogManager.instance.DebugLogWarning("UnloadUnusedAssets");
            _unloadUnusedAssets = false;
        }
    }
    private void OnGUI()
    {
    }

    private void OnDestroy()
    {
        // Destroys the prompt dialog's objects and releases its PanelReward prefab before this
        // object releases its own assets.
        if(PromptDlg.getInstance != null)
        {
            foreach(GameObject item in PromptDlg.getInstance.gameObjects)
            {
                if(item != null)
                {
                    DestroyImmediate(item);
                }
            }

            AssetManager<GameObject>.instance.Unload("Prefabs/PanelReward", "PanelReward", PromptDlg.getInstance.OnPanelLoadFinish);
        }

        foreach (string name in preloadFontNames)
        {
            // Unload is given the same callback that was passed to LoadAsset for this font.
            AssetManager<UIFont>.instance.Unload(name, OnFontLoadFinish);
        }

        foreach (GameObject go in _gameObjectInstances)
        {
            if (go != null)
            {
                DestroyImmediate(go);
            }
        }

        // Only the current state's lists are released here. Paths needed only by earlier states
        // were already unloaded by LoadDependencies if it ran on each switch.
        UnloadDependencies<UIAtlas>(atlasDependencies, OnAtlasLoadFinish);
        UnloadDependencies<GameObject>(gameObjectDependencies, OnGameObjectLoadFinish);
        UnloadDependencies<GameObject>(effectDependencies, OnGameObjectLoadFinish);
    }

    private void OnFontLoadFinish(UIFont asset, params object[] args)
    {
        // args[0] is the requested font name passed in Update. Unlike the other callbacks, this
        // one does not check args.
        fonts[(string)args[0]] = asset;
    }

    private void OnAtlasLoadFinish(UIAtlas asset, params object[] args)
    {
        if(args != null && args.Length > 0)
        {
            atlases[(string)args[0]] = asset;
        }
    }
    private void OnGameObjectLoadFinish(GameObject asset, params object[] args)
    {
        if (args != null && args.Length > 0)
        {
            _gameObjects[(string)args[0]] = asset;
        }
    }

    public GameObject LoadGameoObject(string assetName, GameObject parent, bool adjustDepth = false)
    {
        // The key is the full dependency path. A prefab that is not yet loaded, or not listed for
        // the current state, makes the dictionary lookup throw KeyNotFoundException.
        GameObject go = Resource.LoadGameObject(_gameObjects[assetName], parent, adjustDepth);
        _gameObjectInstances.Add(go);
        return go;
    }

    public void LoadMask()
    {
        int state = (int)SwitchSceneManager.instance.GetCurState();
        string loadingMask = loadingMasks.Length > state ? loadingMasks[state] : null;

        if (!string.IsNullOrEmpty(loadingMask))
        {
            AssetManager<UIAtlas>.instance.folder = "Atlas";
            // The asset name is the text after the last "/": "A/B/Mask" gives "Mask". With no "/",
            // LastIndexOf returns -1 and the whole path is used.
            string assetName = loadingMask.Substring(loadingMask.LastIndexOf("/") + 1);
            AssetManager<UIAtlas>.instance.LoadAsset(this, loadingMask, assetName, OnAtlasLoadFinish, loadingMask);
        }
    }
    public void UnloadMask()
    {
        int state = (int)SwitchSceneManager.instance.GetCurState();
        string loadingMask = loadingMasks.Length > state ? loadingMasks[state] : null;

        if (!string.IsNullOrEmpty(loadingMask))
        {
            // The cache entry is removed before the atlas is unloaded.
            atlases.Remove(loadingMask);
            string assetName = loadingMask.Substring(loadingMask.LastIndexOf("/") + 1);
            AssetManager<UIAtlas>.instance.Unload(loadingMask, assetName, OnAtlasLoadFinish);
        }
    }
    /// <summary>
    /// Relies on SwitchSceneManager already reporting the new state as current and the previous
    /// state as last.
    /// </summary>
    public void LoadDependencies()
    {
        LoadAtlasDependencies();
        LoadGameObjectDependencies();
    }
    public void LoadAtlasDependencies()
    {
        LoadDependencies<UIAtlas>("Atlas", atlasDependencies, OnAtlasLoadFinish);
    }

    public void LoadGameObjectDependencies()
    {
        LoadDependencies<GameObject>("Data", gameObjectDependencies, OnGameObjectLoadFinish);
        LoadDependencies<GameObject>("EffectPrefab", effectDependencies, OnGameObjectLoadFinish);
        // Unity's null check also matches destroyed objects, so instances destroyed by other code
        // are dropped here.
        _gameObjectInstances.RemoveAll(obj => obj == null);
    }
    /// <summary>
    /// Diffs the last and current state's lists. For last "A;B" and current "B;C", A is unloaded, C
    /// is loaded and B is left alone.
    /// </summary>
    private void LoadDependencies<T>(string foloder, string[] dependencies, AssetManager<T>.OnLoadFinish onLoadFinish) where T : UnityEngine.Object
    {
        int lastState = (int)SwitchSceneManager.instance.GetLastState();
        int curState = (int)SwitchSceneManager.instance.GetCurState();
        string lastDependency = dependencies.Length > lastState ? dependencies[lastState] : null;
        string curDependency = dependencies.Length > curState ? dependencies[curState] : null;
        string[] lastDependencies = string.IsNullOrEmpty(lastDependency) ? null : lastDependency.Split(';');
        string[] curDependencies = string.IsNullOrEmpty(curDependency) ? null : curDependency.Split(';');

        if (lastDependencies != null)
        {
            foreach(string value in lastDependencies)
            {
                if(curDependencies != null && curDependencies.Contains(value))
                {
                    continue;
                }

                string assetName = value.Substring(value.LastIndexOf("/") + 1);
                AssetManager<T>.instance.Unload(value, assetName, onLoadFinish);
            }
        }

        if (curDependencies != null)
        {
            foreach (string value in curDependencies)
            {
                if(lastDependencies != null && lastDependencies.Contains(value))
                {
                    continue;
                }

                // The folder is reassigned before every load because the manager instance holds a
                // single folder value.
                AssetManager<T>.instance.folder = foloder;
                string assetName = value.Substring(value.LastIndexOf("/") + 1);
                // The full path is passed as the callback argument, so the caches are keyed by
                // path.
                AssetManager<T>.instance.LoadAsset(this, value, assetName, onLoadFinish, value);
            }
        }
    }

    private void UnloadDependencies<T>(string[] dependencies, AssetManager<T>.OnLoadFinish onLoadFinish) where T : UnityEngine.Object
    {
        int curState = (int)SwitchSceneManager.instance.GetCurState();
        // A state past the array's end, or an empty entry, unloads nothing.
        string curDependency = dependencies.Length > curState ? dependencies[curState] : null;
        string[] curDependencies = string.IsNullOrEmpty(curDependency) ? null : curDependency.Split(';');

        if (curDependencies != null)
        {
            foreach (string value in curDependencies)
            {
                string assetName = value.Substring(value.LastIndexOf("/") + 1);
                AssetManager<T>.instance.Unload(value, assetName, onLoadFinish);
            }
        }
    }
}
