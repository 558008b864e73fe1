/*
 * Keeps a message ID with a start time taken from Time.time; IsVaild compares elapsed seconds
 * against a duration.
 */
using UnityEngine;

// 消息统计类
class MsgInfo
{
    public MsgInfo(int msgID)
    {
        m_BeginTime = Time.time;
        m_MsgID = msgID;
    }

    // 是否在有效期内
    public bool IsVaild(int duration)
    {
        // Started at 10.0 with a duration of 5, this stays true until Time.time reaches 15.0.
        return Time.time - m_BeginTime < duration;
    }

    // 查询消息ID
    public int GetMsgID()
    {
        return m_MsgID;
    }

    // 更新时间
    public void UpdateTime()
    {
        m_BeginTime = Time.time;
    }

    float	m_BeginTime;	// 开始时间
    int		m_MsgID;		// 消息ID
}
