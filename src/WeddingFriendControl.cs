/// <summary>
/// Friend list for inviting friends to the wedding room.
/// </summary>
public class WeddingFriendControl : BaseViewControl<WeddingFriendListView>
{
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.WEDDINGFRIEDNVIEW_OPEN);
        AddCloseViewEvent(GameEvent.WEDDINGFRIEDNVIEW_CLOSE);
        // Each friend-list reply accepts the collection's changes and then refreshes the view.
        AddSingleViewEvent(GameEvent.SOCIAL_FRIEND_ACK, OnFriendListAck);
    }

    protected override void OnInitView(params object[] objs)
    {
        if (kg != null)
        {
            SocialMessage.XG_FRIENDLIST_REQ();
        }
    }

    private void OnFriendListAck(params object[] objs)
    {
        // Changes are accepted even when kg is null, so the collection is updated without a view
        // to refresh.
        Singleton<SocialDataCollection>.instance.AcceptChanges();
        if (kg != null)
        {
            kg.RefreshList();
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }
}
