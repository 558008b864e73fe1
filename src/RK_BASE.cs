/// <summary>
/// Implicit numbering from 0; RK_LV_RANK_ACK is 1, sent as 2001 with Major.RK_BASE added.
/// </summary>
public enum RK_BASE : int
{
    RK_LV_RANK_REQ = 0,	//等级排行榜请求
    RK_LV_RANK_ACK,  //返回消息

    RK_ACHIEVE_REQ,	//成就排行榜请求 
    RK_ACHIEVE_ACK, //返回消息

    RK_FLOWER_CHARM_REQ,	//谁是花心排行榜请求 
    RK_FLOWER_CHARM_ACK,

    RK_SONGSTAR_REQ,	//twinkle 排行（全明星）
    RK_SONGSTAR_ACK,

    RK_GET_PRIZE_REQ,	//领取排行榜奖励
    RK_GET_PRIZE_ACK,

    RK_COUPLE_VALUE_REQ,	//情侣度消息
    RK_COUPLE_VALUE_ACK,

    RK_CONSUME_REQ,//消费排行
    RK_CONSUME_ACK,

	/// <summary>
	/// Every pair after this depends on the count of entries above it; an insertion shifts
	/// WEEK_RK_LV_REQ from 14.
	/// </summary>
	WEEK_RK_LV_REQ,	//等级排行榜请求
    WEEK_RK_LV_ACK,  //返回消息

    WEEK_RK_CHARM_REQ,//魅力
    WEEK_RK_CHARM_ACK,

    WEEK_RK_COUPLE_REQ,//情侣度
    WEEK_RK_COUPLE_ACK,

    WEEK_RK_CONSUME_REQ,//消费排行
	WEEK_RK_CONSUME_ACK,

    WEEK_RK_FAMILY_REQ,//家族排行
	WEEK_RK_FAMILY_ACK,

    LAST_WEEK_RK_REQ,//上周排行榜
    LAST_WEEK_RK_ACK,


    /// <summary>
    /// From here requests and replies alternate without blank lines, still as pairs.
    /// </summary>
    RK_STARFASHION_REQ,	//明星装扮 排行
    RK_STARFASHION_ACK,
    RK_MERRY_BLESS_REQ,	//申请获取祝福排行列表
	RK_MERRY_BLESS_ACK,
    RK_WEEK_MERRY_BLESS_REQ,//周祝福排行
    RK_WEEK_MERRY_BLESS_ACK,

    RK_ALL_FIRST_RANK_REQ, //获取全榜冠军
    RK_ALL_FIRST_RANK_ACK,

    /// <summary>
    /// RK_WEEK_LABA_ACK is 33, the last value; RK_BASE is 2000 and the next base is 2100, so at
    /// most 100 codes fit.
    /// </summary>
    RK_LABA_REQ,	            //rank_laba_req	获取拉霸排行请求
    RK_LABA_ACK,                    //rank_laba_ack	获取拉霸排行回复
    RK_WEEK_LABA_REQ,      //获取周拉霸排行请求
    RK_WEEK_LABA_ACK,         //获取周拉霸排行回复
};
