/*
 * Holds the client's marriage state that the marriage views and message handlers share: the
 * proposer and target nicknames, the outcome of the last proposal request, a flag that blocks
 * invitations, and the room details of a received wedding invitation. MarryMessage writes the
 * names, the request result and the flag into it. MarryInvitation, MarryReqView and
 * MarryReqWaittingView read it in OnEnable, so a value must be stored before the view that shows
 * it opens. Apart from storing values, it only turns server result codes into an outcome and a tip
 * key.
 */
using UnityEngine;

/// <summary>
/// 结婚数据
/// </summary>
public class MarryData : BaseData
{

    /// <summary>
    /// 请求返回信息
    /// </summary>
    public enum MarryInviteErrorTpye
    {
        /// <summary>
        /// 发送请求成功
        /// </summary>
        Succeed = 0,
        /// <summary>
        /// 自动同意对方请求
        /// </summary>
        Allow,
        /// <summary>
        /// 自动取消
        /// </summary>
        Cancel,
        /// <summary>
        /// 需要弹出提示
        /// </summary>
        ShowTips,
        /// <summary>
        /// 需要道具
        /// </summary>
        NeedLoveBook,
    }

    /// <summary>
    /// Holds the proposer's name, but SetInvitationInfo writes into this same field, so after an
    /// invitation arrives it holds the inviter's name instead.
    /// </summary>
    private string m_strSenderNickName = string.Empty;

    private string m_strReceiverNickName = string.Empty;

    private bool isForbidden;

    /// <summary>
    /// Outcome of the last proposal request, set only through SetCurrentReqReturn; when it is
    /// ShowTips or Cancel, needshowTipsInfo holds the key of the message to show.
    /// </summary>
    public MarryInviteErrorTpye currentReqReturn;

    public LanguageKey needshowTipsInfo;


    private string m_RoomPWD;
    private int m_RoomNo;
    private int m_islock;

    /// <summary>
    /// Tip keys for server codes used as a one-based index; the final branch of SetCurrentReqReturn
    /// reaches entries 0 to 7 (codes 1 to 8), and entry 8 is reached only through code 10, because
    /// code 9 is handled before the fallback.
    /// </summary>
    private LanguageKey[] tipsInfo = {
                                  LanguageKey.MARRY_NOTFRIEND,
                                  LanguageKey.MARRY_SELF_NOTESIGEL,
                                  LanguageKey.MARRY_OTHER_NOTESIGEL,
                                  LanguageKey.MARRY_OTHER_OFFLINE,
                                  LanguageKey.MARRY_SELF_LEVELERROR,
                                  LanguageKey.MARRY_OTHER_LEVELERROR, 
                                  LanguageKey.MARRY_OTHER_DANCING,
                                  LanguageKey.MARRY_OTHER_BLACKLIST,
                                  LanguageKey.MARRY_OTHER_CANCELYOURREQ
                              };
    /// <summary>
    /// 获得求婚者昵称
    /// </summary>
    /// <returns></returns>
    public string GetSenderNickName()
    {
        return m_strSenderNickName;
    }

    /// <summary>
    /// 设置求婚者昵称
    /// </summary>
    /// <param name="nickname"></param>
    public void SetSenderNickName(string nickname)
    {
        this.m_strSenderNickName = nickname;
    }

    /// <summary>
    /// 获得对方昵称
    /// </summary>
    /// <returns></returns>
    public string GetReceiverNickName()
    {
        return m_strReceiverNickName;
    }

    /// <summary>
    /// 设置对方昵称
    /// </summary>
    /// <param name="nickname"></param>
    public void SetReceiverNickName(string nickname)
    {
        this.m_strReceiverNickName = nickname;
    }

    /// <summary>
    /// 重置数据
    /// </summary>
    public void Reset()
    {
        // Only the two names are cleared; the room details, the request outcome, the tip key and
        // the forbidden flag keep their values.
        m_strSenderNickName = string.Empty;
        m_strReceiverNickName = string.Empty;
    }

    /// <summary>
    /// 请求返回信息
    /// </summary>
    public void SetCurrentReqReturn(int code)
    {
        // Maps a server result code to an outcome: 0 is Succeed, 9 is NeedLoveBook, 10 is Cancel
        // with the MARRY_OTHER_CANCELYOURREQ tip, 11 is Allow, and 12 and 13 are ShowTips with the
        // two ladder keys.
        if (code == 0)
        {
            this.currentReqReturn = MarryInviteErrorTpye.Succeed;
        }
        else if (code == 9) //道具不足
        {
            this.currentReqReturn = MarryInviteErrorTpye.NeedLoveBook;
        }
        else if (code == 10)
        {
            this.currentReqReturn = MarryInviteErrorTpye.Cancel;
            this.needshowTipsInfo = tipsInfo[8];
        }
        else if (code == 11)
        {
            this.currentReqReturn = MarryInviteErrorTpye.Allow;
        }
        else if (code == 12)
        {
            this.currentReqReturn = MarryInviteErrorTpye.ShowTips;
            this.needshowTipsInfo = LanguageKey.MARRY_PROPOSE_LADDER01;
        }
        else if (code == 13)
        {
            this.currentReqReturn = MarryInviteErrorTpye.ShowTips;
            this.needshowTipsInfo = LanguageKey.MARRY_PROPOSE_LADDER02;
        }
        else
        {
            // Any other code is a one-based index into tipsInfo, so code 4 gives tipsInfo[3],
            // MARRY_OTHER_OFFLINE; codes of 0 or below and codes of 14 or above have no entry and
            // throw IndexOutOfRangeException.
            this.currentReqReturn = MarryInviteErrorTpye.ShowTips;
            this.needshowTipsInfo = tipsInfo[code - 1];
        }
    }

    /// <summary>
    /// 设置是否禁止发送邀请
    /// </summary>
    /// <param name="forbideen"></param>
    public void SetForbidden(bool forbideen)
    {
        this.isForbidden = forbideen;
    }

    /// <summary>
    /// 获取是否禁止发送邀请
    /// </summary>
    /// <returns></returns>
    public bool GetForbidden()
    {
        return isForbidden;
    }

    /// <summary>
    /// 设置邀请信息
    /// </summary>
    /// <param name="nickname"></param>
    /// <param name="roomNo"></param>
    /// <param name="islock"></param>
    /// <param name="roompwd"></param>
    public void SetInvitationInfo(string nickname, int roomNo, int islock, string roompwd)
    {
        // Puts the inviter's name into the same field SetSenderNickName uses, which replaces any
        // proposer name held there; MarryInvitation reads all four values back when it is enabled.
        this.m_strSenderNickName = nickname;
        this.m_RoomNo = roomNo;
        this.m_islock = islock;
        this.m_RoomPWD = roompwd;
    }

    /// <summary>
    /// 获取房间密码
    /// </summary>
    /// <returns></returns>
    public string GetRoomPwd()
    {
        return m_RoomPWD;
    }
    /// <summary>
    /// 获得邀请的房间号
    /// </summary>
    /// <returns></returns>

    public int GetRoomNo()
    {
        return m_RoomNo;
    }

    /// <summary>
    /// 获取房间是否锁定
    /// </summary>
    /// <returns></returns>
    public int GetLockStatus()
    {
        return m_islock;
    }

}
