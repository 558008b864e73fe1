/*
 * Drives the ladder rank view. It opens and closes on events and requests the season 0 or season 1
 * list when the up or down tab is clicked. When the rank model changes, it finds the player's own
 * row for the "my rank" panel and selects row 0. Selecting a row requests user details for that
 * row's names with this control as the requester. The matching detail reply then builds the avatar
 * from m_SelectedRankCellData, which is the state shared between the request and the reply.
 */
using System.Collections.Generic;

public class LadderRankControl : BaseViewControl<LadderRankView>
{
    private LadderRankModelNode m_SelectedRankCellData = null;              // 当前选中显示形象的数据，如果为空则为个人

    public LadderRankControl()
    {

    }
    protected override void OnInit()
    {

    }
    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.LADDER_RANK_OPEN);
        AddCloseViewEvent(GameEvent.LADDER_RANK_CLOSE);

        AddSingleViewEvent(GameEvent.LADDER_RANK_CLICK_CLOSE, OnClickClose);             // 关闭界面
        AddSingleViewEvent(GameEvent.LADDER_RANK_CLICK_UP, ViewClickUP);        // 点击切换上榜单
        AddSingleViewEvent(GameEvent.LADDER_RANK_CLICK_DOWN, ViewClickDown);     // 点击切换下榜单
        AddSingleViewEvent(GameEvent.LADDER_RANK_LIST_CHANGE, Refresh);
        AddSingleViewEvent(GameEvent.LADDER_RANK_DATAVIEW_CELL_CLICKED, OnSwitchAvatar);
        AddSingleViewEvent(GameEvent.GET_USER_DETAIL_ACK, OnUserDetailAck);
    }
    public override void Reset()
    {
        // Clearing the selection makes RequestSelectedRankViewCellAvatar return early until a row
        // is chosen again.
        m_SelectedRankCellData = null;
    }
    protected override void OnInitView(params object[] objs)
    {
        if (null != kg)
        {
            // The up tab is always checked when the view opens.
            kg.CheckBoxShow(true);
            // The down tab, which requests season 1, is shown only when the current season info
            // reports a preview season.
            if(DataShortcut.M_LadderData.M_CurSeasonInfo.HasPreviewSeason())
            {
                kg.SetDownBtnState(true);
            }
            else
            {
                kg.SetDownBtnState(false);
            }
            Refresh();
        }
    }
    void ClickRankCloseBtn(params object[] objs)
    {
        kg.gameObject.SetActive(false);
    }
    protected override void OnUpdate()
    {

    }
    protected void OpenView(params object[] objs)
    {
        if (kg)
        {
            kg.OpenView();
        }
    }
    protected void SignUp(params object[] objs)
    {

    }
    void ViewClickUP(params object[] objs)
    {
        LadderMessage.LM_RANKLIST_REQ(0);
    }
    void ViewClickDown(params object[] objs)
    {
        LadderMessage.LM_RANKLIST_REQ(1);
    }
    /// <summary>
    /// The player's own row is found by comparing nicknames with either the row's nick or its
    /// coupleNick. For example, in the rows [A] and [B with C], the player C matches the second
    /// row.
    /// </summary>
    void Refresh(params object[] objs)
    {
        UserDetail userDetail = DataShortcut.GetMyDatail();
        string nickName = userDetail.M_NickName;

        // 获取自己的 rankModel
        int count = Singleton<LadderRankModel>.instance.count;
        LadderRankModelNode myRankModel = null;
        for (int i = 0; i < count; i++)
        {
            myRankModel = Singleton<LadderRankModel>.instance.GetDataValueAt(i);
            if (nickName == myRankModel.nick || nickName == myRankModel.coupleNick)
            {
                break;
            }
            else
            {
                // Resetting on each miss means myRankModel is null after the loop unless a row
                // matched, and the panel then shows the "not in list" state.
                myRankModel = null;
            }
        }
        kg.ShowMyRank(myRankModel);
        // After every list refresh the first row is selected, so its avatar is requested.
        OnSwitchAvatar(0);
    }
    void OnSwitchAvatar(params object[] objs)
    {
        // The first argument is the data index of the clicked row.
        int cellIndex = (int)objs[0];
        m_SelectedRankCellData = Singleton<LadderRankModel>.instance.GetDataValueAt(cellIndex);
        RequestSelectedRankViewCellAvatar();
    }
    void RequestSelectedRankViewCellAvatar()
    {
        if (m_SelectedRankCellData == null)
            return;

        string nickName = m_SelectedRankCellData.nick;
        string coupleNickName = m_SelectedRankCellData.coupleNick;
        List<string> nameList = new List<string>();
        nameList.Add(nickName);
        // Couple rows request both players' details, and single rows request only the first name.
        if (m_SelectedRankCellData.M_isCoupleGame)
        {
            nameList.Add(coupleNickName);
        }
        // This control is passed as the second argument so that the reply can be matched to its
        // requester.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GET_USER_DETAIL, nameList, this);
    }
    void OnUserDetailAck(params object[] objs)
    {
        // Only replies whose second argument is this control are handled. Replies for other
        // requesters are ignored.
        if (this == objs[1])
        {
            string nickName = m_SelectedRankCellData.nick;
            string coupleNickName = m_SelectedRankCellData.coupleNick;
            // Role info is read back by nickname from the user data, where the detail reply is
            // expected to have stored it.
            RoleInfo roleInfo = DataShortcut.M_UserData.GetRoleInfoByNickName(nickName);
            RoleInfo roleInfoCouple = null;
            if (m_SelectedRankCellData.M_isCoupleGame)
            {
                roleInfoCouple = DataShortcut.M_UserData.GetRoleInfoByNickName(coupleNickName);
            }
            kg.ShowAvatar(roleInfo, roleInfoCouple);
        }
    }

    void OnClickClose(params object[] objs)
    {
        kg.gameObject.SetActive(false);
    }
}
