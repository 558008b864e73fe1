/// <summary>
/// Explicit codes, but unlike most sets here the REQ and ACK values do not keep an even/odd split.
/// Several ACKs (2, 5, 6, 9, 14, 20, 21) and one REQ (15) stand alone. Values 28 through 52 are
/// unassigned, so the last four members run from 53 to 56. Major declares RM_BASE as 1000.
/// </summary>
public enum RM_BASE : int
{
    RM_INTO_REQ = 0,
    RM_INTO_ACK = 1,
    RM_INTO_BROADCAST_ACK = 2,

    RM_OUTOF_REQ = 3,
    RM_OUTOF_ACK = 4,
    RM_OUTOF_BROADCAST_ACK = 5,

    RM_INTO_BEFORE_ACK = 6,

    RM_CHATT_REQ = 7,
    RM_CHATT_ACK = 8,

    RM_AVATARCHANGE_ACK = 9,

    RM_ALLINFO_REQ = 10,
    RM_ALLINFO_ACK = 11,

    RM_SLOTCTRL_REQ = 12,
    RM_SLOTCTRL_ACK = 13,

    RM_BAN_ACK = 14,
    RM_RMINTO_OK_REQ = 15,

    RM_TALK_PATH_REQ = 16,
    RM_TALK_PATH_ACK = 17,

    RM_TALK_UPLOAD_REQ = 18,
    RM_TALK_UPLOAD_ACK = 19,

    RM_CHANGE_DJ_ACK = 20,

    RM_LEVEL_UP_INFO_ACK = 21,
    RM_CHANGE_STATE_REQ = 22,
    RM_CHANGE_STATE_ACK = 23,
    RM_INTO_REVERTMODE_REQ = 24,
    RM_INTO_REVERTMODE_ACK = 25,
    RM_CHANGE_REVERTMODE_REQ = 26,
    RM_CHANGE_REVERTMODE_ACK = 27,

    RM_ONEYEAR_REWARD_REQ = 53,                  //周年奖励请求
    RM_ONEYEAR_REWARD_ACK = 54,

    RM_ONEYEAR_GET_REWARD_REQ = 55,              // 领取周年奖励请求
    RM_ONEYEAR_GET_REWARD_ACK = 56,              // 领取周年奖励请求回复
};
