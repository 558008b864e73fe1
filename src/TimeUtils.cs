using UnityEngine;

/// <summary>
/// Server clock sync: SynTime asks the system server (700/XG_SYNC_TIME_REQ), SynTime_battle the
/// battle node (30000/BATTLE_XG_SYNC_TIME_REQ); each reply carries the server time in seconds and
/// is kept with the local time it came in at.
/// </summary>
public class TimeUtils : Singleton<TimeUtils>
{
    public int serverTime;
    public float syncTime;
    public int serverTime_battle;
    public float syncTime_battle;

    public void SynTime()
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.XG_BASE, (int)XG_BASE.XG_SYNC_TIME_REQ);
    }

    public void SynTime_battle()
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.BATTLE_NODE_BASE, (int)BATTLE_NODE_BASE.BATTLE_XG_SYNC_TIME_REQ);
    }

    public void OnTimeMsg(Message msg)
    {
        msg.Clear();
        msg.Pop(ref serverTime);
        syncTime = Time.realtimeSinceStartup;
    }

    public void OnTimeMsg_battle(Message msg)
    {
        msg.Clear();
        msg.Pop(ref serverTime_battle);
        syncTime_battle = Time.realtimeSinceStartup;
    }
}
