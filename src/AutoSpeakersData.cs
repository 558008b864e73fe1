/*
 * Holds the player's pending auto speaker send and the list of broadcasts received from the
 * server, each of which plays out its remaining speakers over time.
 */
using System.Collections.Generic;
using UnityEngine;

public class AutoSpeakersServerData
{
    public string strNick = string.Empty;
    private int viplevel;
    private string strContent = string.Empty;
    private float elapseTime;
    private int m_AllSpeakerCount;
    private bool m_IsAddOn;
    private int speakerLeftCount;
    private int intervalTime;
    public byte m_SendColor;

    public AutoSpeakersServerData()
    {

    }

    public AutoSpeakersServerData(string nickName, int vip, float elapse, bool isAddon, int speakerCount, string speakerContent, byte sendColor)
    {
        // The count left is the whole number of intervals in the remaining time, e.g. 25 with an
        // interval of 10 gives 2.
        intervalTime = Singleton<GlobalManager>.instance.autoHornInterval;
        speakerLeftCount = (int)(elapse / intervalTime);
        strNick = nickName;
        viplevel = vip;
        elapseTime = elapse;
        m_IsAddOn = isAddon;
        m_AllSpeakerCount = speakerCount;
        strContent = speakerContent;
        m_SendColor = sendColor;
    }

    public bool IsDead()
    {
        // Counts down in seconds on each call; an entry is dead once its time is up and nothing is
        // left.
        elapseTime -= Time.deltaTime;
        if (elapseTime < 0 && speakerLeftCount <= 0)
            return true;

        return false;
    }

    public bool IsSend()
    {
        // Due when the time still needed exceeds the time left: with 2 left and interval 10, one
        // goes out once under 20 remains, the next once under 10.
        return speakerLeftCount * intervalTime > elapseTime ? true : false;
    }

    public string SendSpeaker()
    {
        speakerLeftCount -= 1;
        // With add-on the text gets a running number, e.g. total 5 and 1 left after this send
        // gives " +4".
        return m_IsAddOn ? strContent + " +" + (m_AllSpeakerCount - speakerLeftCount) : strContent;
    }
}

public class AutoSpeakersData : BaseData
{
    public bool bSendSpeakersAddon;
    public int iSpeakersCount;
    public int iCurrentSpeaker;
    public float fLastSendingTime;
    public string strSendingMessage = string.Empty;

    public List<AutoSpeakersServerData> ms_vAutoSpeakersData = new List<AutoSpeakersServerData>();

    public int iOwnedSpeakersCount;

    public AutoSpeakersData()
    {
    }


    public bool IsSendingSpeakers()
    {
        // True while fewer speakers have gone out than were requested.
        return iCurrentSpeaker < iSpeakersCount;
    }

    public void AddData(AutoSpeakersServerData Data)
    {
        ms_vAutoSpeakersData.Add(Data);
    }

    public void ClearData()
    {
        ms_vAutoSpeakersData.Clear();
    }

    public void Reset()
    {

    }
}
