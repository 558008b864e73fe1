/// <summary>
/// Only the first member is numbered and the other fifteen count up from it, giving REQ/ACK pairs
/// on even/odd values 0 to 15. The reward request at 4 is named TASK_GET_REWARD_ERQ. Inserting a
/// member renumbers every later one.
/// </summary>
public enum TASK_BASE : int
{
    TASK_GET_LIST_REQ = 0,            // 获取任务列表
    TASK_GET_LIST_ACK ,

    TASK_ACCEPT_REQ ,                // 请求接受任务
    TASK_ACCEPT_ACK ,

    TASK_GET_REWARD_ERQ ,            // 任务达成，领取任务奖励
    TASK_GET_REWARD_ACK ,            // 任务达成，领取任务奖励返回

    TASK_GET_UNDONE_LIST_REQ ,       // 玩家查看未达成任务
    TASK_GET_UNDONE_LIST_ACK ,       // 玩家查看未达成任务返回

    /*******************日常任务*****************/
    DAILY_TASK_GET_LIST_REQ,         //请求获取任务列表
    DAILY_TASK_GET_LIST_ACK,

    DAILY_TASK_GET_REWARD_REQ,       //请求获取任务奖励
    DAILY_TASK_GET_REWARD_ACK,

    DAILY_TASK_BUY_REQ,              //出售黄金券请求
    DAILY_TASK_BUY_ACK,
    /************推荐任务，任务小红点****/
    TASK_RED_POINT_REQ,              //请确认当前任务列表否有小红点
    TASK_RED_POINT_ACK,
};
