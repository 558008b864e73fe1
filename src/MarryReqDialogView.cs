/*
 * Container view for the proposal popups: waiting, request, item purchase and invitation. It
 * announces itself by passing itself with MARRIAGE_VIEW_OPEN in Awake and with MARRIAGE_VIEW_CLOSE
 * in OnDestroy. Each of its Show methods first lifts the whole view above other UI and then
 * activates one sub-panel. CloseAllPanel hides all four sub-panels and takes the view off the
 * popup mask again.
 */
using UnityEngine;
using System.Collections.Generic;

public class MarryReqDialogView : BaseView 
{
    /// <summary>
    /// 等待界面
    /// </summary>
    public GameObject waittingPanel;

    /// <summary>
    /// 结婚请求界面
    /// </summary>
    public GameObject requestPanel;

    /// <summary>
    /// 购买爱情信物界面
    /// </summary>
    public GameObject spendItemPanel;

    /// <summary>
    /// 邀请界面
    /// </summary>
    public GameObject InvitePanel;

    public MarryInvitation marryInvitation;

    private Transform m_TransCache = null;

    private float m_MaskDepth;

    private int m_MaskLayer;

    /// <summary>
    /// Caches transform on first use, so repeated reparenting does not fetch it again.
    /// </summary>
    private Transform TransCache
    {
        get
        {
            if (m_TransCache == null)
            {
                m_TransCache = transform;
            }

            return m_TransCache;
        }
    }

    private void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MARRIAGE_VIEW_OPEN, this);
    }

    public void ShowWattingPanel()
    {
        ChangeMaskDepth();
        NGUITools.SetActive(waittingPanel, true);
    }

    public void ShowReqPanel()
    {
        ChangeMaskDepth();
        NGUITools.SetActive(requestPanel, true);
    }

    public void CloseAllPanel()
    {
        NGUITools.SetActive(waittingPanel, false);
        NGUITools.SetActive(requestPanel, false);
        NGUITools.SetActive(spendItemPanel, false);
        NGUITools.SetActive(InvitePanel, false);
        ResetMaskDepth();
    }

    public void ShowInvite()
    {
        ChangeMaskDepth();
        NGUITools.SetActive(InvitePanel, true);
    }

    public void ShowTimeOutTips()
    {
        PromptDlg.getInstance.initSimple(LanguageKey.MARRY_REQUEST_TIMEOUT, -250); 
    }

    public void ShowCancelTips()
    {
        PromptDlg.getInstance.initSimple(LanguageKey.MARRY_CANCEL, -250);
    }

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MARRIAGE_VIEW_CLOSE, this);
    }

    public void SetViewLayer(string layerName)
    {
        int aLayer = LayerMask.NameToLayer(layerName);
        CommonUtil.ChangeLayer(this.transform, aLayer);
        // Records the popup mask's current layer before moving the mask onto the view's layer.
        m_MaskLayer = PopupMask.instance.gameObject.layer;
        PopupMask.instance.ChangeLayer(aLayer);
    }

    /// <summary>
    /// Moves the view and the popup mask to the Notice layer, reparents the view under the object
    /// tagged Prompt with zero offset and unit scale, and registers it with the popup mask; an
    /// object tagged Prompt must exist, because otherwise aPrompt is null and the reparent throws.
    /// </summary>
    private void ChangeMaskDepth()
    {
        SetViewLayer("Notice");
        GameObject aPrompt = GameObject.FindWithTag("Prompt");
        TransCache.parent = aPrompt.transform;
        TransCache.localPosition = Vector3.zero;
        TransCache.localScale = Vector3.one;
        PopupMask.instance.Add(TransCache);
    }

    public void ResetMaskDepth()
    {
        PopupMask.instance.Remove(TransCache);
    }
    
}
