/*
 * Holds the latest answer to a follow-player request and the chase state that links the request
 * reply to the channel-select reply. ChaseRoomMessage fills in the location through
 * UpdateChaseRoomAck on success. ChaseRoomControl reads it and sets M_iChaseRoomState.
 */
using UnityEngine;

public class ChaseRoomData : BaseData
{
    private string m_playerNickName = string.Empty;
    private int m_playerChannel = -1;
    private int m_playerPanID = -1;
    private int m_playerRoomID = -1;
    private bool m_playerIsPwd = false;
    /// <summary>
    /// 0 means none, 1 the lobby and 2 the community hall, as set by ChaseRoomControl.
    /// </summary>
    private int m_ChaseRoomState = 0;

    public ChaseRoomData()
    {

    }

    /// <summary>
    /// Resets the name, channel, room and password flag; M_playerPanID and the chase state keep
    /// their values.
    /// </summary>
    public void Reset()
    {
        m_playerNickName = string.Empty;
        m_playerChannel = 0;
        m_playerRoomID = -1;
        m_playerIsPwd = false;
    }

    public string M_playerNickName
    {
        get { return m_playerNickName; }
        set { m_playerNickName = value; }
    }

    public int M_playerChannel
    {
        get { return m_playerChannel; }
        set { m_playerChannel = value; }
    }

    public int M_playerPanID
    {
        get { return m_playerPanID; }
        set { m_playerPanID = value; }
    }

    public int M_playerRoomID
    {
        get { return m_playerRoomID; }
        set { m_playerRoomID = value; }
    }

    public bool M_playerIsPwd
    {
        get { return m_playerIsPwd; }
        set { m_playerIsPwd = value; }
    }

    /// <summary>
    /// 2种状态
    /// 一种是聊天室状态
    /// 一种是游戏房间状态
    /// 0什么都不是
    /// </summary>
    public int M_iChaseRoomState
    {
        set { m_ChaseRoomState = value; }
        get { return m_ChaseRoomState; }
    }

    public void UpdateChaseRoomAck(int channel, int panID, int roomID, bool isPwd)
    {
        m_playerChannel = channel;
        m_playerPanID = panID;
        m_playerRoomID = roomID;
        m_playerIsPwd = isPwd;
    }
}
