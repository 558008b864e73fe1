using System.Collections;
using UnityEngine;

/// <summary>
/// The scene switch that SwitchSceneManager.LoadScene starts on AssetUpdate: the loading scene
/// (StatePreLoad) first, then the target scene's asset bundle (Scene/&lt;state&gt;.unity3d, when there
/// is one), its loading mask and dependencies, then the target level itself, and EndLoadScene.
/// </summary>
public static class Preload
{
    public delegate void OnIntoLoadingScene();

    /// <summary>
    /// Raised once the loading scene has been entered, before the target scene's assets load.
    /// </summary>
    public static event OnIntoLoadingScene IntoLoadingScene;

    public static IEnumerator LoadSceneYield()
    {
        SwitchSceneManager switchSceneManager = Singleton<SwitchSceneManager>.instance;
        string sceneName = switchSceneManager.GetCurStateName();

        HideSceneLoad.ShowScene = false;

        switchSceneManager.BeginLoadPreloadScene();
        yield return Application.LoadLevelAsync(Singleton<Config>.instance.statePreload);

        if (IntoLoadingScene != null)
        {
            IntoLoadingScene();
        }

        switchSceneManager.BeginLoadCurSceneAsset();

        // A scene kept in a bundle is made loadable by loading the bundle; a built-in scene has
        // none and loads by name.
        string relativePath = VersionConfig.stateFolder + sceneName + ".unity3d";
        string url = System.IO.File.Exists(VersionConfig.GetAssetRoot() + relativePath)
            ? "file:///" + VersionConfig.GetAssetRoot() + relativePath
            : VersionConfig.GetAssetRootStreaming() + relativePath;
        WWW www = new WWW(url);
        yield return www;
        AssetBundle sceneBundle = string.IsNullOrEmpty(www.error) ? www.assetBundle : null;

        SingletonBehaviour<AssetUpdate>.instance.LoadMask();
        SingletonBehaviour<AssetUpdate>.instance.LoadDependencies();
        while (SingletonBehaviour<AssetUpdate>.instance.waitingLoad > 0)
        {
            yield return null;
        }

        switchSceneManager.BeginLoadCurScene();
        yield return Application.LoadLevelAsync(sceneName);

        SingletonBehaviour<AssetUpdate>.instance.UnloadMask();
        if (sceneBundle != null)
        {
            sceneBundle.Unload(false);
        }
        www.Dispose();

        switchSceneManager.EndLoadScene();
    }
}
