using PBDataPackage;

/// <summary>
/// Each value is a wire message code that the server also uses. Never renumber, reorder or insert
/// members, because that shifts every later code.
/// </summary>
public enum XG_BASE
{
    /// <summary>
    /// 角色创建(RoomInfo)
    /// </summary>
    XG_CHARINFO_REQ = 0x0,
    /// <summary>
    /// A reply often, but not always, takes the code right after its request. For example,
    /// ROOMCREATE_REQ 0x4 is followed by two ACKs, 0x5 and 0x6, so parity cannot tell a request
    /// from a reply.
    /// </summary>
    XG_CHARINFO_ACK = 0x1,
    /// <summary>
    /// 获取所有房间信息(空请求)
    /// </summary>
    XG_ROOMALLINFO_REQ = 0x2,
    /// <summary>
    /// // JSON : 房间设置信息 (返回异常状态时，必须返回errcode信息)
    /// </summary>
    XG_ROOMALLINFO_ACK = 0x3,
    /// <summary>
    /// This request has no pairing comment. Its replies are ROOMCREATEOK_ACK and ROOMCREATE_ACK,
    /// which follow it.
    /// </summary>
    XG_ROOMCREATE_REQ = 0x4,
    /// <summary>
    /// 用户创建房间OK通知
    /// </summary>
    XG_ROOMCREATEOK_ACK = 0x5,
    /// <summary>
    /// 创建新房间
    /// </summary>
    XG_ROOMCREATE_ACK = 0x6,
    /// <summary>
    /// 删除房间
    /// </summary>
    XG_ROOMREMOVE_ACK = 0x7,
    /// <summary>
    /// 更新房间内用户信息
    /// </summary>
    XG_UPDATEROOMUSER_ACK = 0x8,
    /// <summary>
    /// 要求房间用户详细信息
    /// </summary>
    XG_USERDETAIL_REQ = 0x9,
    /// <summary>
    /// 返回房间用户详细信息
    /// </summary>
    XG_USERDETAIL_ACK = 0xA,
    /// <summary>
    /// 更新房间状态
    /// </summary>
    XG_ROOMSTATE_ACK = 0xB,
    /// <summary>
    /// 请求房间人员列表
    /// </summary>
    XG_USERLIST_REQ = 0xC,
    /// <summary>
    /// 返回房间人员列表
    /// </summary>
    XG_USERLIST_ACK = 0xD,
    /// <summary>
    /// 聊天请求 //
    /// </summary>
    XG_CHATT_REQ = 0xE,
    /// <summary>
    /// 发送聊天/系统 Message
    /// </summary>
    XG_CHATT_ACK = 0xF,
    /// <summary>
    /// 公告广播 //
    /// </summary>
    XG_NOTICEMSG_ACK = 0x10,
    /// <summary>
    /// Channel leave and add are server-side notifications with no matching request code.
    /// </summary>
    XG_CHANNELOUT_REQ = 0x11,
    XG_CHANNELOUT_ACK = 0x12,
    XG_CHANNELADD_ACK = 0x13,
    XG_CHANNELLEAVE_ACK = 0x14,
    /// <summary>
    /// Friend codes come in REQ/ACK pairs at consecutive values 0x15 to 0x1A.
    /// </summary>
    XG_FRIENDLIST_REQ = 0x15,
    XG_FRIENDLIST_ACK = 0x16,
    XG_FRIENDADD_REQ = 0x17,
    XG_FRIENDADD_ACK = 0x18,
    XG_FRIENDDEL_REQ = 0x19,
    XG_FRIENDDEL_ACK = 0x1A,
    XG_SAVECONFIG_REQ = 0x1B,
    XG_SAVECONFIG_ACK = 0x1C,
    /// <summary>
    /// // 添加关注
    /// </summary>
    XG_BRING_FRIEND_REQ = 0x1D,
    /// <summary>
    /// Reply to BRING_FRIEND_REQ.
    /// </summary>
    XG_BRING_FRIEND_ACK = 0x1E,
    /// <summary>
    /// // 取消关注
    /// </summary>
    XG_CANCEL_BRING_REQ = 0x1F,
    XG_CANCEL_BRING_ACK = 0x20,
    /// <summary>
    /// // 获取关注列表 ( 关注列表变更时发送 XG_BRING_INFO_ACK)
    /// </summary>
    XG_BRING_INFO_REQ = 0x21,
    /// <summary>
    /// The server sends this again whenever the follow list changes, not only in answer to
    /// BRING_INFO_REQ.
    /// </summary>
    XG_BRING_INFO_ACK = 0x22,
    /// <summary>
    /// // 发送小喇叭
    /// </summary>
    XG_XIAOLABA_REQ = 0x23,
    XG_XIAOLABA_ACK = 0x24,
    /// <summary>
    /// This comes right after the XIAOLABA pair and repeats the same REQ/ACK layout.
    /// </summary>
    XG_DALABA_REQ = 0x25,
    XG_DALABA_ACK = 0x26,
    XG_EVERYDAY_SIGN_INFO_REQ = 0x27,
    XG_EVERYDAY_SIGN_INFO_ACK = 0x28,
    XG_EVERYDAY_SIGN_REQ = 0x29,
    XG_EVERYDAY_SIGN_ACK = 0x2A,
    /// <summary>
    /// // 花园信息初始化
    /// </summary>
    XG_GARDEN_INFO_REQ = 0x2B,
    /// <summary>
    /// // 花园信息初始化返回
    /// </summary>
    XG_GARDEN_INFO_ACK = 0x2C,
    /// <summary>
    /// // 花园信息修改
    /// </summary>
    XG_GARDEN_UPDATE_REQ = 0x2D,
    /// <summary>
    /// // 花园信息修改返回
    /// </summary>
    XG_GARDEN_UPDATE_ACK = 0x2E,
    /// <summary>
    /// // 获取花朵信息
    /// </summary>
    XG_GARDEN_FLOWER_INFO_REQ = 0x2F,
    /// <summary>
    /// // 获取花朵信息ACK if(fid == 1) 验证是否可以种花 else return 花朵信息
    /// </summary>
    XG_GARDEN_FLOWER_INFO_ACK = 0x30,
    /// <summary>
    /// // 点击花朵
    /// </summary>
    XG_GARDEN_FLOWER_GET_REQ = 0x31,
    /// <summary>
    /// Reply to the flower click request.
    /// </summary>
    XG_GARDEN_FLOWER_GET_ACK = 0x32,
    /// <summary>
    /// // 花朵信息修改
    /// </summary>
    XG_GARDEN_FLOWER_UPDATE_REQ = 0x33,
    XG_GARDEN_FLOWER_UPDATE_ACK = 0x34,
    /// <summary>
    /// // 花园存钱罐刷新 （点击存钱罐）
    /// </summary>
    XG_GARDEN_MONEYBOX_REFRESH_REQ = 0x35,
    /// <summary>
    /// // 存钱罐刷新返回
    /// </summary>
    XG_GARDEN_MONEYBOX_REFRESH_ACK = 0x36,
    /// <summary>
    /// // 存钱罐购买（存钱罐 进度条达到之后）
    /// </summary>
    XG_GARDEN_MONEYBOX_SAVE_REQ = 0x37,
    /// <summary>
    /// // 存钱罐购买返回
    /// </summary>
    XG_GARDEN_MONEYBOX_SAVE_ACK = 0x38,
    /// <summary>
    /// // 存钱罐购买同步（每次充值成功之后 显示充值信息）
    /// </summary>
    XG_GARDEN_MONEYBOX_UPDATE_REQ = 0x39,
    /// <summary>
    /// // 存钱罐购买同步返回
    /// </summary>
    XG_GARDEN_MONEYBOX_UPDATE_ACK = 0x3A,
    /// <summary>
    /// // 购买花盆
    /// </summary>
    XG_GARDEN_SLOT_BUY_REQ = 0x3B,
    /// <summary>
    /// // 购买花盆返回
    /// </summary>
    XG_GARDEN_SLOT_BUY_ACK = 0x3C,
    /// <summary>
    /// // 获取素材里面的可用素材 || 素材 遮盖物
    /// </summary>
    XG_GARDEN_GET_MATERIAL_REQ = 0x3D,
    /// <summary>
    /// // 获取素材里的信息
    /// </summary>
    XG_GARDEN_GET_MATERIAL_ACK = 0x3E,
    /// <summary>
    /// // 收集 素材 || 收集遮盖物
    /// </summary>
    XG_GARDEN_GET_MATERIAL_OK_REQ = 0x3F,
    /// <summary>
    /// // 收集素材成功
    /// </summary>
    XG_GARDEN_GET_MATERIAL_OK_ACK = 0x40,
    /// <summary>
    /// // 掩盖使用
    /// </summary>
    XG_GARDEN_COVER_MATERIAL_REQ = 0x41,
    /// <summary>
    /// // 掩盖使用返回
    /// </summary>
    XG_GARDEN_COVER_MATERIAL_ACK = 0x42,
    /// <summary>
    /// // 时间清除 加速（加快花园中每种花朵的成长程度 （单位：小时））
    /// </summary>
    XG_GARDEN_UPDATE_TIME_REQ = 0x43,
    /// <summary>
    /// // 时间应用
    /// </summary>
    XG_GARDEN_UPDATE_TIME_ACK = 0x44,
    /// <summary>
    /// // 暂时没有
    /// </summary>
    XG_GARDEN_FLOWER_STATE_REQ = 0x45,
    /// <summary>
    /// Reply to FLOWER_STATE_REQ.
    /// </summary>
    XG_GARDEN_FLOWER_STATE_ACK = 0x46,
    /// <summary>
    /// // 从存钱罐中转钱
    /// </summary>
    XG_GARDEN_MB_EXCHANGE_PCASH_REQ = 0x47,
    XG_GARDEN_MB_EXCHANGE_PCASH_ACK = 0x48,
    /// <summary>
    /// // 种花
    /// </summary>
    XG_GARDEN_PLANT_FLOWER_REQ = 0x49,
    XG_GARDEN_PLANT_FLOWER_ACK = 0x4A,
    /// <summary>
    /// // 快速成长
    /// </summary>
    XG_GARDEN_QUICK_TIME_PILL_REQ = 0x4B,
    XG_GARDEN_QUICK_TIME_PILL_ACK = 0x4C,
    XG_GARDEN_MATERIAL_PAYPCASH_REQ = 0x4D,
    XG_GARDEN_MATERIAL_PAYPCASH_ACK = 0x4E,
    /// <summary>
    /// Newbie step updates sit between the garden codes and the notifications.
    /// </summary>
    XG_NEWPLAYER_STEP_UPDATE_REQ = 0x4F,
    XG_NEWPLAYER_STEP_UPDATE_ACK = 0x50,
    /// <summary>
    /// // 上线广播
    /// </summary>
    XG_USER_UPDATE_NOTIFY_ACK = 0x51,
    /// <summary>
    /// // 企业包邀请
    /// </summary>
    XG_INVITE_REQ = 0x52,
    /// <summary>
    /// Reply to INVITE_REQ.
    /// </summary>
    XG_INVITE_ACK = 0x53,
    /// <summary>
    /// // 送花信息
    /// </summary>
    XG_SEND_FLOWER_REQ = 0x54,
    XG_SEND_FLOWER_ACK = 0x55,
    XG_EVERYDAY_SIGN_ADD_REQ = 0x56,
    XG_EVERYDAY_SIGN_ADD_ACK = 0x57,
    XG_SEARCH_AROUND_REQ = 0x58,
    XG_SEARCH_AROUND_ACK = 0x59,
    XG_GARDEN_HARVEST_FLOWER_REQ = 0x5A,
    XG_GARDEN_HARVEST_FLOWER_ACK = 0x5B,
    XG_PRIVATE_TALK_REQ = 0x5C,
    XG_PRIVATE_TALK_ACK = 0x5D,
    XG_PRIVATE_TALK_PATH_REQ = 0x5E,
    XG_PRIVATE_TALK_PATH_ACK = 0x5F,
    XG_NEW_PLAYER_INFO_REQ = 0x60,
    XG_NEW_PLAYER_INFO_ACK = 0x61,
    XG_NEW_PLAYER_UPDATE_REQ = 0x62,
    XG_NEW_PLAYER_UPDATE_ACK = 0x63,
    /// <summary>
    /// // 奖品通知
    /// </summary>
    XG_GET_PRIZE_NOTICE_ACK = 0x64,
    /// <summary>
    /// Every code from here to 0x6C is a consecutive REQ/ACK pair.
    /// </summary>
    XG_LEVEL_DISCOUNT_INFO_REQ = 0x65,
    XG_LEVEL_DISCOUNT_INFO_ACK = 0x66,
    XG_EVERYDAY_SIGN_PRIZE_INFO_REQ = 0x67,
    XG_EVERYDAY_SIGN_PRIZE_INFO_ACK = 0x68,
    XG_REFRESH_MB_REQ = 0x69,
    XG_REFRESH_MB_ACK = 0x6A,
    XG_ORDER_SERIAL_REQ = 0x6B,
    XG_ORDER_SERIAL_ACK = 0x6C,
    /// <summary>
    /// // 公告请求
    /// </summary>
    XG_NOTICE_CONTENT_REQ = 0x6D,
    /// <summary>
    /// // 公告返回
    /// </summary>
    XG_NOTCE_CONTENT_ACK = 0x6E,
    /// <summary>
    /// // 增加mc
    /// </summary>
    XG_APPSTORE_PAY_REQ = 0x6F,
    /// <summary>
    /// Reply to the APPSTORE_PAY request.
    /// </summary>
    XG_APPSTORE_PAY_ACK = 0x70,
    XG_GET_NOW_MB_REQ = 0x71,
    XG_GET_NOW_MB_ACK = 0x72,
    /// <summary>
    /// This is a notification only. It has no REQ partner.
    /// </summary>
    XG_SDK_PAY_OK_ACK = 0x73,
    /// <summary>
    /// // 获取不同类型的奖池奖品
    /// </summary>
    XG_GET_TYPE_PRIZE_REQ = 0x74,
    XG_GET_TYPE_PRIZE_ACK = 0x75,
    /// <summary>
    /// This request has no ACK in this enum. The next value starts a new pair.
    /// </summary>
    XG_NOTICE_STATE_REQ = 0x76,
    XG_CHECK_FIRST_PAY_REQ = 0x77,
    XG_CHECK_FIRST_PAY_ACK = 0x78,
    XG_BANNER_REQ = 0x79,
    XG_BANNER_ACK = 0x7A,
    XG_PAY_ORDER_CHECK_REQ = 0x7B,
    XG_PAY_ORDER_CHECK_ACK = 0x7C,
    /// <summary>
    /// This is an extra DALABA reply that does not pair with DALABA_REQ 0x25.
    /// </summary>
    XG_DALABA_OK_ACK = 0x7D,
    /// <summary>
    /// // 离线消息的设置确认
    /// </summary>
    XG_OFFLINE_MESSAGE_REQ = 0x7E,
    XG_OFFLINE_MESSAGE_ACK = 0x7F,
    /// <summary>
    /// From here the values are written in decimal, and the numbering carries on without a gap: 128
    /// is 0x7F + 1.
    /// </summary>
    XG_CHATT_OFFLINE_RES_ACK = 128,
    XG_UPDATE_SATARFASHION_REQ = 129,
    XG_UPDATE_SATARFASHION_ACK = 130,
    XG_RANK_STARFAHSION_REQ = 131,
    XG_RANK_STARFAHSION_ACK = 132,
    XG_REWARD_STARFAHSION_REQ = 133,
    XG_REWARD_STARFAHSION_ACK = 134,
    XG_SYNC_TIME_REQ = 135,
    XG_SYNC_TIME_ACK = 136,
    /// <summary>
    /// Codes 139 and 140 are not assigned in this enum. The next member jumps to 141.
    /// </summary>
    XG_PAY_FINISH_REQ = 137,
    XG_PAY_FINISH_ACK = 138,
    /// <summary>
    /// 云视频
    /// </summary>
    XG_GVLIVE_REQ = 141,
    XG_GVLIVE_ACK = 142,
    XG_USER_INFO_REQ = 143,
    XG_USER_INFO_ACK = 144,
    XG_ROOM_RENAME_REQ = 145,
    XG_ROOM_RENAME_ACK = 146,
    XG_AUTO_AUTO_LABA_REQ = 147,
    XG_AUTO_AUTO_LABA_ACK = 148,
    XG_AUTO_AUTO_LABA_LIST_REQ = 149,
    XG_AUTO_AUTO_LABA_LIST_ACK = 150,
    /// <summary>
    /// This is a notification, marked NTF rather than REQ or ACK, and has no request partner.
    /// </summary>
    XG_AUTO_AUTO_LABA_ADDUSER_NTF = 151,
    XG_USER_CHASE_CHAR_ROOM_REQ = 152,
    XG_USER_CHASE_CHAR_ROOM_ACK = 153,
    XG_USER_HIT_POSITION_REQ = 154,
    XG_USER_HIT_POSITION_ACK = 155,
    XG_USER_GET_PRIZE_REQ = 156,
    /// <summary>
    /// This is the last defined code. New codes must not collide with any value the server already
    /// uses.
    /// </summary>
    XG_USER_GET_PRIZE_ACK = 157
}

/// <summary>
/// Values 0 and 1 are compared against server results, so keep them fixed.
/// </summary>
public enum sResult
{
    /// <summary>
    /// 账户名重复
    /// </summary>
    Exist = 0x0,
    /// <summary>
    /// 账户名数据为空
    /// </summary>
    Empty = 0x1
}

/// <summary>
/// This names which player field an update changes. The numeric value is what gets sent, so keep
/// the order as it is.
/// </summary>
public enum userProperty
{
    /// <summary>
    /// 修改玩家等级
    /// </summary>
    Level = 0x0,
    /// <summary>
    /// 修改玩家金币
    /// </summary>
    GCash = 0x1,
    /// <summary>
    /// 修改玩家默贝
    /// </summary>
    MCash = 0x2,
    /// <summary>
    /// 修改玩家人民币
    /// </summary>
    RCash = 0x3,
    /// <summary>
    /// 修改玩家点卷数
    /// </summary>
    PCash = 0x4,
    /// <summary>
    /// 修改玩家VIP等级
    /// </summary>
    VipLevel = 0x5,
    /// <summary>
    /// 修改玩家会员等级
    /// </summary>
    MemberLevel = 0x6
}
