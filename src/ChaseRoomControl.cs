/*
 * Runs the follow-a-player flow. A click sends a request by nickname, the reply decides whether to
 * stay and chase a room or to switch channel, and the channel-select reply picks the next scene.
 * M_iChaseRoomState in ChaseRoomData carries that choice between the two replies: 1 leads to the
 * lobby, and any other value leads to the community hall. The reply handlers unbox their results,
 * so the boxed types must match what the message classes send.
 */
using UnityEngine;

public class ChaseRoomControl : BaseControl
{
    protected override void OnInit()
    {

    }

    protected override void AddEvent()
    {
        //点击id
        AddCustomerEvent(GameEvent.CHASEROOM_ONCLICK_GOROOM, this.OnClickChaseRoom);
        AddCustomerEvent(GameEvent.CHASEROOM_MSG_XG_USER_CHASE_CHAR_ROOM_ACK, this.XG_USER_CHASE_CHAR_ROOM_ACK);
        AddCustomerEvent(GameEvent.GW_CHANNELSEL_ACK, this.OnGWChannelSelAck);
    }

    public override void Reset()
    {
    }

    protected override void OnUpdate()
    {

    }

    private void OnClickChaseRoom(params object[] objs)
    {
        // While the user is in a room and marked ready, no request is sent; the panel closes and a
        // tip is shown instead.
        if(DataShortcut.M_RoomData.IsRoomNumState() && DataShortcut.M_RoomData.M_SelfUserState() == RoomUserState.IsReady){
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CHASEROOM_CLOSE);
            PromptDlg.getInstance.initSimple(LanguageKey.LANGUUAGE_KEY_226, -250f);
        }else{
            // objs[0] must be the target nickname as a string.
            string nickName = (string)objs[0];
            ChaseRoomMessage.XG_USER_CHASE_CHAR_ROOM_REQ(nickName);
        }
    }

    private void XG_USER_CHASE_CHAR_ROOM_ACK(params object[] objs)
    {
        ChaseRoomData data = DataShortcut.M_ChaseRoomData;
        // Cleared first so that a failed reply leaves no stale choice for OnGWChannelSelAck.
        data.M_iChaseRoomState = 0;

        // ChaseRoomMessage raises this event with a byte, so the unbox must stay byte.
        byte result = (byte)objs[0];
        switch (result)
        {
            case 0://success
                #region Success
                // With planet and channel both -1, no channel switch is sent. The room ID then
                // chooses between the no-room tip, the same-room tip or a direct room chase.
                if (data.M_playerPanID == -1 && data.M_playerChannel == -1)
                {
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CHASEROOM_CLOSE);

                    if (data.M_playerRoomID == -1)
                    {
                        PromptDlg.getInstance.initSimple(LanguageKey.PLAYER_INFO_CHANNEL_SEL_TIP, -250f);
                    }
                    else if (data.M_playerRoomID == DataShortcut.M_RoomData.GetRoomNum())
                    {
                        PromptDlg.getInstance.initSimple(LanguageKey.STATEROOM_SAMEROOM, -250f);
                    }
                    else
                    {
                        data.M_iChaseRoomState = 1;

                        //组队退出
                        if(DataShortcut.M_RoomData.IsRoomNumState()){
                            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_OUTOF, State.StateLobby);
                        }

                        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CHASEROOM_START);
                    }
                }
                else
                {
                    // If the friend is in a room the state is 1, which leads to the lobby;
                    // otherwise it is 2, which leads to the community hall.
                    data.M_iChaseRoomState = (data.M_playerRoomID >= 0) ? 1 : 2;
                    if(DataShortcut.M_RoomData.IsRoomNumState()){
                        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_OUTOF, State.StateLobby);
                    }

                    // Leaves the current channel, then asks for the target's; the reply arrives in
                    // OnGWChannelSelAck.
                    ChannelMessage.XG_CHANNELOUT_REQ();
                    ChannelMessage.GW_CHANNELSEL_REQ((ushort)data.M_playerPanID, (ushort)data.M_playerChannel);
                }
                #endregion
                break;
            case 2://玩家不在线
                PromptDlg.getInstance.initSimple(LanguageKey.CHASRROOM_OFFLINE, -250f);
                break;
        }
    }

    private void OnGWChannelSelAck(params object[] objs)
    {
        // Unboxed as int, matching the int result that ChannelMessage sends.
        int result = (int)objs[0];
        if (result == 0)
        {
            ChaseRoomData data = DataShortcut.M_ChaseRoomData;
            // Any state other than 1, including 0 after a channel change made outside this flow,
            // goes to the community hall.
            if (data.M_iChaseRoomState == 1)
            {
                Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateLobby);
            }
            else
            {
                Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateCommunityHall);
            }
        }
        else if (result < 6)
        {
            // Results 1 to 5 map to keys built by suffix: result 3 gives LANGUUAGE_KEY_172.
            string temp = UserMgr.getInstance.languageReader["LANGUUAGE_KEY_17" + (result - 1)];
            PromptDlg.getInstance.initSimple(temp, -250f);
        }
        else
        {
            // Results 6 and above share one generic tip.
            PromptDlg.getInstance.initSimple(LanguageKey.PLAYER_INFO_GW_CHANNELSEL_ACK_TIP, -250f);
        }
    }
}
