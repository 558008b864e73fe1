/// <summary>
/// Offset from Major.VIP_BASE (4800); pairs run from 0 to 27.
/// </summary>
public enum VIP_BASE : int
{

    GET_VIP_INFO_REQ = 0,       //获得VIP信息请求
    GET_VIP_INFO_ACK = 1,       //获得VIP信息回复

    GET_VIP_REWARD_REQ = 2,     //获取VIP奖励请求
    GET_VIP_REWARD_ACK = 3,     //获取VIP奖励回复

    /// <summary>
    /// Both the request and the reply concern users at or above a VIP level.
    /// </summary>
    GET_VIP_LEVEL_REQ = 4,       //给到vip等级以上用户  接口
    GET_VIP_LEVEL_ACK = 5,       //给到vip等级以上用户  回复

    BEFORE_TO_BE_VIP_REQ = 6,   //“只显示尚未成为会员的用户的VIP剩余价值”  请求
    BEFORE_TO_BE_VIP_ACK = 7,   //“只显示尚未成为会员的用户的VIP剩余价值”  回复

    GET_UC_VIP_SPECIFIC_REWARD_REQ = 8,     //uc会员专享大礼请求
    GET_UC_VIP_SPECIFIC_REWARD_ACK = 9,     //uc会员专享大礼回复

    /// <summary>
    /// The reply at 11 carries the same note as the request.
    /// </summary>
    GET_UC_VIP_REWARD_REQ = 10,     //uc会员专享新礼请求
    GET_UC_VIP_REWARD_ACK = 11,     //uc会员专享新礼请求

    GET_UC_FIRST_PAY_REWARD_REQ = 12,     //会员首冲专享礼包请求
    GET_UC_FIRST_PAY_REWARD_ACK = 13,     //会员首冲专享礼包回复

    GET_RECHARGE_VIP_INFO_REQ = 14,   //充值会员信息请求
    GET_RECHARGE_VIP_INFO_ACK = 15,   //充值会员信息返回

    GET_RECHARGE_VIP_REWARD_REQ = 16, //领取充值会员奖励请求
    GET_RECHARGE_VIP_REWARD_ACK = 17, //领取充值会员奖励请求回复

    GET_RECHARGE_VIP_NOTICE_REQ = 18, //充值会员的公示信息请求
    GET_RECHARGE_VIP_NOTICE_ACK = 19, //充值会员的公示信息返回

    VIP_BUY_ENERGY_REQ = 20,       //购买体力请求
    VIP_BUY_ENERGY_ACK = 21,        //购买体力回复

    VIP_GET_ENERGY_REQ = 22,      //领取体力请求
    VIP_GET_ENERGY_ACK = 23,       //领取体力回复

    /// <summary>
    /// Two separate pairs, 24 and 26, carry the same note, so choose them by value.
    /// </summary>
    VIP_GET_ENERGY_VALUE_REQ = 24, //获得体力信息请求
    VIP_GET_ENERGY_VALUE_ACK = 25, //获得体力信息回复

    VIP_GET_ENERGY_INFO_REQ = 26,//获得体力信息请求
    VIP_GET_ENERGY_INFO_ACK = 27, //获得体力信息回复
};
