/// <summary>
/// Seven REQ/ACK pairs with explicit values 0 to 13, each request even and its reply the next odd
/// number. Major declares TUITU_BASE as 12000.
/// </summary>
public enum TUITU_BASE : int
{
    TUITU_START_REQ = 0,      // 请求开始游戏      
    TUITU_START_ACK = 1,

    TUITU_FINISHLOADING_REQ = 2,//Loading计数完毕请求
    TUITU_FINISHLOADING_ACK = 3,

    TUITU_END_REQ = 4,            // 请求结束游戏      
    TUITU_END_ACK = 5,

    TUITU_RESET_REQ = 6,      // 请求重置推图       
    TUITU_RESET_ACK = 7,

    TUITU_REFRESH_REQ = 8,      // 请求刷新推图       
    TUITU_REFRESH_ACK = 9,

    TUITU_NPC_DETAIL_REQ = 10,      // 请求NPC详细信息       
    TUITU_NPC_DETAIL_ACK = 11,

    TUITU_BUY_REQ = 12, //购买npc
    TUITU_BUY_ACK = 13,
};
