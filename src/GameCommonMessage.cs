/*
 * Builds and parses the client's common game messages. Request methods send an operation code
 * through the ClientSocket singleton. The matching handlers read the reply from a Message, write
 * the values into shared data reached via DataShortcut or UserMgr, and raise a GameEvent so
 * listeners can refresh.
 */
using System;
using UnityEngine;

public class GameCommonMessage
{
    //\u83b7\u53d6\u81ea\u5df1\u83a8\u5f24\u91d1\u5e01\u6570
    public static void XG_GET_NOW_MB_REQ()
    {
        ClientSocket _socket = Singleton<ClientSocket>.instance;
        _socket.SendMessage((int)EMsgDB.MSG_XG_OPERATE, (int)EMsgDBOperation_Zaldaza.MSGGAMECOMMON_XG_GET_NOW_MB_REQ);
    }

    public static void XG_GET_NOW_MB_ACK(Message msg)
    {
        msg.Clear();

        // The reply carries diamond cash, gold cash and then level, and the values are popped in
        // that order.
        int _mcash = 0;
        int _gcash = 0;
        int _levle = 0;
        msg.Pop(ref _mcash).Pop(ref _gcash).Pop(ref _levle);

        UserDetail _user = DataShortcut.M_UserData.M_MyDetail;
        _user.SetGoldCash(_gcash);
        _user.SetDiamondCash(_mcash);
        // Level is cast to ushort, so values outside 0 to 65535 wrap.
        _user.SetLevel((ushort)_levle);
        LogManager.instance.DebugLog("mcash = " + DataShortcut.GetMyDatail().M_DiamondCash + " ,gcash = " + DataShortcut.GetMyDatail().M_GoldCash);
        // Raised only after the user detail is updated, so listeners read the new values.
        GameEventControl.instance.TriggerEvent((GameEvent.XG_GET_NOW_MB_ACK), new System.Object[0]);

    }

    //\u6240\u6709\u8bbe\u7f6e\u9879
    public static void OnSaveConfigReq(byte bgVolumn, byte inviteState, byte confirmState)
    {
        ClientSocket _socket = Singleton<ClientSocket>.instance;
        _socket.SendMessage((int)EMsgDB.MSG_XG_OPERATE, (int)EMsgDBOperation_Zaldaza.MSGGAMECOMMON_SAVE_CONFIG, bgVolumn, inviteState,confirmState );
    }

    public static void OnSaveConfigAck(Message msg)
    {
        msg.Clear();

        int result = 0;
    	byte bgVolumn = 0;
    	byte inviteState = 0;
    	byte confirmState = 0;
        // Only result 0 carries the three settings; any other result leaves the stored settings
        // untouched.
        msg.Pop(ref result);
        if (result == 0)
        {
            msg.Pop(ref bgVolumn).Pop(ref inviteState).Pop(ref confirmState);
			
			DataShortcut.M_GetGameSettingData.SetBGVolumn(bgVolumn);
    		DataShortcut.M_GetGameSettingData.SetForbidInviteState(inviteState);
    		DataShortcut.M_GetGameSettingData.SetTipState(confirmState);
			
			// The stored volume is divided by 100, so 80 becomes 0.8 for the music system.
			SingletonBehaviour<GameMainControl>.instance.GetBGMusicSystem().SetVolume( DataShortcut.M_GetGameSettingData.GetBGVolume()/100.0f);

            GameEventControl.instance.TriggerEvent( GameEvent.GAMESETTING_REFRESH, new System.Object[0] );
        }
		else if( result == 1)
		{
		}
    }

    public static void OnRequestVersionShiled()
    {
        ClientSocket _socket = Singleton<ClientSocket>.instance;
        _socket.SendMessage((int)EMsgDB.MSG_XG_GAME_ACT_COMMON, (int)EMsgDBOperation_GameActCommon.MSGGAMECOMMON_XG_REQUEST_VERSION_SHIELD);
    }

    public static void OnRespondVersionShiled(Message msg)
    {
        byte byVersion = 0;
        msg.Pop(ref byVersion);
        LogManager.instance.DebugLog("_____________________byVersion (0_open,1_close) = " + byVersion);
        // A zero byte sets ShieldState to 2 and any other value sets it to 1; the event fires in
        // both cases.
        if (byVersion == 0)
        {
            UserMgr.getInstance.ShieldState = 2;
        }
        else
        {
            UserMgr.getInstance.ShieldState = 1;
        }
        GameEventControl.instance.TriggerEvent(GameEvent.GET_VERSION_SHIELD_ACK, new System.Object[0]);
    }
}
