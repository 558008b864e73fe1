/// <summary>
/// Controller for the shop's friend-picker view. Open and close events are bound to the view. On
/// init it sends a friend-list request, but only when kg is set. When SOCIAL_FRIEND_ACK arrives, it
/// commits pending changes in the social data collection.
/// </summary>
public class ShopFriendListControl : BaseViewControl<ShopFriendListView>
{
    protected override void OnInit()
    {
        
    }

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.SHOP_FRIENDLISTVIEW_OPEN);
        AddCloseViewEvent(GameEvent.SHOP_FRIENDLISTVIEW_CLOSE);
        AddSingleViewEvent(GameEvent.SOCIAL_FRIEND_ACK, OnFriendListAck);
    }

    protected override void OnInitView(params object[] objs)
    {
        if (kg != null)
        {
            SocialMessage.XG_FRIENDLIST_REQ();
        }
    }

    public override void Reset()
    {
        
    }
    
    protected override void OnUpdate()
    {
        
    }

    void OnFriendListAck(params object[] objs)
    {
        Singleton<SocialDataCollection>.instance.AcceptChanges();
    }
}
