/*
 * The ladder rank screen. Enabling it sends LADDER_RANK_OPEN with the view itself, which lets
 * LadderRankControl initialise it. Disabling it destroys the displayed avatar and sends
 * LADDER_RANK_CLOSE. Tab, close and row clicks are sent on as events for the control. The control
 * calls back ShowMyRank and ShowAvatar to draw its results.
 */
using UnityEngine;
using System.Collections.Generic;

public class LadderRankView : BaseView
{
    public UILabel upLabel;
    public UILabel downLabel;
    public RenderShow rankPanelRenderShow;  //排行榜界面 人物渲染
    public RoleShowRule roleShowRule;  //排行榜界面 形象规则
    public UICheckbox checkBoxUp;
    public UICheckbox checkBoxDown;
    [SerializeField]
    private UIDataView m_RankDataView;
    [SerializeField]
    private LadderRankMyRankView m_MyRankView;

    /// <summary>
    /// Holds the avatar currently shown. It is replaced on each ShowAvatar call and destroyed when
    /// the view is disabled.
    /// </summary>
    private RoleGroup m_RoleGroup;

    private void Awake()
    {

    }

    private void OnEnable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_RANK_OPEN, this);
        // The handler is added on enable and removed on disable, so showing the view again does
        // not register it twice.
        m_RankDataView.ItemClicked += OnRankDataViewCellClicked;
        PopupMask.instance.Add(this.TransCache, string.Empty);
    }
    private void OnDisable()
    {
        PopupMask.instance.Remove(this.TransCache);
        if (m_RoleGroup != null)
        {
            // DestroyImmediate removes the avatar at once, before the close event goes out.
            DestroyImmediate(m_RoleGroup.gameObject);
            m_RoleGroup = null;
        }
        rankPanelRenderShow.avatar = null;
        CloseView();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_RANK_CLOSE);
        m_RankDataView.ItemClicked -= OnRankDataViewCellClicked;
    }
    public void OpenView()
    {

    }
    public void CloseView()
    {
       
    }
    /// <summary> 单击上榜单 </summary>
    public void ClickUpLabel()
    {
        // Only a tab that ends up checked sends a request, so unchecking a tab does nothing.
        if(checkBoxUp.isChecked)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_RANK_CLICK_UP);
        }
    }

    /// <summary> 单机下榜单 </summary>
    public void ClickDownLabel()
    {
       if(checkBoxDown.isChecked)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_RANK_CLICK_DOWN);
        }
    }

    /// <summary> 设置下榜单可见性 </summary>
    public void SetDownBtnState(bool state)
    {
        checkBoxDown.gameObject.SetActive(state);
    }

    /// <summary> 单击关闭界面 </summary>
    public void ClickBackBtn()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_RANK_CLICK_CLOSE);
    }

    /// <summary> 设置上榜或者下榜的勾选 </summary>
    public void CheckBoxShow(bool isUp)
    {
        // Either branch only checks one tab, and neither unchecks the other. CheckBoxShow(false)
        // checks the down tab.
        if (isUp)
        {
            checkBoxUp.isChecked = isUp;
        }
        else
        {
            checkBoxDown.isChecked = !isUp;
        }
    }

    public void ShowMyRank(LadderRankModelNode data)
    {
        m_MyRankView.ShowRank(data);
    }

    void OnRankDataViewCellClicked(int cellIndex, int dataIndex, string message)
    {
        // Only the data index is passed on, and the control reads it as a data index.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_RANK_DATAVIEW_CELL_CLICKED, dataIndex);
    }

    public void ShowAvatar(RoleInfo roleInfo, RoleInfo roleInfoCouple)
    {
        // The previous role group is deleted before the new one is created, so only one avatar
        // pair exists at a time.
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);
        m_RoleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRoles(roleInfo, roleInfoCouple, this.roleShowRule, true);
        RoleShowHelper.Link(m_RoleGroup, this.rankPanelRenderShow, null);
    }
}
