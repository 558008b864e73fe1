/*
 * Controller for the baby entry view, which it reaches through kg. The view's OnEnable and
 * OnDisable raise the open and close events. On open, OnInitView refreshes the show widget and
 * requests baby info and badge data. Server replies arrive as game events, and the handlers
 * rebuild the figures, widget, adoption animation and name on the view. BABY_STATEBABY_OPEN stores
 * a StateBaby, which is also told when baby info arrives.
 */
using UnityEngine;

public class BabyEntryControl : BaseViewControl<BabyEntryView>
{
    StateBaby stateBaby;

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.BABY_ENTRY_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.BABY_ENTRY_VIEW_CLOSE);
        AddCustomerEvent(GameEvent.BABY_STATEBABY_OPEN, InitOldView);

        AddSingleViewEvent(GameEvent.BABY_MSG_BABYINFO_ACK, OnBabyInfoAck);
        AddSingleViewEvent(GameEvent.BABY_ONCLICKSHOWBABY, OnClickShowBaby);
        AddSingleViewEvent(GameEvent.BABY_INFO_HIDE_ACK, OnBabyInfoHideAck);
        AddSingleViewEvent(GameEvent.BABY_ADOPTION_ANIMATION, OnAdoptionAnim);
        AddSingleViewEvent(GameEvent.BABY_ONCLICK_ADOPTION, OnClickAdoptionSendMsg);
        AddSingleViewEvent(GameEvent.BABY_AVATARCHANGE_ACK, OnBabyAvatarChangeAck);
        AddSingleViewEvent(GameEvent.BABY_REFRESH_NAME, RefreshBabyName);
    }
    protected override void OnInitView(params object[] objs)
    {
        // kg is the open view, and every refresh and request here depends on it.
        if (kg != null)
        {
            kg.RefreshBabyWidget();
            UserMessage.BabyInfoReq();
            BadgeMessage.BadgeInUsingReq(DataShortcut.GetMyDatail().M_NickName);
        }
    }

    private void InitOldView(params object[] objs)
    {
        // The event must carry the StateBaby as its first argument.
        stateBaby = (StateBaby)objs[0];
    }

    protected override void OnUpdate()
    {
    }
        
    public override void Reset()
    {
    }

    #region Event
    private void OnBabyInfoAck(params object[] objs)
    {
        string myNickName = DataShortcut.M_UserData.M_MyNickName;
        // Whether a baby is owned decides between the two layouts in CreatePlayer: adoption
        // choices or the owned baby.
        bool bBabyOwned = DataShortcut.M_UserData.MyHasBaby();
        if (kg != null)
        {
            kg.RefreshAdoptionAnim(false);
            kg.CreatePlayer(bBabyOwned);
            kg.RefreshBabyWidget();
        }
        if (stateBaby != null)
        {
            stateBaby.OnBabyInfoAck(bBabyOwned);
        }
    }

    void OnBabyAvatarChangeAck(params object[] objs)
    {
        // Passes true, so the figures are rebuilt in the owned-baby layout with the changed
        // outfit.
        kg.CreatePlayer(true);
    }

    void OnClickShowBaby(params object[] objs)
    {
        // Only asks the server to toggle visibility. The widget refresh waits for
        // BABY_INFO_HIDE_ACK.
        BabyMessage.BABY_INFO_HIDE_REQ();
    }

    void OnBabyInfoHideAck(params object[] objs)
    {
        if (kg != null)
        {
            kg.RefreshBabyWidget();
        }
    }

    void OnAdoptionAnim(params object[] objs)
    {
        // objs[0] is a bool that shows or hides the adoption animation. The adopt ack raises it
        // with true.
        kg.RefreshAdoptionAnim((bool)objs[0]);
    }

    void OnClickAdoptionSendMsg(params object[] objs)
    {
        // Clicking adopt only requests baby info again. OnBabyInfoAck then rebuilds the view from
        // the reply.
        UserMessage.BabyInfoReq();
    }

    void RefreshBabyName(params object[] objs)
    {
        string nickName = (string)objs[0];
        kg.RefreshBabyName(nickName);
    }
    #endregion
}
