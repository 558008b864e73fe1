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
