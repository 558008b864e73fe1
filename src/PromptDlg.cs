using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The short prompt popup. Each call loads the "Prefabs/PanelReward" prefab (folder "Data") through
/// AssetManager, places a copy under the given parent (by default the "Prompt"-tagged object) and
/// writes the text into its label; the prefab's own tween ends in PanelReward.Close, which destroys
/// it. The last text shown is kept in text.
/// </summary>
public class PromptDlg
{
    public delegate void OnPromptShow(GameObject prompt);

    const float Default_Y = 90f;
    const string Prompt_Tag = "Prompt";

    private static PromptDlg instance;
    public static PromptDlg getInstance
    {
        get
        {
            if (instance == null)
            {
                instance = new PromptDlg();
            }
            return instance;
        }
    }

    private List<GameObject> _gameObjects = new List<GameObject>();

    /// <summary>
    /// The prompts placed so far that still exist.
    /// </summary>
    public IEnumerable<GameObject> gameObjects
    {
        get
        {
            _gameObjects.RemoveAll(go => go == null);
            return _gameObjects;
        }
    }

    /// <summary>
    /// The text of the last prompt asked for.
    /// </summary>
    public string text { get; private set; }

    public void initSimple(string text, float z = -250f)
    {
        init(text, new Vector3(0f, Default_Y, z), GameObject.FindWithTag(Prompt_Tag));
    }

    public void initSimple(LanguageKey key, float z = -250f)
    {
        initSimple(UserMgr.getInstance.languageReader[key], z);
    }

    public void initSimple(string text, string layerName)
    {
        init(text, new Vector3(0f, Default_Y, -250f), GameObject.FindWithTag(Prompt_Tag), 0, 0, layerName);
    }

    public void initSimpleByTag(LanguageKey key, float z = -250f)
    {
        initSimple(key, z);
    }

    public void initSimpleWithParams(LanguageKey key, params object[] args)
    {
        initSimple(string.Format(UserMgr.getInstance.languageReader[key], args));
    }

    /// <summary>
    /// Shows text at position (local to parent; z orders it in front) offset by (0, offsetY, depth).
    /// layerName, when given, moves the prompt to that layer. onShow gets the placed prompt.
    /// A prompt still standing after lifeTime seconds is destroyed (int.MaxValue: only its tween
    /// closes it); onlyOne removes the earlier prompts first.
    /// </summary>
    public void init(string text, Vector3 position, GameObject parent, int depth = 0, int offsetY = 0, string layerName = null, OnPromptShow onShow = null, int lifeTime = int.MaxValue, bool onlyOne = false)
    {
        this.text = text;
        Singleton<LogManager>.instance.DebugLog("Prompt: " + text);

        AssetManager<GameObject>.instance.folder = "Data";
        AssetManager<GameObject>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, "Prefabs/PanelReward", "PanelReward", OnPanelLoadFinish,
            text, position + new Vector3(0f, offsetY, depth), parent, layerName, onShow, lifeTime, onlyOne);
    }

    public void OnPanelLoadFinish(GameObject asset, params object[] objs)
    {
        if (asset == null || objs == null || objs.Length < 7)
        {
            return;
        }

        string text = (string)objs[0];
        Vector3 position = (Vector3)objs[1];
        GameObject parent = objs[2] as GameObject;
        string layerName = objs[3] as string;
        OnPromptShow onShow = objs[4] as OnPromptShow;
        int lifeTime = (int)objs[5];
        bool onlyOne = (bool)objs[6];

        if (onlyOne)
        {
            foreach (GameObject go in gameObjects)
            {
                Object.Destroy(go);
            }
            _gameObjects.Clear();
        }

        GameObject prompt = (GameObject)Object.Instantiate(asset);
        if (parent != null)
        {
            prompt.transform.parent = parent.transform;
        }
        prompt.transform.localPosition = position;
        prompt.transform.localScale = Vector3.one;

        UILabel label = prompt.GetComponentInChildren<UILabel>();
        if (label != null)
        {
            label.text = text;
        }

        if (!string.IsNullOrEmpty(layerName))
        {
            CommonUtil.ChangeLayer(prompt.transform, LayerMask.NameToLayer(layerName));
        }

        if (lifeTime != int.MaxValue)
        {
            Object.Destroy(prompt, lifeTime);
        }

        _gameObjects.Add(prompt);

        if (onShow != null)
        {
            onShow(prompt);
        }
    }
}
