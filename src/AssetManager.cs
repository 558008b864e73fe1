/*
 * Loads typed Unity objects from asset bundles by coroutine and shares each loaded bundle among
 * callers. Each entry's list of registered callbacks serves as its reference count. LoadAsset
 * creates one Asset entry per bundle+asset key and starts LoadAsync once for it, while every call
 * starts its own waiting coroutine that registers the caller's callback and fires it when the
 * entry is done. Unload removes a callback, and once none remain the entry is dropped and its
 * bundle released, deferred while a scene switch is busy or the load is still running.
 * AssetUpdate's waitingLoad and waitingUnload counters are raised and lowered around these loads
 * and unloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AssetManager<T> : Singleton<AssetManager<T>> where T : UnityEngine.Object
{
    /// <summary>
    /// Receives the loaded object, which is null after a failed load or on the preloaded font path,
    /// plus the args given to LoadAsset, passed through unchanged.
    /// </summary>
    public delegate void OnLoadFinish(T asset, params object[] args);

    /// <summary>
    /// One cached load; its callbacks count the current users, so its bundle is released only after
    /// every user has unloaded.
    /// </summary>
    public class Asset
    {
        public string name;
        public T asset;
        public AssetBundle assetBundle;
        /// <summary>
        /// Set by LoadAsync when the request ends, whether or not it succeeded, so waiters never
        /// hang on a failed load.
        /// </summary>
        public bool isDone;
        /// <summary>
        /// Each distinct caller callback appears once, and the length of its invocation list is the
        /// reference count that Unload checks.
        /// </summary>
        public OnLoadFinish onLoadFinishs;
        public bool IsWaitForUnload;

        static int i = 0;

        /// <summary>
        /// 有的地方，可能会Unload两次，可能是由于重复进入，导致了该object目前已经是空的了。
        /// 所以会判断下。
        /// </summary>
        /// <param name="onLoadFinish"></param>
        public void Unload(OnLoadFinish onLoadFinish)
        {
            if (this.onLoadFinishs == null || this.onLoadFinishs.GetInvocationList().Length == 0)
            {
                return;
            }

            // Removing a callback that was never added leaves the list unchanged, and Unload then
            // does nothing while other callbacks remain.
            this.onLoadFinishs -= onLoadFinish;

            this.Unload();
        }

        public void Unload()
        {
            // Release goes ahead only when no callbacks remain; otherwise other users still hold
            // the entry and the call does nothing.
            if (this.onLoadFinishs == null || this.onLoadFinishs.GetInvocationList().Length == 0)
            {

                // While a scene switch is busy or LoadAsync has not finished, release is deferred
                // to a coroutine, but only if AssetUpdate exists and is active so the coroutine
                // can run.
                if ((!Singleton<SwitchSceneManager>.instance.IsIdle() || !isDone)
                    && SingletonBehaviour<AssetUpdate>.instance != null && SingletonBehaviour<AssetUpdate>.instance.gameObject.activeInHierarchy)
                {
                    SingletonBehaviour<AssetUpdate>.instance.StartCoroutine(this.WaitForUnload(this.name));
                }
                else
                {
                    // The entry leaves the cache first, so a later LoadAsset for this key creates
                    // a fresh entry and a still-waiting LoadAsset coroutine exits without a
                    // callback.
                    Singleton<AssetManager<T>>.instance._assets.Remove(this.name);

                    if (assetBundle != null)
                    {
                        UnloadBundle();
                    }
                    else if (SingletonBehaviour<AssetUpdate>.instance != null && SingletonBehaviour<AssetUpdate>.instance.gameObject.activeInHierarchy)
                    {
                        SingletonBehaviour<AssetUpdate>.instance.StartCoroutine(this.UnloadUnusedAssets());
                    }
                    else
                    {
                        Resources.UnloadUnusedAssets();
                    }
                }
            }
        }
        /// <summary>
        /// Polls every frame until the scene switch is idle and the load has finished, then retries
        /// the release.
        /// </summary>
        IEnumerator WaitForUnload(string name)
        {
            while (!Singleton<SwitchSceneManager>.instance.IsIdle() || !isDone)
            {
                yield return 1;
            }

            // If the cache still maps the name to this very entry, Unload runs again and rechecks
            // callbacks, so a caller that registered in the meantime keeps it alive; if the entry
            // was removed or replaced, only this object's bundle is freed.
            if (Singleton<AssetManager<T>>.instance._assets.ContainsKey(name) && Singleton<AssetManager<T>>.instance._assets[name] == this)
            {
                Singleton<AssetManager<T>>.instance._assets[name].Unload();
            }
            else if (assetBundle != null)
            {
                UnloadBundle();
            }
        }

        /// <summary>
        /// Requires a non-null assetBundle, which callers check. Unload(true) also destroys objects
        /// loaded from the bundle, but a UIFont passes false so its objects are kept; nulling the
        /// field prevents a second release.
        /// </summary>
        public void UnloadBundle()
        {
            bool isWithAsset = !(asset is UIFont);
            assetBundle.Unload(isWithAsset);
            assetBundle = null;
        }

        IEnumerator UnloadUnusedAssets()
        {
            SingletonBehaviour<AssetUpdate>.instance.waitingUnload++;

            yield return 1; // wait until this frame end.

            SingletonBehaviour<AssetUpdate>.instance.waitingUnload--;
        }

        /// <summary>
        /// 强制卸载，可无视依赖引用
        /// </summary>
        public void UnloadImmediately()
        {
            // With every callback dropped, Unload skips the reference check, and other users'
            // pending callbacks will not fire.
            this.onLoadFinishs = null;
            this.Unload();
        }


    }

    /// <summary>
    /// Entries are removed when released; LoadAsync and the waiting coroutines check whether their
    /// entry is still the one stored here.
    /// </summary>
    private Dictionary<string, Asset> _assets = new Dictionary<string, Asset>();
    /// <summary>
    /// Prepended to the bundle path; the values "Font" and "Atlas" also select special loading
    /// rules.
    /// </summary>
    public string folder;

    public Asset this[string name]
    {
        get
        {
            // A name without "+" is doubled to match the single-name LoadAsset overload, e.g.
            // "Icon" becomes "Icon+Icon"; null when nothing is cached.
            name = name.Contains("+") ? name : name + "+" + name;
            return _assets.ContainsKey(name) ? _assets[name] : null;
        }
    }

    public void LoadAsset(MonoBehaviour monoBehaviour, string name, OnLoadFinish onLoadFinish, params object[] args)
    {
        this.LoadAsset(monoBehaviour, name, name, onLoadFinish, args);
    }

    /// <summary>
    /// load asset in bundle.
    /// </summary>
    /// <param name="bundleName"></param>
    /// <param name="assetName"></param>
    /// <param name="onLoadFinish"></param>
    public void LoadAsset(MonoBehaviour monoBehaviour, string bundleName, string assetName, OnLoadFinish onLoadFinish, params object[] args)
    {
        // Coroutines run on AssetUpdate when it exists, so they keep running if the caller is
        // destroyed; otherwise they run on the caller.
        MonoBehaviour holder = SingletonBehaviour<AssetUpdate>.instance == null ? monoBehaviour : SingletonBehaviour<AssetUpdate>.instance;

        // A font already held in AssetUpdate's fonts needs no bundle: the callback gets null once
        // pending loads finish.
        if (folder == "Font" && SingletonBehaviour<AssetUpdate>.instance != null && SingletonBehaviour<AssetUpdate>.instance.fonts.ContainsKey(assetName))
        {
            holder.StartCoroutine(this.LoadFont(monoBehaviour, onLoadFinish, args));
        }
        else
        {
            string name = bundleName + "+" + assetName;

            // Only the first request for a key creates the entry and starts the download; later
            // requests just wait on it.
            if (!_assets.ContainsKey(name))
            {
                _assets[name] = new Asset();
                _assets[name].name = name;
                _assets[name].isDone = false; //LoadAsync逆程已结束

                if (SingletonBehaviour<AssetUpdate>.instance != null)
                {
                    SingletonBehaviour<AssetUpdate>.instance.waitingLoad++;
                }

                holder.StartCoroutine(this.LoadAsync(bundleName, assetName));
            }

            // Every request gets its own coroutine, so each caller is called back separately.
            holder.StartCoroutine(this.LoadAsset(name, onLoadFinish, args));
        }
    }

    /// <summary>
    /// Waits one extra frame when fontSync is set and then until no bundle loads are pending, and
    /// skips the callback if the caller has been destroyed, which Unity's null comparison reports.
    /// </summary>
    IEnumerator LoadFont(MonoBehaviour monoBehaviour, OnLoadFinish onLoadFinish, params object[] args)
    {
        if (Singleton<GlobalManager>.instance.fontSync)
        {
            yield return 1;
        }
        while (SingletonBehaviour<AssetUpdate>.instance.waitingLoad != 0)
        {
            yield return 1;
        }

        if (monoBehaviour != null)
        {
            onLoadFinish(null, args);
        }
    }

    IEnumerator LoadAsset(string name, OnLoadFinish onLoadFinish, params object[] args)
    {
        // Registering before waiting is what adds the reference, so an Unload during the load sees
        // this caller; the Contains check keeps a repeat request from counting twice.
        if (!(_assets[name].onLoadFinishs != null && _assets[name].onLoadFinishs.GetInvocationList().Contains(onLoadFinish)))
        {
            _assets[name].onLoadFinishs += onLoadFinish;
        }
        //如果还没有加载完
        while (_assets.ContainsKey(name) && !_assets[name].isDone)
        {
            yield return 1;
        }


        // The entry was unloaded while loading, so there is no one to call back.
        if (!_assets.ContainsKey(name))
        {
            yield break;
        }

        //回调可能出错，提前增加引用
        if (_assets[name].onLoadFinishs != null && _assets[name].onLoadFinishs.GetInvocationList().Contains(onLoadFinish))
        {
            try
            {
                onLoadFinish(_assets[name].asset, args);
            }
            catch (Exception e)
            {
                Singleton<LogManager>.instance.DebugLogException(e);
            }
        }

        yield break;
    }

    IEnumerator LoadAsync(string bundleName, string assetName)
    {
        // Captured now because Unload may remove or replace the cache slot before the download
        // finishes.
        string name = bundleName + "+" + assetName;
        Asset entry = _assets[name];

        string activityPath = VersionConfig.GetDataPath();

        // E.g. folder "Atlas" and bundle "Common" give "Atlas/Common.unity3d"; collapsing "//"
        // covers a folder that already ends with a slash.
        string relativePath = bundleName + ".unity3d";
        if (folder != string.Empty)
        {
            relativePath = folder + "/" + relativePath;
        }
        relativePath = relativePath.Replace("//", "/");

        // Atlas bundles named "Activity_..." come from the data path; others come from the asset
        // root if the file exists there, else from the streaming root.
        string url = (folder == "Atlas" && bundleName.StartsWith("Activity_"))
                          ? "file:///" + activityPath + relativePath

                          : System.IO.File.Exists(VersionConfig.GetAssetRoot() + relativePath)
                                ? "file:///" + VersionConfig.GetAssetRoot() + relativePath
                                : VersionConfig.GetAssetRootStreaming() + relativePath;

        using (WWW www = new WWW(url))
        {
            yield return www;

            // On any error the asset stays null, yet the entry is still marked done below, so
            // waiters receive null.
            if (string.IsNullOrEmpty(www.error))
            {
                if (www.isDone)
                {
                    if (www.assetBundle != null)
                    {
                        if (folder == "Font")
                        {
                            // Font bundles load all their objects before the named one is picked
                            // out.
                            www.assetBundle.LoadAll();
                        }

                        entry.asset = www.assetBundle.Load(assetName, typeof(T)) as T;
                        entry.assetBundle = www.assetBundle;
                    }
                }
            }
        }

        entry.isDone = true;

        if (SingletonBehaviour<AssetUpdate>.instance != null)
        {
            SingletonBehaviour<AssetUpdate>.instance.waitingLoad--;
        }

        // If the entry was unloaded during the download, nothing will release this bundle later,
        // so it is freed here.
        if (entry.assetBundle != null && !(_assets.ContainsKey(name) && _assets[name] == entry))
        {
            entry.UnloadBundle();
        }
    }

    public void Unload(string name, OnLoadFinish onLoadFinish)
    {
        this.Unload(name, name, onLoadFinish);
    }

    public void Unload(string bundleName, string assetName, OnLoadFinish onLoadFinish)
    {
        string name = bundleName + "+" + assetName;

        if (_assets.ContainsKey(name))
        {
            // Drops one reference; the bundle is freed only when the last callback goes.
            _assets[name].Unload(onLoadFinish);
        }
    }

    public void UnloadAll()
    {
        // Keys are copied because each UnloadImmediately can remove its own key during the loop.
        foreach (string key in new List<string>(_assets.Keys))
        {
            if (_assets.ContainsKey(key))
            {
                _assets[key].UnloadImmediately();
            }
        }
        // Also drops entries whose release was deferred; their WaitForUnload then finds them gone
        // and frees only the bundle.
        _assets.Clear();
    }


    public void UnLoadWaiting()
    {
    }

    public void DebugLog()
    {

        // GUILayout works only inside OnGUI, so this must be called from there; it shows the type
        // and entry count, and Watch logs every key.
        GUI.color = Color.red;
        GUILayout.Label(typeof(T).ToString() + ":" + _assets.Count);

        if (GUILayout.Button("Watch"))
        {
            foreach (Asset asset in _assets.Values)
            {
                Singleton<LogManager>.instance.DebugLogError(asset.name);
            }
        }
    }
}
