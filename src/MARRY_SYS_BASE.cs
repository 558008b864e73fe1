/// <summary>
/// bin/run/protocol/marrysys.ini
/// </summary>
public enum MARRY_SYS_BASE : int
{
    /// <summary>
    /// Even values are requests and the odd value after each is its reply; the values here must
    /// match the server's numbering.
    /// </summary>
    MR_PROPOSE_REQ = 0,//求婚消息请求 
    MR_PROPOSE_ACK = 1,//求婚消息回复 
    MR_BUY_LOVEBOOK_REQ = 2,//购买爱情宣言书请求 
    MR_BUY_LOVEBOOK_ACK = 3,//购买爱情宣言书回复 
    MR_CANCEL_FORBIDDEN_REQ = 4,//取消禁恋请求 
    MR_CANCEL_FORBIDDEN_ACK = 5,//取消禁恋回复 
    MR_USEITEM_REQ = 6,//婚礼道具使用请求 
    MR_USEITEM_ACK = 7,//婚礼道具使用回复 
    MR_START_MARRY_REQ = 8,//开始婚礼
    MR_START_MARRY_ACK = 9,
    MR_BUY_HALLLIMIT_REQ = 10,//购买婚礼礼堂上限请求
    MR_BUY_HALLLIMIT_ACK = 11,//购买婚礼礼堂上限回复
    MR_PULLIN_REQ = 12,//积极生娃请求
    MR_PULLIN_ACK = 13,//积极生娃回复
    MR_END_REQ = 14,//结束婚礼请求
    MR_END_ACK = 15,//结束婚礼回复
    /// <summary>
    /// Notices such as this one share the same numbering sequence, so inserting an entry shifts
    /// none only if explicit values are kept.
    /// </summary>
    MR_USEITEM_NTF = 16,//婚礼道具使用通知 
    MR_ITEM_STATUS_CHANGE_ACK = 17,//礼包物品改变状态通知
    MR_TIME_OVER_REQ = 18,//php服务器向c++服务器发送婚礼结束和爱情宣言结束时的通知
    MR_TIME_OVER_ACK = 19,//c++服务器向客户端发送其它服务器发过来的通知
    MR_CHECK_RECORD_REQ = 20,//游戏服检查好友记录的请求
    MR_CHECK_RECORD_ACK = 21//游戏服检查好友记录的回复
};
