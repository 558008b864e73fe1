/*
 * Builds the auto speaker requests sent through ClientSocket and parses the server's replies: the
 * send result, the full broadcast list and single added broadcasts. Parsed broadcasts go into
 * AutoSpeakersData, and the send result is raised as a GameEvent.
 */
using UnityEngine;

public class AutoSpeakersMessage
{
    private const int XgAutoOpCode = 700;
    private const int XgClientAutoReq = 147;
    private const int XgClientAutoLabaListReq = 149;
    private const int LabaItemId = 900001;

    public static void XgAutoLabaReq(byte nType, int iSpeakersCount, string strSendingMessage)
    {
        // Fields go in order: type, count, text, then the user's send color.
        Singleton<ClientSocket>.instance.SendMessage(XgAutoOpCode, XgClientAutoReq, nType, iSpeakersCount, strSendingMessage, UserMgr.getInstance.bySendColor);
    }

    public static void AutoLabaListReq()
    {
        Singleton<ClientSocket>.instance.SendMessage(XgAutoOpCode, XgClientAutoLabaListReq);
    }
    //发送返回 失败原因

    public static void XG_AUTO_AUTO_LABA_ACK(Message message)
    {
        message.Clear();

        int iResult = 0;
        message.Pop(ref iResult);

        // On success the bag item is reduced by the stored request count before the event fires.
        if (iResult == 0)
        {
            BagInformation Bagjs = DataShortcut.M_BagData.GetBagInfoByItemcode(LabaItemId);
            Bagjs.AddTimes(-DataShortcut.M_AutoSpeakeresData.iSpeakersCount);
        }//减去…………	

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.AUTOSPEAKERS_MSG_AUTOLABA_ACK, iResult);
    }

    public static void XG_AUTO_AUTO_LABA_LIST_ACK(Message message)
    {
        message.Clear();
        int iLablCount = 0;

        string nick = string.Empty;
        byte vip = 0;
        int Time = 0;
        byte Isaddon = 0;
        int LablCount = 0;
        string content = string.Empty;
        byte sendByte = 0;

        message.Pop(ref iLablCount);

        // Replaces the whole list: it is cleared first, then one entry is added per record.
        var asdata = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetAutoSpeakersData();

        asdata.ClearData();

        for (int i = 0; i < iLablCount; ++i)
        {
            // Each record is read in fixed order: nick, vip, time, add-on byte, count, text,
            // color; add-on is true only for byte 1.
            message.Pop(ref nick).Pop(ref vip).Pop(ref Time).Pop(ref Isaddon).Pop(ref LablCount).Pop(ref content).Pop(ref sendByte);
            AutoSpeakersServerData asData = new AutoSpeakersServerData(nick, vip, Time, Isaddon == 1 ? true : false, LablCount, content, sendByte);
            asdata.AddData(asData);
        }
    }

    public static void XG_AUTO_AUTO_LABA_ADDUSER_NTF(Message message)
    {
        string nick = string.Empty;
        byte vip = 0;
        int Time = 0;
        byte Isaddon = 0;
        int LablCount = 0;
        string content = string.Empty;
        byte sendByte = 0;

        message.Clear();
        // Same record layout as the list reply, appended to the existing list.
        message.Pop(ref nick).Pop(ref vip).Pop(ref Time).Pop(ref Isaddon).Pop(ref LablCount).Pop(ref content).Pop(ref sendByte);
        AutoSpeakersServerData asData = new AutoSpeakersServerData(nick, vip, Time, Isaddon == 1 ? true : false, LablCount, content, sendByte);
        SingletonBehaviour<GameMainControl>.instance.GetGameData().GetAutoSpeakersData().AddData(asData);
    }
}
