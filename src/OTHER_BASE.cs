/// <summary>
/// Message codes with explicit values, mostly paired so that each even value is a REQ and the next
/// odd value is its ACK, from 0 through 81. The pattern changes at the end. 82 has no reply and 83
/// is not assigned. 84 is a REQ followed at 85 by an ACK with a different name. After the 88/89
/// pair come 90 and 91, a broadcast ACK and an NTF with no request. Members carry several prefixes,
/// not only OTHER_. Every value is written out, so reordering lines keeps the codes stable, but a
/// new member needs an unused number. Major declares OTHER_BASE as 5000.
/// </summary>
public enum OTHER_BASE : int
{
    //其它
    OTHER_PAYPRIZE_INFO_REQ = 0,  //获取推广奖励信息
    OTHER_PAYPRIZE_INFO_ACK = 1,

    OTHER_YKINFO_REQ = 2,        //获取幽客挑战信息
    OTHER_YKINFO_ACK = 3,

    OTHER_YK_GETMB_REQ = 4,       //领取幽客英雄针信
    OTHER_YK_GETMB_ACK = 5,

    SEVEN_DAY_GET_INFO_REQ = 6,            //六月礼包，领取信息
    SEVEN_DAY_GET_INFO_ACK = 7,

    SEVEN_DAY_SIGN_REQ = 8,               //六月礼包，签到
    SEVEN_DAY_SIGN_ACK = 9,

    SEVEN_DAY_ADD_SIGN_REQ = 10,           //六月礼包补签
    SEVEN_DAY_ADD_SIGN_ACK = 11,

    SEVEN_DAY_GET_REWARD_REQ = 12,          //六月礼包，领取奖励
    SEVEN_DAY_GET_REWARD_ACK = 13,

    /**********************系统*大厅*主系统**************************/
    XG_USER_SET_CITY_REQ = 14,       //设置所在地
    XG_USER_SET_CITY_ACK = 15,

    XG_USER_SET_SIGN_REQ = 16,       //设置个性签名
    XG_USER_SET_SIGN_ACK = 17,


    XG_USER_SET_AGE_REQ = 18,       //设置年龄
    XG_USER_SET_AGE_ACK = 19,

    XG_USER_SET_ZODIAC_REQ = 20,       //设置星座
    XG_USER_SET_ZODIAC_ACK = 21,

    XG_FRIEND_APPLY_LIST_REQ = 22,    //拉取好友申请列表
    XG_FRIEND_APPLY_LIST_ACK = 23,

    XG_FRIEND_APPLY_REFUSE_REQ = 24,    //拒绝好友申请
    XG_FRIEND_APPLY_REFUSE_ACK = 25,

    XG_FRIEND_APPLY_ALL_DEL_REQ = 26,    //拒绝所有好友申请
    XG_FRIEND_APPLY_ALL_DEL_ACK = 27,

    MONTH_GIFT_GET_INGO_REQ = 28,   //请求获取月礼包领取信息  
    MONTH_GIFT_GET_INGO_ACK = 29,

    MONTH_GIFT_GET_REWARD_REQ = 30,   //请求领取月礼包奖励
    MONTH_GIFT_GET_REWARD_ACK = 31,

    OTHER_SET_HEAD_REQ = 32,         //制作头像
    OTHER_SET_HEAD_ACK = 33,

    OTHER_GET_HEAD_REQ = 34,        //获取头像信息
    OTHER_GET_HEAD_ACK = 35,

    COMPOSE_REWARD_GET_INFO_REQ = 36,      //获取调色系统基本信息
    COMPOSE_REWARD_GET_INFO_ACK = 37,

    COMPOSE_GET_REWARD_REQ = 38,           //调色系统领取奖励
    COMPOSE_GET_REWARD_ACK = 39,

    COMPOSE_REFRESH_REWARD_REQ = 40,       //调色系统刷新奖励
    COMPOSE_REFRESH_REWARD_ACK = 41,

    COMPOSE_COMPLETE_TASK_REQ = 42,        // 一键完成调色系统
    COMPOSE_COMPLETE_TASK_ACK = 43,

    RECOMMEND_FRIEND_LIST_REQ = 44,        // 推荐好友列表
    RECOMMEND_FRIEND_LIST_ACK = 45,

    TEASE_REQ = 46,
    TEASE_ACK = 47,

    VOICE_SIGN_REQ = 48,
    VOICE_SIGN_ACK = 49,

    ADD_PHOTO_REQ = 50,
    ADD_PHOTO_ACK = 51,

    LBS_REQ = 52,
    LBS_ACK = 53,

    PUSH_INFO_DETAIL_REQ = 54,          //详细推送信息
    PUSH_INFO_DETAIL_ACK = 55,

    DELETE_PHOTO_REQ = 56,
    DELETE_PHOTO_ACK = 57,

    USER_SOCIAL_INFO_REQ = 58,           //保存玩家地区，签名，年龄，星座信息 //只是拉去社交信息
    USER_SOCIAL_INFO_ACK = 59,

    UPDATE_SOCIAL_PHOTO_REQ = 60,        //更新照片是否上传成功多图片通过 [/] 连接 
    UPDATE_SOCIAL_PHOTO_ACK = 61,

    UPLOAD_PHOTO_FINISH_REQ = 62,       //上传照片完成，如果照片上传中断客户端自己消除
    UPLOAD_PHOTO_FINISH_ACK = 63,

    PAY_INFO_REQ = 64,
    PAY_INFO_ACK = 65,

    PAY_BEFORE_REQ = 66,
    PAY_BEFORE_ACK = 67,

    COMPOSE_COMPLETE_ALL_TASK_REQ = 68,    // 一键完成调色系统全部
    COMPOSE_COMPLETE_ALL_TASK_ACK = 69,

    IN_TOP_FAMILY_REQ = 70,                // 是否在家族TOP页面
    IN_TOP_FAMILY_ACK = 71,

    ENTER_SHOP_LOG_REQ = 72,          //进入商城记录打点
    ENTER_SHOP_LOG_ACK = 73,

    OPEN_CHARGE_PAGE_REQ = 74,        //充值记录打点
    OPEN_CHARGE_PAGE_ACK = 75,

    CLICK_CHARGE_RANGE_REQ = 76,      //点击充值按钮打点
    CLICK_CHARGE_RANGE_ACK = 77,

    OPEN_ACTIVITY_DETAIL_REQ = 78,    //从活动打开商城打点
    OPEN_ACTIVITY_DETAIL_ACK = 79,

    NICKNAME_CHANGE_REQ = 80,         // 修改昵称请求
    NICKNAME_CHANGE_ACK = 81,         // 修改昵称回复

    USER_LOCATION_UPDATE_REQ = 82,    // 用户定位信息改变
	
	GET_FRIEND_NICK_LIST_REQ = 84,    				// 拉取全部好友昵称列表请求
    HO_COUPLE_VALUE_CHANGE_ACK = 85,     //情侣度变化

    NICKNAME_CHANGE_ALREADY_REQ = 86,     // 修改昵称请求
    NICKNAME_CHANGE_ALREADY_ACK = 87,     // 修改昵称回复

    CHANGE_MODEL_REQ = 88,           //变身请求
    CHANGE_MODEL_ACK = 89,           //请求回复
    CHANGE_MODEL_BROADCASR_ACK = 90,  //变身变身广播--邪恶的3个
    CHANGE_MODEL_END_BDR_NTF = 91,  //时效打破时 （随着用户的退出）广播消失原始模型
};
