/*
 * Controls the social view. AddEvent wires open and close events to the view, routes add, delete
 * and select-player clicks to requests, and maps the list tabs and their acks to handlers. A tab
 * click empties the shared social collection, records the new SocialType on
 * DataShortcut.M_SocialData and sends the matching list request. The ack handlers do no data work:
 * they only call ResetDragPanelPos and, for the friend, attention, recommend and family lists,
 * ChooseSex(false) on kg.
 */
using com.zalvivik.UIFramework;
using UnityEngine;

public class SocialControl : BaseViewControl<SocialView>
{

    #region override
    protected override void OnInit()
    {
    }


    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.SOCIAL_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.SOCIAL_VIEW_CLOSE);

        AddCustomerEvent(GameEvent.SOCIAL_ONCLICK_ADDFRIEND, OnClickAddFriend);
        AddCustomerEvent(GameEvent.SOCIAL_ONCLICK_DELETEFRIEND, OnClickDeleteFriend);
		// The friend click is registered with AddCustomerEvent, like add and delete, while the
		// other tabs use AddSingleViewEvent.
		AddCustomerEvent(GameEvent.SOCIAL_ONCLICK_FRIEND, OnClickFriend);

        AddSingleViewEvent(GameEvent.SOCIAL_ONCLICK_ALL, OnClickAll);
        AddSingleViewEvent(GameEvent.SOCIAL_ONCLICK_MALE, OnClickMale);
        AddSingleViewEvent(GameEvent.SOCIAL_ONCLICK_FEMALE, OnClickFemale);
        AddSingleViewEvent(GameEvent.SOCIAL_ONCLICK_ATTENTION, OnClickAttention);
        AddSingleViewEvent(GameEvent.SOCIAL_ONCLICK_RECOMMEND, OnClickRecommend);
        AddSingleViewEvent(GameEvent.SOCIAL_ONCLICK_FAMILY, OnClickFamily);

        AddSingleViewEvent(GameEvent.SOCIAL_ALL_ACK, AllAck);
        AddSingleViewEvent(GameEvent.SOCIAL_MALE_ACK, MaleAck);
        AddSingleViewEvent(GameEvent.SOCIAL_FEMALE_ACK, FemaleAck);
        AddSingleViewEvent(GameEvent.SOCIAL_FRIEND_ACK, FriendAck);
        AddSingleViewEvent(GameEvent.SOCIAL_ATTENTION_ACK, AttentionAck);
        AddSingleViewEvent(GameEvent.SOCIAL_RECOMMEND_ACK, RecommendAck);
        AddSingleViewEvent(GameEvent.SOCIAL_FAMILY_ACK, FamilyAck);

        AddSingleViewEvent(GameEvent.SOCIAL_ONCLICK_SELECTPLAYER, OnClickSelectPlayer);

        AddSingleViewEvent(GameEvent.DEL_FRIEND_ACK, DeleteFriendAck);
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

    #endregion

    #region 内部实现

    /// <summary>
    /// 点击全部
    /// </summary>
    /// <param name="objs"></param>
    private void OnClickAll(params object[] objs)
    {
        // Clearing matters because SocialData.AddSocialInformation skips nicknames already stored,
        // so entries from the previous tab would otherwise stay.
        SocialData data = DataShortcut.M_SocialData;
        //切换类型之前需把上一类型数据清除
        data.ClearSocialInformation();
        data.SetSocialType(SocialData.SocialType.All);
        // The type's integer value is the list selector sent to the server, here 0.
        SocialMessage.XG_USERLIST_REQ((int)SocialData.SocialType.All);
    }

    /// <summary>
    /// 点击男
    /// </summary>
    /// <param name="objs"></param>
    private void OnClickMale(params object[] objs)
	{
		// Same steps as OnClickAll with the Male type (1), written without the local variable.
		DataShortcut.M_SocialData.ClearSocialInformation();
		DataShortcut.M_SocialData.SetSocialType(SocialData.SocialType.Male);
        SocialMessage.XG_USERLIST_REQ((int)SocialData.SocialType.Male);
    }

    /// <summary>
    /// 点击女
    /// </summary>
    /// <param name="objs"></param>
    private void OnClickFemale(params object[] objs)
    {
        SocialData data = DataShortcut.M_SocialData;
        //切换类型之前需把上一类型数据清除
        data.ClearSocialInformation();
        data.SetSocialType(SocialData.SocialType.Female);
        SocialMessage.XG_USERLIST_REQ((int)SocialData.SocialType.Female);
    }

    /// <summary>
    /// 点击好友
    /// </summary>
    /// <param name="objs"></param>
    private void OnClickFriend(params object[] objs)
    {
        // Unlike the other tabs, this neither clears the collection nor sets a SocialType; it only
        // requests the friend list.
        SocialMessage.XG_FRIENDLIST_REQ();
    }

    /// <summary>
    /// 点击关注
    /// </summary>
    /// <param name="objs"></param>
    private void OnClickAttention(params object[] objs)
    {
        SocialData data = DataShortcut.M_SocialData;
        //切换类型之前需把上一类型数据清除
        data.ClearSocialInformation();
        data.SetSocialType(SocialData.SocialType.Attention);
        // The attention, recommend and family requests take no type argument; the type is recorded
        // only in SocialData.
        SocialMessage.XG_FRIEND_APPLY_LIST_REQ();
    }

    /// <summary>
    /// 点击推荐
    /// </summary>
    /// <param name="objs"></param>
    private void OnClickRecommend(params object[] objs)
    {
        SocialData data = DataShortcut.M_SocialData;
        //切换类型之前需把上一类型数据清除
        data.ClearSocialInformation();
        data.SetSocialType(SocialData.SocialType.Recommend);
        SocialMessage.RECOMMEND_FRIEND_LIST_REQ();
    }

    /// <summary>
    /// 点击家族
    /// </summary>
    /// <param name="objs"></param>
    private void OnClickFamily(params object[] objs)
    {
        SocialData data = DataShortcut.M_SocialData;
        //切换类型之前需把上一类型数据清除
        data.ClearSocialInformation();
        data.SetSocialType(SocialData.SocialType.Family);
        SocialMessage.FAMILY_GET_MEMBER_LIST_REQ();
    }

    /// <summary>
    /// 全部回包
    /// </summary>
    /// <param name="objs"></param>
    private void AllAck(params object[] objs)
    {
        // The all, male and female acks only call ResetDragPanelPos; the list data is not touched
        // here.
        kg.ResetDragPanelPos();
    }

    /// <summary>
    /// 男回包
    /// </summary>
    /// <param name="objs"></param>
    private void MaleAck(params object[] objs)
    {
        kg.ResetDragPanelPos();
    }

    /// <summary>
    /// 女回包
    /// </summary>
    /// <param name="objs"></param>
    private void FemaleAck(params object[] objs)
    {
        kg.ResetDragPanelPos();
    }

    /// <summary>
    /// 好友回包
    /// </summary>
    /// <param name="objs"></param>
    private void FriendAck(params object[] objs)
    {
        // Friend-style lists also call ChooseSex(false) after resetting the drag position.
        kg.ResetDragPanelPos();
        kg.ChooseSex(false);

    }

    /// <summary>
    /// 关注回包
    /// </summary>
    /// <param name="objs"></param>
    private void AttentionAck(params object[] objs)
    {
        kg.ResetDragPanelPos();
        kg.ChooseSex(false);
    }

    /// <summary>
    /// 推荐回包
    /// </summary>
    /// <param name="objs"></param>
    private void RecommendAck(params object[] objs)
    {
        kg.ResetDragPanelPos();
        kg.ChooseSex(false);
    }

    /// <summary>
    /// 家族回包
    /// </summary>
    /// <param name="objs"></param>
    private void FamilyAck(params object[] objs)
    {
        kg.ResetDragPanelPos();
        kg.ChooseSex(false);

    }

    /// <summary>
    /// 添加朋友（发送添加好友请求）
    /// </summary>
    /// <param name="objs"></param>
    private void OnClickAddFriend(params object[] objs)
    {
        // objs[0] must be a string; it is passed unchanged as the target of the friend request.
        SocialMessage.XG_FRIENDADD_REQ((string)objs[0]);
    }

    /// <summary>
    /// 删除好友（发送删除好友请求）
    /// </summary>
    /// <param name="objs"></param>
    private void OnClickDeleteFriend(params object[] objs)
    {
        // Same contract as add: objs[0] is cast to string and sent in the delete request.
        SocialMessage.XG_FRIENDDEL_REQ((string)objs[0]);
    }

    /// <summary>
    /// 选择玩家头像
    /// </summary>
    /// <param name="objs"></param>
    private void OnClickSelectPlayer(params object[] objs)
    {
        // Re-raises the click as PLAYERINFO_BASE_OPEN with the Player panel type and the string
        // from objs[0].
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_BASE_OPEN, CommonData.ShowPanelType.Player,(string)objs[0]);
    }

    /// <summary>
    /// 删除好友确认回包
    /// </summary>
    /// <param name="objs"></param>
    private void DeleteFriendAck(params object[] objs)
    {
        // Runs on the delete confirmation ack and leaves the list update to RefreshDelFriend.
        kg.RefreshDelFriend();
    }

    #endregion 内部实现
}
