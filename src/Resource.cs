/*
 * Locates an asset from resourcePath in two ways. resource loads it directly from
 * Assets/Resources_Output, and bundle asks the AssetManager singleton for it and fills a Bundle
 * when the callback arrives. Both strip the extension, append "_Pad" to names listed in padDialog
 * on pad-shaped screens, and reload when the path changes. The static LoadGameObject overloads
 * instantiate under a parent, keep the prefab's local transform and can shift widget depths.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

/// <summary>
/// 弹窗，一个组件至少要有两个节点：
/// 1.节点充当父节点，将节点的popup脚本的resource属性赋值；
/// 2.节点充当孩子节点，其他节点归弹窗父节点管理；该节点添上PopupClose脚本，控制弹窗的关闭，用来调用CLosePopup方法；
/// 对弹窗做个实例，说明弹窗的使用方法；
/// 1.将弹窗实例拖到Resources_Output下面，并新建一个节点赋值给客户端；
/// 2.新建一个按钮，将popup和panelclose脚本加载到该节点，将脚本的resourcepath设置为弹窗界面的资源路径；
/// 3.运行客户端，弹窗界面就显示出来了；
/// 4.关闭弹窗：在弹窗界面添加一个节点，将该节点添加panelclose脚本，将panelclose的OnClick()事件与自身脚本的CLosePopup绑定即可
/// </summary>
[AddComponentMenu("UI/Resource/Resource")]
public class Resource : MonoBehaviour
{
    /// <summary>
    /// Filled in by OnBundleLoadFinish; isDone stays false until the callback runs.
    /// </summary>
    public class Bundle
    {
        public GameObject resource;
        public string name;
        public bool isDone;
    }

    public bool dynamicLoading; //是否动态加载

    public string resourcePath; //资源路径

    public Type resourceType = typeof(GameObject);
    Object _resource;
    Bundle _bundle;

    public static string strPadResEndWith
    {
        get { return "_Pad"; }
    }

    /// <summary>
    /// For "UI/Shop.prefab" the slash is at 2 and the dot at 7, giving "UI/Shop". If that path is
    /// listed in padDialog on a pad screen, the result becomes "UI/Shop_Pad", and the cache is kept
    /// only while its name equals "Shop_Pad".
    /// </summary>
    public Object resource
    {
        get
        {
            //获取资源path
            int slash = resourcePath.LastIndexOf("/");
            int dot = resourcePath.LastIndexOf(".");
            string filename = dot > slash ? resourcePath.Substring(0, dot) : resourcePath;
            //获取文件名
            if (IsPadPlatform())
            {
                string[] dialogs = Singleton<GlobalManager>.instance.padDialog.Split(';');
                if (Array.IndexOf(dialogs, filename) != -1)
                {
                    filename += strPadResEndWith;
                }
            }
            string assetName = filename.Substring(filename.LastIndexOf("/") + 1);
            if (_resource != null && _resource.name != assetName)
            {
                _resource = null;
            }
            if (_resource == null)
            {
                //实际调用Resource.Load()
                _resource = Load(filename, resourceType); 
            }
            return _resource;
        }
    }

    /// <summary>
    /// Unlike resource, the cache is compared against the full extension-stripped path, and a
    /// changed path unloads the old bundle before requesting the new one under the "Data" folder.
    /// </summary>
    public Bundle bundle
    {
        get
        {
            int slash = resourcePath.LastIndexOf("/");
            int dot = resourcePath.LastIndexOf(".");
            string filename = dot > slash ? resourcePath.Substring(0, dot) : resourcePath;
            if (Screen.width * Singleton<GlobalManager>.instance.padResolutionHeight <= Singleton<GlobalManager>.instance.padResolutionWidth * Screen.height)
            {
                string[] dialogs = Singleton<GlobalManager>.instance.padDialog.Split(';');
                if (Array.IndexOf(dialogs, filename) != -1)
                {
                    filename += "_Pad";
                }
            }
            string assetName = filename.Substring(filename.LastIndexOf("/") + 1);
            if (_bundle != null && _bundle.name != filename)
            {
                UnloadBundle();
            }
            if (_bundle == null)
            {
                _bundle = new Bundle();
                _bundle.name = filename;
                Singleton<AssetManager<GameObject>>.instance.folder = "Data";
                Singleton<AssetManager<GameObject>>.instance.LoadAsset(this, filename, assetName, OnBundleLoadFinish);
            }
            return _bundle;
        }
    }

    /// <summary>
    /// True only between a request and its callback.
    /// </summary>
    public bool isLoading
    {
        get
        {
            return _bundle != null && !_bundle.isDone;
        }
    }

    void OnDestroy()
    {
    }

    void OnBundleLoadFinish(GameObject asset, object[] args)
    {
        _bundle.resource = asset;
        _bundle.isDone = true;
    }

    /// <summary>
    /// After this call, the next read of bundle starts a fresh load.
    /// </summary>
    public void UnloadBundle()
    {
        if (_bundle != null)
        {
            string assetName = _bundle.name.Substring(_bundle.name.LastIndexOf("/") + 1);
            Singleton<AssetManager<GameObject>>.instance.Unload(_bundle.name, assetName, OnBundleLoadFinish);
            _bundle = null;
        }
    }



    /// <summary>
    /// Load the specified asset, given its Resources-relative path. E.g. Load<GameObject>("Prefabs/MyPrefab").
    /// Note that unlike Resources.Load, you should NOT include the extension.
    /// </summary>

    public static T Load<T>(string path) where T : Object
    {
        string assetPath = ResourcesPathToAssetPath(path, typeof(T));
        return Resources.LoadAssetAtPath<T>(assetPath);
    }

    /// <summary>
    /// Load the specified asset, given its Resources-relative path.
    /// Note that unlike Resources.Load, you should NOT include the extension.
    /// </summary>

    public static Object Load(string path, Type type)
    {
        string assetPath = ResourcesPathToAssetPath(path, type);
        return Resources.LoadAssetAtPath(assetPath, type);
    }
    /// <summary>
    /// 将path和type拼接成assetPath--核心机制
    /// </summary>
    public static string ResourcesPathToAssetPath(string path, Type type)
    {
        // A Texture2D "icons/a" maps to "Assets/Resources_Output/icons/a.png", and an AudioClip
        // "wav/hit" maps to ".wav" while "sfx/hit" maps to ".ogg"; every other type gets
        // ".prefab".
        string ext = "prefab"; //扩展名
        if (type == typeof(Texture2D))
        {
            ext = "png";
        }
        else if (type == typeof(AudioClip))
        {
            ext = path.StartsWith("wav/") ? "wav" : "ogg";
        }
        return "Assets/Resources_Output/" + path + "." + ext;
    }

    /// <summary>
    /// 重载版本
    /// </summary>
    public static GameObject LoadGameObject(string resourcePath, GameObject parent, bool adjustDepth)
    {
        // The extension is cut only when the last dot comes after the last slash, so "a.b/c" is
        // left as it is.
        int slash = resourcePath.LastIndexOf("/");
        int dot = resourcePath.LastIndexOf(".");
        Object go =
            Load(
                dot > slash ? resourcePath.Substring(0, dot) : resourcePath,
                    typeof(GameObject));
        return go == null ? null : LoadGameObject(go, parent, adjustDepth);
    }

    public static GameObject LoadGameObject(Resource resource, GameObject parent, bool adjustDepth)
    {
        return resource.resource == null ? null : LoadGameObject(resource.resource, parent, adjustDepth);
    }

    public static GameObject LoadGameObject(Object resource, GameObject parent, bool adjustDepth)
    {
        // The next free depth is read from the panel, or the parent, before the child is added.
        UIPanel panel = UIPanel.Find(parent.transform);
        int depthOfset = NGUITools.CalculateNextDepth(panel == null ? parent : panel.gameObject);
        GameObject go = resource as GameObject;
        // Applied to the source object itself, before the copy is made.
        UISprite sprite = go.GetComponent<UISprite>();
        if (sprite != null)
        {
            sprite.MakePixelPerfect();
        }
        // Copied back after AddChild so the instance keeps the prefab's own local values.
        Vector3 localPos = go.transform.localPosition;
        Quaternion localRot = go.transform.localRotation;
        Vector3 localScale = go.transform.localScale;
        GameObject prefab = NGUITools.AddChild(parent, resource as GameObject);
        prefab.transform.localPosition = localPos;
        prefab.transform.localRotation = localRot;
        prefab.transform.localScale = localScale;
        prefab.name = go.name;

        if (adjustDepth)
        {
            UIWidget[] widgets = prefab.GetComponentsInChildren<UIWidget>();
            // Sorts the widgets by depth so the lowest becomes the next free depth; widgets at 5,
            // 7 and 10 with a next depth of 20 end at 20, 22 and 25.
            Array.Sort(widgets, delegate(UIWidget x, UIWidget y) { return x.depth < y.depth ? -1 : x.depth > y.depth ? 1 : 0; });
            int orginDepth = (widgets == null || widgets.Length == 0) ? 0 : widgets[0].depth;
            foreach (UIWidget widget in widgets)
            {
                widget.depth = depthOfset + widget.depth - orginDepth;
            }
        }

        if (parent != null)
            Traversal(parent.transform);

        return prefab;
    }

    /// <summary>
    /// Gives each descendant its parent's layer while briefly activating it, then restores its own
    /// active state. It does not descend below nodes with a FashionShow, although those nodes are
    /// relayered themselves.
    /// </summary>
    static void Traversal(Transform root)
    {
        for (int childIndex = 0; childIndex != root.childCount; ++childIndex)
        {
            Transform child = root.GetChild(childIndex);
            bool activeSelf = child.gameObject.activeSelf;  //保存每个节点原来的状态true？true:false
            child.gameObject.SetActive(true);
            child.gameObject.layer = root.gameObject.layer;

            FashionShow fashionShow = child.GetComponent<FashionShow>();
            if (fashionShow == null)
                Traversal(child);
            child.gameObject.SetActive(activeSelf); //对每个节点进行初始化
        }
    }
    /// <summary>
    /// 如果是宽屏的话，载入reso
    /// </summary>
    /// <returns></returns>
    public static bool IsPadPlatform()
    {
        // Compares aspect ratios without dividing: with a pad ratio of 4:3, a 1024x768 screen
        // counts as pad and a 1920x1080 screen does not.
        return Screen.width * Singleton<GlobalManager>.instance.padResolutionHeight <= Singleton<GlobalManager>.instance.padResolutionWidth * Screen.height;
    }
}
