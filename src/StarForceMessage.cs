/*
 * Sends the star-up request for an item code, and turns the server's reply into a HO_FORCEITEM_ACK
 * event.
 */
using UnityEngine;

public class StarForceMessage : MonoBehaviour
{
    /// <summary>
    /// 请求渡过升星
    /// </summary>
    /// <param name="itemCode"></param>
    public static void HoForceItemReq(int itemCode)
    {
        Singleton<ClientSocket>.instance.SendMessage(1900, 10, itemCode);
    }

    /// <summary>
    /// 升星回包
    /// </summary>
    /// <param name="msg"></param>
    public static void HoForceItemAck(Message msg)
    {
        msg.Clear();
        int iResult = 0;                                        // 0:成功 -x：错误码
        int iStarMain = 0;
        int iStarFashion = 0;
        // Fields come in order: the result, then, only when it is 0, the main and fashion star
        // counts.
        msg.Pop(ref iResult);
        if (iResult == 0)
        {
            msg.Pop(ref iStarMain).Pop(ref iStarFashion);
            // Adds the main count to the local avatar star total before the event fires, so
            // handlers that read GetAvatarStar see the new value.
            DataShortcut.GetMyDetail().AddAvatarStar(iStarMain);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.HO_FORCEITEM_ACK, iResult,iStarMain,iStarFashion);
        }
        else
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.HO_FORCEITEM_ACK, iResult);
        }

    }

}
