/*
 * Shows the rename card popup. Awake announces the view with RENAMECARD_VIEW_OPEN, wires both
 * buttons, parents it under the Prompt-tagged object, and registers it with PopupMask. OnDestroy
 * undoes the mask and raises RENAMECARD_VIEW_CLOSE. The rename button raises
 * RENAMECARD_RENAME_CLICK with the label text and the OK checkbox as 1 or 0.
 */
using UnityEngine;

public class RenameCardView : BaseView
{
    [SerializeField]
    private UILabel m_ReNameLabel;
    [SerializeField]
    private UICheckbox m_OkCheckBox;
    [SerializeField]
    private UICheckbox m_NoCheckBox;
    [SerializeField]
    private GameObject m_ReNameButton;
    [SerializeField]
    private GameObject m_CloseButton;

    private void Awake()
    {
        // Raised first, with the view itself, so the control can reset and hide it during Awake;
        // the serialized fields are already assigned by then.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RENAMECARD_VIEW_OPEN, this);
        UIEventListener.Get(m_ReNameButton).onClick = OnReNameButtonClick;
        UIEventListener.Get(m_CloseButton).onClick = OnCloseButtonClick;
        // ***************************************                                 覆盖物
        GameObject promptRoot = GameObject.FindWithTag("Prompt");
        TransCache.parent = promptRoot.transform;
        TransCache.localPosition = Vector3.zero;
        TransCache.localScale = Vector3.one;
        // Added here and removed in OnDestroy, so every registration has a matching removal.
        PopupMask.instance.Add(TransCache, "Notice");
    }

    private void OnDestroy()
    {
        // ***************************************                                 覆盖物
        PopupMask.instance.Remove(TransCache);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RENAMECARD_VIEW_CLOSE);
    }

    public string GetReName () { return m_ReNameLabel.text; }

    public void ShowReNameView () { gameObject.SetActive(true); }

    public void HideReNameView () { gameObject.SetActive(false); }

    /// <summary>
    /// Destroys the view at once, which runs OnDestroy and so raises RENAMECARD_VIEW_CLOSE.
    /// </summary>
    public void CloseView () { GameObject.DestroyImmediate(gameObject); }

    private void OnReNameButtonClick (GameObject btn)
    {
        // Only the OK checkbox is read, and its value becomes the isNotice argument of the
        // request.
        int isOk = m_OkCheckBox.isChecked ? 1 : 0;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RENAMECARD_RENAME_CLICK, GetReName(), isOk);
    }

    private void OnCloseButtonClick (GameObject btn) { CloseView(); }

    public void ClearData()
    {
        // The label starts with a localized hint, which GetReName returns unless the player
        // replaces it.
        m_ReNameLabel.text = UserMgr.getInstance.languageReader["RENAMECARD_TIP3"];
        m_OkCheckBox.isChecked = false;
        m_NoCheckBox.isChecked = true;
    }
}
