using UnityEngine;

/// <summary>
/// Controller of the update scene (the first scene). PatchDownloadCtrl runs the update steps and
/// reports them here: each Begin*/Finish* pair shows the step's progress, read every frame from
/// PatchDownloadCtrl.instance's M_* getters. An error or notice is shown in the OK-only notice
/// dialog with its title and text fetched by RequestErrorCode (TitleURL/ErrorURL); OK quits the
/// game, since the update cannot go on, or opens the package page for PkgJumpNotice. When every
/// step is done, GotoNextState switches to the login scene.
/// </summary>
public class StateUpdate : MonoBehaviour
{
    public static StateUpdate instance = null;

    public NoticeDlg PanelNotice;
    public UILabel ProgressLabel;
    public UISlider ProgressBar;

    private RequestErrorCode m_RequestErrorCode;
    private string m_PackageUrl = string.Empty;

    /// <summary>
    /// The download whose progress is shown, Invaild for none.
    /// </summary>
    private Flow m_ShowFlow = Flow.Invaild;

    void Awake()
    {
        instance = this;
        m_RequestErrorCode = gameObject.AddComponent<RequestErrorCode>();
        if (PanelNotice != null)
        {
            NoticeDlg.instance = PanelNotice;
            PanelNotice.UI_Root = gameObject;
        }
    }

    void Update()
    {
        PatchDownloadCtrl ctrl = PatchDownloadCtrl.instance;
        if (ctrl == null || m_ShowFlow == Flow.Invaild)
        {
            return;
        }

        float percent = 0f;
        string text = string.Empty;
        switch (m_ShowFlow)
        {
            case Flow.PkgUpdate:
                percent = ctrl.M_PkgCurDownloadPercent;
                break;
            case Flow.ConfigTabelUpdate:
                percent = ctrl.M_ConfigDataDownloadPercent;
                break;
            case Flow.ResUpdate:
                percent = ctrl.M_IsStartUnzip ? ctrl.M_UnzipCurDownloadPrecent : ctrl.M_ResTotalDownloadPercent;
                text = (ctrl.M_CurResIndex + 1) + "/" + ctrl.M_ResPatchCount + " ";
                break;
            case Flow.OBBUpdate:
                percent = ctrl.M_OBBCurDownloadPercent;
                break;
        }
        ShowProgress(text + (int)(percent * 100) + "%", percent);
    }

    private void ShowProgress(string text, float percent)
    {
        if (ProgressLabel != null)
        {
            ProgressLabel.text = text;
        }
        if (ProgressBar != null)
        {
            ProgressBar.sliderValue = percent;
        }
    }

    private void BeginShow(Flow flow)
    {
        m_ShowFlow = flow;
        ShowProgress("0%", 0f);
    }

    private void FinishShow()
    {
        m_ShowFlow = Flow.Invaild;
        ShowProgress("100%", 1f);
    }

    public void BeginConfigDataVersion() { ShowProgress(string.Empty, 0f); }
    public void BeginDownloadConfigData() { BeginShow(Flow.ConfigTabelUpdate); }
    public void FinishConfigDataVersion() { FinishShow(); }
    public void BeginDownloadPackage() { BeginShow(Flow.PkgUpdate); }
    public void FinishDownloadPackage() { FinishShow(); }
    public void BeginDownloadRes() { BeginShow(Flow.ResUpdate); }
    public void FinishDownloadRes() { FinishShow(); }
    public void BeginDownloadOBB() { BeginShow(Flow.OBBUpdate); }
    public void FinishDownloadOBB() { FinishShow(); }

    /// <summary>
    /// Shows the error (or notice) code of the update step flow, with detail after its text.
    /// choose shows the Cancel button as well.
    /// </summary>
    public void UpdateErrorMsg(Flow flow, ErrorCode code, string detail, bool choose)
    {
        Singleton<LogManager>.instance.DebugLogError("UpdateErrorMsg:" + flow + " " + code + detail);
        m_ShowFlow = Flow.Invaild;
        m_RequestErrorCode.UpdateCurFailureStep(flow, code, detail, delegate(string title, string error)
        {
            if (PanelNotice == null)
            {
                return;
            }
            PanelNotice.ShowNoticeDialog(string.IsNullOrEmpty(title) ? error : title + "\n" + error,
                                         choose ? NoticeDlgState.STATE_CHOOSE : NoticeDlgState.STATE_OK_ONLY);
            PanelNotice.SetFunctionName(code == ErrorCode.PkgJumpNotice ? "OpenPackageUrl" : "ExitGame");
        });
    }

    /// <summary>
    /// An error of the current update step.
    /// </summary>
    public void UpdateErrorMsg_Code(ErrorCode code)
    {
        UpdateErrorMsg(PatchDownloadCtrl.instance.M_CurFlow, code, string.Empty, false);
    }

    /// <summary>
    /// A request of the current update step failed after its retries: a network error.
    /// </summary>
    public void CheckException(string ex)
    {
        Singleton<LogManager>.instance.DebugLogError("CheckException:" + ex);
        UpdateErrorMsg_Code(ErrorCode.NetworkError);
    }

    /// <summary>
    /// The new package is installed from its page: the notice asks, OK opens the page.
    /// </summary>
    public void JumpToPackageUrl(string url)
    {
        m_PackageUrl = url;
        UpdateErrorMsg_Code(ErrorCode.PkgJumpNotice);
    }

    void OpenPackageUrl()
    {
        ImportExternalDll.PopupBox0(m_PackageUrl);
        ExitGame();
    }

    void ExitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// The update is done: the fonts of the updated bundles are loaded and the login scene follows.
    /// </summary>
    public void GotoNextState()
    {
        SingletonBehaviour<AssetUpdate>.instance.preload = true;
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateLogin);
    }
}
