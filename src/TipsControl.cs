/*
 * Manages a single tooltip view. ShowTips stores the request, chooses one of two prefabs and loads
 * it asynchronously. The load callback instantiates the prefab, and the new view raises
 * TIPS_VIEW_OPEN; OnInitView then applies the stored content through SetContent. A button click
 * arrives as TIPS_CLICK, runs the stored callback once with the string given to SetParams, and
 * destroys the view. While a load is pending or a view exists, further requests are logged and
 * ignored.
 */
using UnityEngine;

public class TipsControl : BaseViewControl<TipsView>
{
    public const string Default_Layer = "2D";

    private const string AssetFolder = "Data";
    private const string BundleNameNormal = "Tips/Tips";
    private const string AssetNameNormal = "Tips";

    private const string BundleNameAvatar = "Tips/TipsAvatar";
    private const string AssetNameAvatar = "TipsAvatar";

    /// <summary>
    /// Starts as the normal tooltip. ShowTips always switches both names together, and Reset
    /// unloads whichever pair was chosen last.
    /// </summary>
    private string BundleName = BundleNameNormal;
    private string AssetName = AssetNameNormal;

    public TipsBtnClick m_BtnClick;

    private int m_ItemCode;
    private string m_Name;
    private string m_Tips;
    private string m_Params;
    private string m_LayerName;
    private string m_BtnText;
    private TipsStyle m_TipsStyle;
    private float m_depth;
    private bool m_OnClick;
    /// <summary>
    /// True from the request until the load callback runs; it blocks a second ShowTips during the
    /// asynchronous load.
    /// </summary>
    private bool m_Loading;

    public TipsControl()
        : base()
    { }

    protected override void OnInit()
    {
        SetActive(true);
    }

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.TIPS_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.TIPS_VIEW_CLOSE);
        // Clicks come through the event system, raised by the view's button handler.
        AddSingleViewEvent(GameEvent.TIPS_CLICK, OnBtnClick);
    }

    protected override void OnInitView(params object[] objs)
    {
        if (null != kg)
        {
            SetContent();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("Tips View Missing!");
        }
    }

    protected override void OnUpdate()
    {
        // When PopupMask.selected is set while a view exists, the mask entry is removed and the
        // view destroyed without calling the click callback.
        if (null != kg && PopupMask.selected)
        {
            ResetPopupMask();
            UnloadPanelRes();
        }
    }

    public override void Reset()
    {
        // Unloads the bundle picked by the latest ShowTips and forgets the parameter string, so it
        // cannot reach a later callback.
        Singleton<AssetManager<GameObject>>.instance.Unload(BundleName, AssetName, OnLoadFinish);
        m_Params = null;
    }

    /// <summary>
    /// Only one tooltip can exist at a time; a second call while a view is loading or open is logged
    /// and dropped. The arguments are kept until SetContent runs after the load finishes.
    /// </summary>
    public void ShowTips(string name, string content, string layerName, string btnText, TipsStyle tipsStyle, TipsBtnClick tipsCallBack, int itemCode, float depth)
    {
        if (null == kg && !m_Loading)
        {
            m_Name = name;
            m_Tips = content;
            m_LayerName = layerName;
            m_BtnText = btnText;
            m_BtnClick = tipsCallBack;
            m_TipsStyle = tipsStyle;
            m_ItemCode = itemCode;
            m_depth = depth;

            // Avatar style has its own prefab; every other style shares the normal one.
            if (m_TipsStyle == TipsStyle.Avatar)
            {
                BundleName = BundleNameAvatar;
                AssetName = AssetNameAvatar;
            }
            else
            {
                BundleName = BundleNameNormal;
                AssetName = AssetNameNormal;
            }

            // The flag is set before LoadAsset, so a completion that arrives during the call still
            // clears it in OnLoadFinish.
            m_Loading = true;
            LoadAsset();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("NoticeDlg Already Exist!");
        }
    }

    public void SetParams(string what)
    {
        m_Params = what;
    }

    public delegate void TipsBtnClick(string what);
    #region Private Methods

    #region AssetBundle

    private void LoadAsset()
    {
        // The folder lives on the shared manager instance, so it is assigned on every load, not
        // once.
        Singleton<AssetManager<GameObject>>.instance.folder = AssetFolder;
        Singleton<AssetManager<GameObject>>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, BundleName, AssetName, OnLoadFinish);
    }

    #endregion

    #region UI

    private void SetContent()
    {
        if (null != kg)
        {
            kg.SetType(m_TipsStyle, m_BtnText);
            // Only Avatar style passes the item code, which the view uses as the icon resource
            // name.
            if (m_TipsStyle == TipsStyle.Avatar)
            {
                kg.SetContent(m_ItemCode, m_Name, m_Tips);
            }
            else
            {
                kg.SetContent(m_Name, m_Tips);
            }

            kg.SetLayer(m_LayerName, m_depth);
        }
    }

    private void OnLoadFinish(GameObject asset, params object[] objs)
    {
        m_Loading = false;
        // The instance is not stored here; the view parents itself and raises the open event in
        // its own Awake.
        GameObject.Instantiate(asset);
    }

    #endregion

    #region Event

    private void OnBtnClick(params object[] objs)
    {
        ResetPopupMask();

        // The callback is cleared after it runs, so each ShowTips fires it at most once. The view
        // is destroyed whether or not a callback existed.
        if (null != m_BtnClick)
        {
            m_BtnClick(m_Params);
            m_BtnClick = null;
        }

        UnloadPanelRes();
    }

    private void ResetPopupMask()
    {
        kg.ResetPopupMask();
    }

    #endregion

    #region UnloadRes

    private void UnloadPanelRes()
    {
        // DestroyImmediate runs the view's OnDestroy at once, which raises TIPS_VIEW_CLOSE.
        if (null != kg)
            GameObject.DestroyImmediate(kg.gameObject);
    }

    #endregion

    #endregion
}
