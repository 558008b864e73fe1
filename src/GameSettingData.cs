/*
 * Holds local game settings and persists most of them to a plain-text file under
 * VersionConfig.GetBasePath. The constructor loads the file once. The file keeps one value per
 * line in a fixed order: hide-scene flag, stop-camera flag, background volume, sound volume,
 * forbid-invite state. WriteGameSetting writes that same order, so the two methods must change
 * together. The tip state lives only in memory. The flag setters and WriteSetting save at once,
 * while the invite, tip and background-volume setters only change memory.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// Game setting data.
/// </summary>
public class GameSettingData : BaseData 
{
    const string CONST_GAME_SETTING_FILENAME = "GameSetting.txt";
    void ReadGameSetting()
    {
        string filePath = VersionConfig.GetBasePath() + CONST_GAME_SETTING_FILENAME;
        if (File.Exists(filePath))
        {
            StreamReader reader = new StreamReader(filePath);
            // Each value is read only while another line remains, so a short file keeps the
            // defaults for its missing tail; a non-numeric line makes Parse throw out of the
            // constructor.
            if (reader.Peek() >= 0)
            {
                m_HideSceneFlag = int.Parse(reader.ReadLine());
            }
            if (reader.Peek() >= 0)
            {
                m_StopCameraFlag = int.Parse(reader.ReadLine());
            }
            if (reader.Peek() >= 0)
            {
                m_BGVolume = int.Parse(reader.ReadLine());
            }
            if (reader.Peek() >= 0)
            {
                m_SoundVolume = int.Parse(reader.ReadLine());
            }
            if (reader.Peek() >=0)
            {
                m_ForbidInviteState = byte.Parse(reader.ReadLine());
            }

            reader.Close();
            reader.Dispose();
        }
    }

    void WriteGameSetting()
    {
        string filePath = VersionConfig.GetBasePath() + CONST_GAME_SETTING_FILENAME;
        FileInfo fileInfo = new FileInfo(filePath);
        StreamWriter writer;
        // StreamWriter on an existing path overwrites rather than appends, so the file holds just
        // the current five lines.
        if (!fileInfo.Exists)
        {
            writer = fileInfo.CreateText();
        }
        else
        {
            writer = new StreamWriter(filePath);
        }

        writer.WriteLine(m_HideSceneFlag);
        writer.WriteLine(m_StopCameraFlag);
        writer.WriteLine(m_BGVolume);
        writer.WriteLine(m_SoundVolume);
        writer.WriteLine(m_ForbidInviteState);

        writer.Close();
        writer.Dispose();
    }

    public GameSettingData()
    {
        ReadGameSetting();
    }

    //邀请弹出状态
    byte m_ForbidInviteState;

    //关闭动态场景人物
    private int m_HideSceneFlag;
    public int M_HideSceneFlag { get { return m_HideSceneFlag; } }

    //停止渲染摄像机
    private int m_StopCameraFlag;
    public int M_StopCameraFlag { get { return m_StopCameraFlag; } }

    byte m_TipState;
    public byte GetTipState()
    {
        return m_TipState;
    }

    /// <summary>
    /// Only the exact value 1 means on; 0 or any other byte means off, the same rule IsForbidInvite
    /// uses.
    /// </summary>
    public bool IsPopupTip()
    {
        return m_TipState == 1;
    }

    public void SetTipState(bool state)
    {
        SetTipState(state ? (byte)1 : (byte)0);
    }

    public void SetTipState(byte state)
    {
        m_TipState = state;
    }

    public bool IsForbidInvite()
    {
        return m_ForbidInviteState == 1;
    }

    public byte GetForbidInviteStateByte()
    {
        return m_ForbidInviteState;
    }

    public void SetForbidInviteState(byte State)
    {
        m_ForbidInviteState = State;
    }

    public void SetHideSceneFlag(int value)
    {
        m_HideSceneFlag = value;
        WriteGameSetting();
    }

    public void SetStopCameraFlag(int value)
    {
        m_StopCameraFlag = value;
        WriteGameSetting();
    }

    //背景音乐和音效
    int m_BGVolume = 50;
    int m_SoundVolume = 50;
    /// <summary>
    /// Returns the stored int widened to float, e.g. 50 becomes 50.0; the defaults of 50 hold until
    /// the file supplies a value.
    /// </summary>
    public float GetBGVolume()
    {
        return m_BGVolume;
    }

    public void SetBGVolumn(int bgVolumn)
    {
        m_BGVolume = bgVolumn;
    }

    public float GetSoundVolume()
    {
        return m_SoundVolume;
    }

    public void WriteSetting( int musicValue = 50 , int soundValue = 50 )
    {
        m_BGVolume = musicValue;
        m_SoundVolume = soundValue;
        WriteGameSetting();
    }

    public void Reset()
    {
    }
}
