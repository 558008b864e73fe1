//跳舞数据
public class DanceData : BaseData
{
    public DanceData()
    {
        TxtFileHelper.Open();
        SetRevertModeDiff(TxtFileHelper.ReadValue<byte>(TxtFileHelper.TxtFileEnum.revertDiff));
    }


    public void Reset()
    {
    }

    /// <summary>
    /// The song of the next dance, as the start reply brings it (the room's GX_START_ACK, the
    /// rift's TUITU_START_ACK) before the dance scene loads: int songID, float songBPM,
    /// float songStartTime, float songEndTime (seconds from the start), byte songDifficulty,
    /// int songNotes.
    /// </summary>
    public int songID;
    private float m_SongBPM, m_SongStartTime, m_SongEndTime;
    private byte m_SongDifficulty;
    private int m_SongNotes;

    public void PopSong(Message msg)
    {
        msg.Pop(ref songID).Pop(ref m_SongBPM).Pop(ref m_SongStartTime).Pop(ref m_SongEndTime).Pop(ref m_SongDifficulty).Pop(ref m_SongNotes);
    }

    /// <summary>
    /// Puts the song into the dance scene's data as it loads, for the scene's first frame.
    /// </summary>
    public void SetSong(DanceControl dance)
    {
        dance.SetDanceData("songTitle", Singleton<MusicInfoManager>.instance.GetSongTitleByID(songID));
        dance.SetDanceData("songBPM", m_SongBPM);
        dance.SetDanceData("songStartTime", m_SongStartTime);
        dance.SetDanceData("songEndTime", m_SongEndTime);
        dance.SetDanceData("songDifficulty", m_SongDifficulty);
        dance.SetDanceData("songNotes", m_SongNotes);
    }

    /// <summary>
    /// 还原模式难度（0表示无还原模式）
    /// </summary>
    private byte m_RevertModeDiff; //0至2级表示one_key_level

    public byte M_RevertModeDiff
    {
        get { return m_RevertModeDiff; }
    }

    /// <summary>
    /// 还原模式是否开启（定制按键出现后，不允许玩家开启）
    /// </summary>
    private bool m_RevertState;

    public bool M_RevertState
    {
        get { return m_RevertState; }
    }

    public void SetRevertModeDiff(byte value)
    {
        m_RevertModeDiff = value;
    }

    /// <summary>
    /// Needs a level of 10 or more and any mode other than heartbeat. Otherwise the feature is
    /// turned off and the difficulty reset to 0.
    /// </summary>
    public void UpdateRevertState()
    {
        if (DataShortcut.M_RoomData.M_DanceMode != DANCE_MODE.DANCEMODE_HEARTBEAT && DataShortcut.GetMyDatail().M_Level >= 10)
        {
            m_RevertState = true;
        }
        else
        {
            m_RevertState = false;
            SetRevertModeDiff(0);
        }
    }
}
