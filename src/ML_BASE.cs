/// <summary>
/// Only the first member is numbered and the rest count up from it, so each REQ is even, its ACK is
/// odd, and the last value is 15. Inserting a member shifts every later value.
/// </summary>
public enum ML_BASE : int
{
    ML_MAILLIST_REQ = 0,    //取邮件列表
    ML_MAILLIST_ACK,
    ML_MAILREAD_REQ,     //标记邮件为已读状态
    ML_MAILREAD_ACK,
    ML_MAILPOST_REQ,    //请求web发邮件通知
    ML_MAILPOST_ACK,
    ML_MAILDELETE_REQ,  //删除一封邮件
    ML_MAILDELETE_ACK,
    ML_MAILDELETEALL_REQ,       //删除所有邮件
    ML_MAILDELETEALL_ACK,
    ML_MAILGETATTACH_REQ,    //获得邮件附件
    ML_MAILGETATTACH_ACK,
    ML_MAILSTATE_REQ,   //请求邮件未读状态
    ML_MAILSTATE_ACK,
    ML_MAIL_ALL_GET_REQ,     //一键领取邮件附件请求
    ML_MAIL_ALL_GET_ACK,     //一键领取邮件附件回复
};
