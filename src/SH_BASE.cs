/// <summary>
/// Implicit numbering; SH_BILL_REQ is 4, sent as 1504 with Major.SH_BASE added.
/// </summary>
public enum SH_BASE : int
{
	SH_BUYITEM_REQ=0,   //购买道具请求
	SH_BUYITEM_ACK,   //购买道具请求
	SH_SENDITEM_REQ, //赠送道具请求
    SH_SENDITEM_ACK, //赠送道具请求
	SH_BILL_REQ,    //充值强求
    SH_BILL_ACK,     //充值请求结果
	SH_PAYBILL_REQ, //兑换码请求
	SH_PAYBILL_ACK, //兑换码返回
    SH_BATCHBUY_REQ,//批量购买请求
    SH_BATCHBUY_ACK,   //批量购买回复

    /// <summary>
    /// Keeps the even request, odd reply pattern only while entries are added in pairs.
    /// </summary>
    SH_BUYITEM_3DAY_REQ,   //时限道具购买请求
    SH_BUYITEM_3DAY_ACK,   //时限道具购买回复

    SH_GET_STARFAHSION_REQ,  //获取明星装扮的折扣信息
	SH_GET_STARFAHSION_ACK,   //获取明星装扮的折扣信息回复

};
