/*
 * Turns the bag filter panel's checkboxes, keyword input and buttons into game events on the
 * GameEventControl singleton; it does no filtering itself. OnEnable subscribes every widget
 * handler and then announces BAGFILTER_VIEW_OPEN with the view as payload. OnDisable announces
 * BAGFILTER_VIEW_CLOSE and removes the same handlers. The panel opens from m_BtnShowFilter and is
 * registered with PopupMask. It closes on confirm, or when a coroutine sees PopupMask.selected. On
 * confirm, the filter sprite is shown if any filter is active and hidden otherwise.
 */
using System.Collections;
using UnityEngine;

public class BagFilterView : BaseView
{
    /// <summary>
    /// Six quality checkboxes, whose handlers send zero-based indexes 0 to 5.
    /// </summary>
    [SerializeField]
    private UICheckbox m_CheckboxQuality1;
    [SerializeField]
    private UICheckbox m_CheckboxQuality2;
    [SerializeField]
    private UICheckbox m_CheckboxQuality3;
    [SerializeField]
    private UICheckbox m_CheckboxQuality4;
    [SerializeField]
    private UICheckbox m_CheckboxQuality5;
    [SerializeField]
    private UICheckbox m_CheckboxQuality6;

    /// <summary>
    /// Three member checkboxes, whose handlers send 1 to 3, unlike the zero-based quality indexes.
    /// </summary>
    [SerializeField]
    private UICheckbox checkBoxMember1;
    [SerializeField]
    private UICheckbox checkBoxMember2;
    [SerializeField]
    private UICheckbox checkBoxMember3;

    [SerializeField]
    private UICheckbox m_CheckboxForever;
    [SerializeField]
    private UICheckbox m_CheckboxTemporary;
    [SerializeField]
    private UIInput m_InputKeyword;

    [SerializeField]
    private UIEventListener m_BtnClearKeyword;

    [SerializeField]
    private GameObject m_PanelFilter;
    [SerializeField]
    private UIEventListener m_BtnShowFilter;
    /// <summary>
    /// Used only through its alpha, as an indicator: 1 when any filter was active at the last
    /// confirm, 0 otherwise.
    /// </summary>
    [SerializeField]
    private UISprite m_SpriteFilter;
    [SerializeField]
    private UIEventListener m_BtnFilterConfirm;
    
    /// <summary>
    /// Each += here pairs with a -= in OnDisable. A handler added here without a matching removal
    /// there would be attached again on every re-enable, and would then fire once per attachment.
    /// </summary>
    void OnEnable()
    {
        m_CheckboxQuality1.onStateChange += OnCheckBoxQuality1;
        m_CheckboxQuality2.onStateChange += OnCheckBoxQuality2;
        m_CheckboxQuality3.onStateChange += OnCheckBoxQuality3;
        m_CheckboxQuality4.onStateChange += OnCheckBoxQuality4;
        m_CheckboxQuality5.onStateChange += OnCheckBoxQuality5;
        m_CheckboxQuality6.onStateChange += OnCheckBoxQuality6;

        checkBoxMember1.onStateChange += OnCheckBoxMember1;
        checkBoxMember2.onStateChange += OnCheckBoxMember2;
        checkBoxMember3.onStateChange += OnCheckBoxMember3;

        m_CheckboxForever.onStateChange += OnCheckboxForever;
        m_CheckboxTemporary.onStateChange += OnCheckboxTemporary;

        m_BtnShowFilter.onClick += ShowPanelFilter;
        m_InputKeyword.onSubmit += OnKeywordSubmit;
        m_BtnClearKeyword.onClick += OnBtnClearKeyWord;
        m_BtnFilterConfirm.onClick += OnBtnSearchConfirmClick;

        // Fired after all subscriptions, so a listener reacting to the open event finds the
        // widgets already wired.
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.BAGFILTER_VIEW_OPEN, this);
    }

    void OnDisable()
    {
        // The close event is sent while the handlers are still attached, before any unsubscribing.
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.BAGFILTER_VIEW_CLOSE);

        m_CheckboxQuality1.onStateChange -= OnCheckBoxQuality1;
        m_CheckboxQuality2.onStateChange -= OnCheckBoxQuality2;
        m_CheckboxQuality3.onStateChange -= OnCheckBoxQuality3;
        m_CheckboxQuality4.onStateChange -= OnCheckBoxQuality4;
        m_CheckboxQuality5.onStateChange -= OnCheckBoxQuality5;
        m_CheckboxQuality6.onStateChange -= OnCheckBoxQuality6;

        checkBoxMember1.onStateChange -= OnCheckBoxMember1;
        checkBoxMember2.onStateChange -= OnCheckBoxMember2;
        checkBoxMember3.onStateChange -= OnCheckBoxMember3;

        m_CheckboxForever.onStateChange -= OnCheckboxForever;
        m_CheckboxTemporary.onStateChange -= OnCheckboxTemporary;

        m_BtnShowFilter.onClick -= ShowPanelFilter;
        m_InputKeyword.onSubmit -= OnKeywordSubmit;
        m_BtnClearKeyword.onClick -= OnBtnClearKeyWord;
        m_BtnFilterConfirm.onClick -= OnBtnSearchConfirmClick;
    }

    private void OnCheckBoxQuality1(bool isChecked)
    {
        // Sends the zero-based quality index with the new checked state: the first checkbox sends
        // 0 and the sixth sends 5.
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.SHOPFILTERBAGITEMQUALITY_CLICK, 0, isChecked);
    }

    private void OnCheckBoxQuality2(bool isChecked)
    {
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.SHOPFILTERBAGITEMQUALITY_CLICK, 1, isChecked);
    }

    private void OnCheckBoxQuality3(bool isChecked)
    {
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.SHOPFILTERBAGITEMQUALITY_CLICK, 2, isChecked);
    }

    private void OnCheckBoxQuality4(bool isChecked)
    {
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.SHOPFILTERBAGITEMQUALITY_CLICK, 3, isChecked);
    }

    private void OnCheckBoxQuality5(bool isChecked)
    {
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.SHOPFILTERBAGITEMQUALITY_CLICK, 4, isChecked);
    }

    private void OnCheckBoxQuality6(bool isChecked)
    {
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.SHOPFILTERBAGITEMQUALITY_CLICK, 5, isChecked);
    }

    private void OnCheckBoxMember1(bool isChecked)
    {
        // Member indexes start at 1: checkBoxMember1 sends 1 and checkBoxMember3 sends 3.
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTMEMBER_CLICK, 1, isChecked);
    }

    private void OnCheckBoxMember2(bool isChecked)
    {
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTMEMBER_CLICK, 2, isChecked);
    }

    private void OnCheckBoxMember3(bool isChecked)
    {
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTMEMBER_CLICK, 3, isChecked);
    }

    private void OnCheckboxForever(bool check)
    {
        // Forever and temporary are independent flags, so both may be checked at once. Each sends
        // its own event carrying only the bool.
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.SHOPFILTERFOREVER_CLICK, check);
    } 
    
    private void OnCheckboxTemporary(bool check)
    {
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.SHOPFILTERTEMPORARY_CLICK, check);
    }

    private void OnKeywordSubmit(string keyword)
    {
        // The keyword is sent only on submit, not per keystroke, and carries the text exactly as
        // typed.
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.SHOP_SEARCH_SUBMIT, keyword);
    }

    /// <summary>
    /// obj defaults to null so the method works both as a click handler and as a direct call. The
    /// input is emptied before the clear event, so a later CheckboxState sees no keyword.
    /// </summary>
    private void OnBtnClearKeyWord(GameObject obj = null)
    {
        m_InputKeyword.text = string.Empty;
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.SHOP_SEARCH_CLEAR);
    }

    private void OnBtnSearchConfirmClick(GameObject obj)
    {
        // The order matters. The panel is hidden first, then the sprite is set from the widgets'
        // current states, and only then do listeners get FILTER_CONFIRM.
        HidePanelFilter();
        SetSpriteFilterState(CheckboxState());
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.FILTER_CONFIRM);
    }

    private void SetSpriteFilterState(bool check)
    {
        // Hides the indicator by alpha 0 rather than deactivating it, so the sprite object stays
        // active either way.
        m_SpriteFilter.alpha = check ? 1 : 0;
    }

    private void ShowPanelFilter(GameObject obj)
    {
        m_PanelFilter.SetActive(true);
        // Registers the panel transform with PopupMask under the "Dialog1" key; HidePanelFilter
        // removes it with the same transform.
        PopupMask.instance.Add(m_PanelFilter.transform, "Dialog1");
        // Every show starts a new coroutine, which runs until PopupMask.selected becomes true.
        StartCoroutine(CheckPanelFilterClose());
    }

    private void HidePanelFilter()
    {
        m_PanelFilter.SetActive(false);
        PopupMask.instance.Remove(m_PanelFilter.transform);
    }

    private IEnumerator CheckPanelFilterClose()
    {
        // Yielding a plain value waits one frame in Unity, so this polls PopupMask.selected once
        // per frame and hides the panel as soon as it turns true.
        while (!PopupMask.selected)
            yield return 1;
        HidePanelFilter();
    }

    private bool CheckboxState()
    {
        // True if any one of the eleven checkboxes is checked or the keyword is non-empty. For
        // example, with only Temporary checked this returns true, and the confirm sets the sprite
        // alpha to 1.
        return m_CheckboxQuality1.isChecked ||
               m_CheckboxQuality2.isChecked ||
               m_CheckboxQuality3.isChecked ||
               m_CheckboxQuality4.isChecked ||
               m_CheckboxQuality5.isChecked ||
               m_CheckboxQuality6.isChecked ||
               checkBoxMember1.isChecked ||
               checkBoxMember2.isChecked ||
               checkBoxMember3.isChecked ||
               m_CheckboxForever.isChecked ||
               m_CheckboxTemporary.isChecked ||
               !string.IsNullOrEmpty(m_InputKeyword.text);
    }
}
