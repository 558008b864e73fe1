/*
 * Lists watching players and handles two cell actions. "join" pulls the player into a slot and
 * closes the view; "exitroom" asks for confirmation before removing the player from their slot.
 * The target slot comes from the wedding data when one is set, otherwise from the first free slot
 * of 2 and 3. Closing always resets the wedding data's join slot to -1.
 */
using UnityEngine;

public class WeddingWatchListView : BaseView {
    [SerializeField]
    private UIDataView m_DataView;
    [SerializeField]
    private PopupClose m_PopupClose;

    private byte m_currenttickslot;

    void Start() {
        DataShortcut.M_RoomData.ChangeUserDetailToWatchPlayerData();
        m_DataView.ItemClicked += ButtonClick;
    }

    void OnCloseView() {
            WeddingData data = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetWeddingData();
            // -1 marks that no slot is chosen, and ButtonClick checks for it on the next join.
            data.SetCurrentJoinSlot(-1);
        m_PopupClose.Close();
    }
    
    private void ButtonClick(int temp, int cellindex,string msg) {


        // The clicked row's data is read by cell index from the shared watch collection.
        WacthPlayerInfo playerInfo = Singleton<WacthDataCollection>.instance.GetDataValueAt(cellindex);
        WeddingData weddata = DataShortcut.M_WeddingData;

        RoomData roomdata = DataShortcut.M_RoomData;

        if(msg == "join")
        {
            // With no slot chosen, slot 2 is tried first, then 3; a slot counts only when it holds
            // no user. If both hold users nothing happens and the view stays open.
            if(weddata.GetCurrentJoinSlot() == -1 )
            {
                int joinSlot = 0;
                if (!roomdata.SlotHasUser(2)) {
                    joinSlot = 2;
                } else if (!roomdata.SlotHasUser(3)) {
                    joinSlot = 3;
                } else {
                    return;
                }
                Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_PULLIN, joinSlot, playerInfo.m_SlotContent);
            }
            else 
            {
                // A slot chosen beforehand is used as is, without checking whether it already
                // holds a user.
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_PULLIN, weddata.GetCurrentJoinSlot(), playerInfo.m_SlotContent);
            }
            OnCloseView();
        }
        else if(msg == "exitroom")
        {
            // The slot is kept in a field because the confirmation callback takes no arguments. It
            // is narrowed to byte, which is also the type raised with the remove event.
            m_currenttickslot = (byte)playerInfo.m_Slot;
            string actualString = string.Format(UserMgr.getInstance.languageReader[LanguageKey.ROOM_KICK_OUT_TIPS], playerInfo.m_SlotContent);
            // OnTickOutPlayer is passed as the notice's callback, so the removal and close happen
            // only through it.
            SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, actualString, "Notice", OnTickOutPlayer, null, false);
        }    
    }

    void OnTickOutPlayer()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_SLOT_REMOVE_PLAYER, m_currenttickslot);
        OnCloseView();
    }
}
