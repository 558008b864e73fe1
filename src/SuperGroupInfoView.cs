/*
 * Shows the super group member list popup and forwards member actions to SuperGroupInfoControl as
 * events. Awake parents the popup under the PopupNode object, registers it with PopupMask, raises
 * the open event with itself and subscribes to row selection; OnDestroy unsubscribes and raises
 * the close event. A row selected with the ManagerClick message opens a manager panel beside that
 * row, whose buttons depend on the row's position. Each panel button raises its event with
 * m_DataView.SelectIndex and then closes the panel. A separate panel edits a member's title.
 */
using UnityEngine;

public class SuperGroupInfoView : BaseView
{
    [SerializeField]
    private UIDataView m_DataView;

    [SerializeField]
    private GameObject m_GroupApply;
    
    [SerializeField]
    private Transform m_Manager;

    [SerializeField]
    private GameObject m_ChangeAppell;

    [SerializeField]
    private UIInput m_IptChangeAppellation;

    [SerializeField]
    private UILabel m_OldAppell;

    [SerializeField]
    private UIChangeButton m_MoveUp;
    [SerializeField]
    private UIChangeButton m_MoveDown;
    [SerializeField]
    private UIChangeButton m_Transfer;
    [SerializeField]
    private UIChangeButton m_Remove;

    [SerializeField]
    private UISprite m_RedDot;

    /// <summary>
    /// True only while the manager panel is open, so mask selection closes nothing when the panel
    /// is hidden.
    /// </summary>
    private bool m_BManagerClick;

    void Awake()
    {
        GameObject _Temp = GameObject.FindWithTag("PopupNode");
        TransCache.parent = _Temp.transform;
        TransCache.localScale = Vector3.one;

        PopupMask.instance.Add(TransCache, "Dialog1");

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPINFO_VIEW_OPEN, this);

        // Paired with the removal in OnDestroy, so the data view holds no handler on a destroyed
        // popup.
        m_DataView.ItemSelected += OnItemSelect;
    }

    void Update()
    {
        // Unlike the detail popup, a mask selection here closes only the manager panel, not the
        // whole popup.
        if(m_BManagerClick && PopupMask.selected)
        {
            OnManagerClose();
        }
    }

    void OnDestroy()
    {
        m_DataView.ItemSelected -= OnItemSelect;

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPINFO_VIEW_CLOSE);
    }

    public void InitDataView(SuperGroupUserInfoColletion infoData)
    {
        m_DataView.DataCollection = infoData;
    }

    private void OnItemSelect(int cellIndex, int dataIndex, string message)
    {
        // Selections with any other message are ignored.
        if(message == "ManagerClick")
        {
            OnManagerOpen(dataIndex);
        }
    }

    private void OnApplyOpen()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPINFO_APPLY_LIST_CLICK);
    }

    public void ShowApplyActive()
    {
        SetGameObjectActive(m_GroupApply, true);
    }

    private void OnApplyClose()
    {
        SetGameObjectActive(m_GroupApply, false);
    }

    private void OnManagerOpen(int dataIndex)
    {
        m_BManagerClick = true;
        m_Manager.gameObject.SetActive(true);
        // The panel keeps its own x and z and takes the y of the selected row, so it lines up
        // beside that row.
        m_Manager.transform.position = new Vector3(m_Manager.transform.position.x, m_DataView[dataIndex].position.y, m_Manager.transform.position.z);
        PopupMask.instance.Add(m_Manager);

        // Row 0 gets every action disabled, and row 1 can't move up. The last row allowed by
        // M_SuperGroupMemberMaxCount can't move down; with a maximum of 20 that is row 19. Because
        // row 1 is tested first, it keeps Move Down even when it is also the last row.
        if (dataIndex == 0)
        {
            m_MoveUp.isEnabled = false;
            m_MoveDown.isEnabled = false;
            m_Transfer.isEnabled = false;
            m_Remove.isEnabled = false;
        }
        else if (dataIndex == 1)
        {
            m_MoveUp.isEnabled = false;
            m_MoveDown.isEnabled = true;
            m_Transfer.isEnabled = true;
            m_Remove.isEnabled = true;
        }
        else if (dataIndex == Singleton<GlobalManager>.instance.M_SuperGroupMemberMaxCount - 1)
        {
            m_MoveUp.isEnabled = true;
            m_MoveDown.isEnabled = false;
            m_Transfer.isEnabled = true;
            m_Remove.isEnabled = true;
        }
        else
        {
            m_MoveUp.isEnabled = true;
            m_MoveDown.isEnabled = true;
            m_Transfer.isEnabled = true;
            m_Remove.isEnabled = true;
        }
    }

    private void OnManagerClose()
    {
        m_BManagerClick = false;
        // The panel leaves the mask before it is deactivated, mirroring the Add in OnManagerOpen.
        PopupMask.instance.Remove(m_Manager);
        m_Manager.gameObject.SetActive(false);
    }

    private void OnExistClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPINFO_EXIST_CLICK);
    }

    private void OnRemoveClick()
    {
        // The index sent is the data view's SelectIndex, not the dataIndex that OnManagerOpen
        // received.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPINFO_REMOVE_CLICK, m_DataView.SelectIndex);
        OnManagerClose();
    }

    private void OnTransferClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPINFO_TRANSFER_CLICK, m_DataView.SelectIndex);
        OnManagerClose();
    }

    private void OnMoveUpClick()
    {
        // The order, MoveType first and then the row index, matches objs[0] and objs[1] in the
        // control's OnMoveClick.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPINFO_MOVE_CLICK, MoveType.Up, m_DataView.SelectIndex);
        OnManagerClose();
    }

    private void OnMoveDownClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPINFO_MOVE_CLICK, MoveType.Down, m_DataView.SelectIndex);
        OnManagerClose();
    }

    private void OpenChangeAppell()
    {
        // The manager panel closes first, and the input is reset to DefaultText each time the
        // title panel opens.
        OnManagerClose();
        m_ChangeAppell.SetActive(true);
        m_IptChangeAppellation.text = m_IptChangeAppellation.DefaultText;
        PopupMask.instance.Add(m_ChangeAppell.transform);

        string _Appell = DataShortcut.M_SuperGroupData.GetAppellation(m_DataView.SelectIndex);

        // An empty or missing title shows the localized APPELL_VALUE1 text as the old value.
        if(string.IsNullOrEmpty(_Appell))
        {
            _Appell = UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_APPELL_VALUE1];
        }

        m_OldAppell.text = _Appell;
    }

    private void OnChangeAppell()
    {
        string _NewApplet = m_IptChangeAppellation.text;

        // The typed text is sent unchanged; checking it is left to the control and the server.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPINFO_CHANGE_TITLE_CLICK, m_DataView.SelectIndex, _NewApplet);

        CloseChangeAppell();
    }

    private void CloseChangeAppell()
    {
        PopupMask.instance.Remove(m_ChangeAppell.transform);
        m_ChangeAppell.SetActive(false);
    }

    public void OnGroupInfoClose()
    {
        // DestroyImmediate then runs OnDestroy, which unsubscribes from the list and raises the
        // close event.
        PopupMask.instance.Remove(TransCache);

        DestroyImmediate(gameObject);
    }

    public void RefreshRedDot(bool show)
    {
        // As with the praise buttons, only the alpha changes.
        m_RedDot.alpha = show ? 1f : 0f;
    }
}
