using System.Collections.Generic;

/// <summary>
/// Shows the role of a chosen rank row on its board: RANKROLESHOW_VIEW_CREATE carries the board
/// view and the row's name(s); the details are asked for (GET_USER_DETAIL) and the role is built
/// when they come back for this requester. RANKROLESHOW_VIEW_CLOSE forgets the board.
/// </summary>
public class RankRoleShowControl : BaseControl
{
    private StateRankBaseView m_View;
    private string m_NickName;
    private string m_NickName2;

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCustomerEvent(GameEvent.RANKROLESHOW_VIEW_CREATE, ShowRole);
        AddCustomerEvent(GameEvent.RANKROLESHOW_VIEW_CLOSE, Close);
        AddCustomerEvent(GameEvent.GET_USER_DETAIL_ACK, OnUserDetailAck);
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
        m_View = null;
    }

    private void ShowRole(params object[] objs)
    {
        m_View = objs[0] as StateRankBaseView;
        m_NickName = (string)objs[1];
        m_NickName2 = objs.Length > 2 ? (string)objs[2] : string.Empty;
        if (m_View == null || string.IsNullOrEmpty(m_NickName))
        {
            return;
        }
        List<string> nameList = new List<string>();
        nameList.Add(m_NickName);
        if (!string.IsNullOrEmpty(m_NickName2))
        {
            nameList.Add(m_NickName2);
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GET_USER_DETAIL, nameList, this);
    }

    private void OnUserDetailAck(params object[] objs)
    {
        if (m_View == null || this != objs[1])
        {
            return;
        }
        RoleInfo roleInfo = DataShortcut.M_UserData.GetRoleInfoByNickName(m_NickName);
        RoleInfo roleInfoPartner = string.IsNullOrEmpty(m_NickName2) ? null : DataShortcut.M_UserData.GetRoleInfoByNickName(m_NickName2);
        if (roleInfo != null)
        {
            m_View.CreatRole(roleInfo, roleInfoPartner);
        }
    }

    private void Close(params object[] objs)
    {
        m_View = null;
    }
}
