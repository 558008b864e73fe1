/// <summary>
/// Explicit message codes from 0 to 37. Values 0 through 35 form REQ/ACK pairs with the request on
/// the even number, and 36 and 37 are notifications with no request. The reply at 9 is named
/// SUPER_GROUP_APPLY_LIST_ACk, with a lowercase k. Every value is written out, so reordering
/// members changes no code. Major declares SUPER_GROUP_BASE as 23000.
/// </summary>
public enum SUPER_GROUP_BASE : int
{
    SUPER_GROUP_INIT_REQ = 0,   // 初始化明星团
    SUPER_GROUP_INIT_ACK = 1,

    SUPER_GROUP_INFO_REQ = 2,   // 请求明星团
    SUPER_GROUP_INFO_ACK = 3,

    SUPER_GROUP_CREATE_REQ  = 4,   // 创建明星团
    SUPER_GROUP_CREATE_ACK  = 5,

    SUPER_GROUP_APPLY_REQ  = 6,   // 申请加入明星团
    SUPER_GROUP_APPLY_ACK  = 7,
    
    SUPER_GROUP_APPLY_LIST_REQ  = 8,   // 请求明星团申请列表
    SUPER_GROUP_APPLY_LIST_ACk  = 9,

    SUPER_GROUP_APPLY_OPER_REQ  = 10,   // 请求明星团申请操作
    SUPER_GROUP_APPLY_OPER_ACK  = 11,
    
    SUPER_GROUP_APPLY_OPER_ALL_REQ  = 12,   // 请求明星团申请操作
    SUPER_GROUP_APPLY_OPER_ALL_ACK  = 13,

    SUPER_GROUP_PRAISE_REQ = 14,   // 增加祝福值
    SUPER_GROUP_PRAISE_ACK = 15,

    SUPER_GROUP_RANK_LIST_REQ = 16, // 请求排位列表
    SUPER_GROUP_RANK_LIST_ACK = 17,

    SUPER_GROUP_WEEK_RANK_LIST_REQ = 18, // 请求周排位列表
    SUPER_GROUP_WEEK_RANK_LIST_ACK = 19,

    SUPER_GROUP_USERDETAIL_REQ  = 20,   //玩家明星团详细信息请求该玩家基于自己参加的明星团
    SUPER_GROUP_USERDETAIL_ACK  = 21,

    SUPER_GROUP_EXIST_REQ  = 22,   //明星团是否存在
    SUPER_GROUP_EXIST_ACK  = 23,
    
    SUPER_GROUP_REMOVE_REQ  = 24,   //删除明星团员
    SUPER_GROUP_REMOVE_ACK  = 25,

    SUPER_GROUP_CHANGE_TITLE_REQ = 26, //修改明星团成员称号
    SUPER_GROUP_CHANGE_TITLE_ACK = 27,

    SUPER_GROUP_MOVE_REQ = 28,// 移动明星团成员
    SUPER_GROUP_MOVE_ACK = 29,

    SUPER_GROUP_TRANSFER_REQ = 30,// 转让明星团
    SUPER_GROUP_TRANSFER_ACK = 31,

    SUPER_GROUP_SELF_INIT_REQ = 32,     // 初始化自己所在的明星团
    SUPER_GROUP_SELF_INIT_ACK = 33,

    SUPER_GROUP_LASTWEEK_REQ = 34,// 上周明星团信息
    SUPER_GROUP_LASTWEEK_ACK = 35,

    SUPER_GROUP_REMOVE_MEMBER_NTF  = 36,   //踢人消息通知

    SUPER_GROUP_ADD_MEMBER_NTF  = 37,   //加人消息通知
};
