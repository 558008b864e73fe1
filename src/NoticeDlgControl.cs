/*
 * Shows one notice dialog at a time from settings it stores first. A ShowNoticeDlg overload
 * records title, content, layer and one kind of callback while kg is null, then LoadNoticeDlg
 * loads and instantiates the dialog prefab. OnInitView pushes the stored title, content, layer,
 * button state and colour into kg. A confirm or cancel click event destroys kg's game object and
 * then runs the matching stored callback. SetButtonColor must come before the dialog opens, while
 * SetCallBackParam is read only at click time.
 */
using UnityEngine;

public class NoticeDlgControl : BaseViewControl<NoticeDlgView>
{
    public delegate void NoticeBtnClick();
    public delegate void NoticeBtnClickWithParam(string param = "");

    
    const string Default_Layer = "Notice";
    string m_Title;
    string m_Content;
    /// <summary>
    /// Kept across dialogs until SetButtonColor is called again; NoticeSystem sets it before every
    /// show.
    /// </summary>
    bool m_isYellow;
    NoticeBtnClick m_ConfirmClick;
    NoticeBtnClick m_CancleClick;

    /// <summary>
    /// Only one callback kind is live per dialog: the plain-callback overloads null these two, and
    /// the parameterised overloads null the plain pair.
    /// </summary>
    NoticeBtnClickWithParam m_ConfirmClickWithParam;
    NoticeBtnClickWithParam m_CancelClickWithParam;

    /// <summary>
    /// Reset restores Default_Layer, and overloads without a layer name pass it too, so only the
    /// layerName overloads change this.
    /// </summary>
    string m_LayerName = Default_Layer;
    string m_CallBackParam = string.Empty;
    /// <summary>
    /// Only the NoticeDlgState overloads set this; the others reuse the previous value until Reset
    /// restores STATE_CHOOSE.
    /// </summary>
    NoticeDlgState m_NoticeState = NoticeDlgState.STATE_CHOOSE;

    protected override void OnInit()
    {
        SetActive(true);
    }

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.NOTICEDLG_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.NOTICEDLG_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.NOTICEDLG_BTNCONFIRM_CLICK, OnBtnConfirmClick);
        AddSingleViewEvent(GameEvent.NOTICEDLG_BTNCANCLE_CLICK, OnBtnCancleClick);
    }

    protected override void OnInitView(params object[] objs)
    {
        if (kg != null)
        {
            SetNoticeDlgContent(m_Title, m_Content);
            SetNoticeLayer(m_LayerName);
            kg.SetDlgType(m_NoticeState);
            kg.SetButtonColorShow(m_isYellow);
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
        m_LayerName = Default_Layer;
        m_NoticeState = NoticeDlgState.STATE_CHOOSE;
        // Unloads the same path and asset name that LoadNoticeDlg loads.
        AssetManager<GameObject>.instance.Unload("Prefabs/PanelNoticeDlg", "PanelNoticeDlg", OnDlgLoadFinish);
    }

    public void ShowNoticeDlg(string title,string content,NoticeDlgState noticeState,NoticeBtnClick confirmCallBack = null)
    {
        m_NoticeState = noticeState;
        ShowNoticeDlg(title,content,Default_Layer,confirmCallBack,null);
    }

    public void ShowNoticeDlg(string title,string content,NoticeBtnClick confirmCallBack = null,NoticeBtnClick CancelCallBack = null)
    {
        ShowNoticeDlg(title,content,Default_Layer,confirmCallBack,CancelCallBack);
    }
    public void SetButtonColor(bool isYellow)
    {
        m_isYellow = isYellow;
    }
    public void ShowNoticeDlg(string title,string content,string layerName,NoticeBtnClick confirmCallBack = null,NoticeBtnClick CancelCallBack = null)
    {
        // A request made while kg is non-null is dropped with an error log; nothing is stored or
        // queued, so its callbacks never run.
        if(kg == null)
        {
            m_Title = title;
            m_Content = content;
            m_LayerName = layerName;
            m_ConfirmClick = confirmCallBack;
            m_CancleClick = CancelCallBack;
            m_ConfirmClickWithParam = null;
            m_CancelClickWithParam = null;
            LoadNoticeDlg();
        }
        else
        {
            LogManager.instance.DebugLogError("NoticeDlg Already Exist!");
        }
    }

    public void ShowNoticeDlg(string title,string content,NoticeDlgState noticeState,NoticeBtnClickWithParam confirmCallBack = null)
    {
        m_NoticeState = noticeState;
        ShowNoticeDlg(title,content,Default_Layer,confirmCallBack,null);
    }
    
    public void ShowNoticeDlg(string title,string content,NoticeBtnClickWithParam confirmCallBack = null,NoticeBtnClickWithParam CancelCallBack = null)
    {
        ShowNoticeDlg(title,content,Default_Layer,confirmCallBack,CancelCallBack);
    }
    
    public void ShowNoticeDlg(string title,string content,string layerName,NoticeBtnClickWithParam confirmCallBack = null,NoticeBtnClickWithParam CancelCallBack = null)
    {
        if(kg == null)
        {
            m_Title = title;
            m_Content = content;
            m_LayerName = layerName;
            m_ConfirmClick = null;
            m_CancleClick = null;
            m_ConfirmClickWithParam = confirmCallBack;
            m_CancelClickWithParam = CancelCallBack;
            LoadNoticeDlg();
        }
        else
        {
            LogManager.instance.DebugLogError("NoticeDlg Already Exist!");
        }
    }

    public void SetCallBackParam(string param)
    {
        m_CallBackParam = param;
    }

    void LoadNoticeDlg()
    {
        // folder belongs to the shared AssetManager singleton, so it is set right before each load
        // and replaces whatever value another caller left.
        AssetManager<GameObject>.instance.folder = "Data";
        AssetManager<GameObject>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, "Prefabs/PanelNoticeDlg", "PanelNoticeDlg", OnDlgLoadFinish);
    }

    void SetNoticeDlgContent(string title,string content)
    {
        if(kg != null)
        {
            kg.SetDlgTitle(title);
            kg.SetDlgContent(content);
        }
    }

    void SetNoticeLayer(string layerName)
    {
        if(kg != null)
        {
            kg.SetDlgLayer(layerName);
        }
    }

    void OnDlgLoadFinish(GameObject asset,params object[] objs)
    {
        GameObject.Instantiate(asset);
    }

    void OnBtnConfirmClick(params object[] objs)
    {
        // Unloading comes first, so each confirm callback runs after kg's game object is already
        // gone.
        UnloadPanelRes();
        // The plain callback wins if both are set; since the show overloads keep only one kind
        // set, the else branch covers parameterised dialogs.
        if(m_ConfirmClick != null)
        {
            // The field is cleared before the call, so a confirm callback stored while the
            // callback runs is not wiped afterwards.
            NoticeBtnClick confirmClick = m_ConfirmClick;
            m_ConfirmClick = null;
            confirmClick();
        }
        else if(m_ConfirmClickWithParam != null)
        {
            // The parameter is cleared only when a parameterised callback runs; with plain
            // callbacks a value set by SetCallBackParam carries over to the next dialog.
            NoticeBtnClickWithParam confirmClickWithParam = m_ConfirmClickWithParam;
            string callBackParam = m_CallBackParam;
            m_ConfirmClickWithParam = null;
            m_CallBackParam = string.Empty;
            confirmClickWithParam(callBackParam);
        }
    }

    void OnBtnCancleClick(params object[] objs)
    {
        UnloadPanelRes();
        // Both cancel kinds are checked in turn, but because the show overloads keep one kind
        // null, at most one runs.
        if(m_CancleClick != null)
        {
            m_CancleClick();
            m_CancleClick = null;
        }

        if(m_CancelClickWithParam != null)
        {
            // Receives the value from SetCallBackParam, or string.Empty if none was set since the
            // last parameterised callback ran.
            m_CancelClickWithParam(m_CallBackParam);
            m_CancelClickWithParam = null;
            m_CallBackParam = string.Empty;
        }
    }

    void UnloadPanelRes()
    {
        // DestroyImmediate removes the object within this call rather than at the end of the
        // frame; kg must be non-null here.
        GameObject.DestroyImmediate(kg.gameObject);
    }
}
