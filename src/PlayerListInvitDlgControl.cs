/*
 * Binds game events for the invite dialog to handlers. Tab clicks send social list requests, and
 * their acknowledgements call AcceptChanges on the shared SocialDataCollection. An info click
 * sends an invite for a nickname, and the invite reply is logged.
 */
using UnityEngine;

public class PLayerListInvitDlgControl : BaseViewControl<PLayerListInvitDlgView>
{
    protected override void OnInit()
    {

    }
    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.ROOM_CLICKINVITE_OPEN);
        AddCloseViewEvent(GameEvent.ROOM_CLICKINVITE_CLOSE);
        AddSingleViewEvent(GameEvent.ROOM_CLICKINVITE_CLICK_ALL, OnClickAll);
        AddSingleViewEvent(GameEvent.ROOM_CLICKINVITE_CLICK_FRIEND, OnClickFriend);
        AddSingleViewEvent(GameEvent.SOCIAL_ALL_ACK, RefreshAll);
        AddSingleViewEvent(GameEvent.SOCIAL_FRIEND_ACK, RefreshFriend);
        AddSingleViewEvent(GameEvent.ROOM_CLICKINVITE_CLICK_INFO, OnClickInfo);
        AddSingleViewEvent(GameEvent.ROOM_CLICKINVITE_MSG_INVITE, MSGInviteReply);
    }

    public override void Reset()
    {

    }
    protected override void OnInitView(params object[] objs)
    {

    }
    protected override void OnUpdate()
    {

    }
    protected void OpenView(params object[] objs)
    {
        if (kg)
        {

        }
    }

    void OnClickAll(params object[] objs)
    {
        // Existing entries are cleared and the type is set to All before page 0 is requested, so
        // the reply fills a fresh list.
        DataShortcut.M_SocialData.ClearSocialInformation();
        DataShortcut.M_SocialData.SetSocialType(SocialData.SocialType.All);
        SocialMessage.XG_USERLIST_REQ(0);
    }
    void OnClickFriend(params object[] objs)
    {
        // Unlike OnClickAll, this sends the request without clearing the collection or changing
        // its type.
        SocialMessage.XG_FRIENDLIST_REQ();
    }
    void RefreshAll(params object[] objs)
    {
        Singleton<SocialDataCollection>.instance.AcceptChanges();
    }
    void RefreshFriend(params object[] objs)
    {
        Singleton<SocialDataCollection>.instance.AcceptChanges();
    }
    void OnClickInfo(params object[] objs)
    {
        // objs[0] must be a string nickname, which is what the view's ButtonClick sends.
        string nickname = (string)objs[0];
        RoomMessage.XG_INVITE_REQ(nickname);
    }
    void MSGInviteReply(params object[] objs)
    {
        Singleton<LogManager>.instance.DebugLog("invite success");
    }
}
