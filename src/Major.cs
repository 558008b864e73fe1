/// <summary>
/// Base values for each message group; a sub-enum value is added to its base, so groups must not
/// overlap.
/// </summary>
public enum Major
{
    UDP = 0,                    //心跳协议
    /// <summary>
    /// The gap to the next base bounds how many codes a group may hold; EH_BASE has room for 450.
    /// </summary>
    EH_BASE = 150,              //与接入服通信################心跳接入
    GW_BASE = 600,              //与网关服务器通信##########登录
    XG_BASE = 700,              //与系共服务器通信##########用户,系统功能
    RM_BASE = 1000,             //与社区大厅服通信############
    GX_BASE = 1200,             //与共享服通信
    SH_BASE = 1500,             //商城
    ML_BASE = 1800,             //邮件
    HO_BASE = 1900,             //好友(2002以后)
    RK_BASE = 2000,             //排行
    AV_BASE = 2100,             //语音(社区大厅)
    LOTTERY_BASE = 2200,        //扭蛋
    ACTIVITY_BASE = 2500,       //活动
    MG_BASE = 3000,             //婚姻
    TASK_BASE = 4000,           //任务
    ACHIEVEMENT_BASE = 4300,    //成就
    GUIDE_BASE = 4400,          //新手指引
    /// <summary>
    /// ACT_BASE covers 4500 up to VIP_BASE at 4800, so activity codes must stay below 300.
    /// </summary>
    ACT_BASE = 4500,            //4500~4800全都是活动类
    VIP_BASE = 4800,            //会员
    OTHER_BASE = 5000,          //系统，其他
    FAMILY_BASE = 5500,         //家族
    SOCIAL_BASE = 6500,         //社交
    TUITU_BASE = 12000,         //推图
    CLEAN_BASE = 13000,         //衣柜
    FIRST_PAY_BASE = 14000,     //首充
    BADGE_BASE = 15000,         //徽章
    BABY_BASE = 16000,          //宝宝
    ELSE_DEMAND_BASE = 16500,   //跨服务器请求
    REDPACKET_BASE = 17000,     //红包
    BABY_TREE_BASE = 17500,     // 游戏宝宝 
    LUCKDIAL_BASE = 17800,      // 幸运大转盘
    DW_MODE_BASE = 17850,       //刀塔模式
    LM_BASE = 20000,            // 面板
    SUPER_GROUP_BASE = 23000,   // 明星团
    BATTLE_NODE_BASE = 30000,   //vs竞技场模式

    /// <summary>
    /// MARRY_SYS_BASE and MG_BASE are separate marriage groups with separate offsets.
    /// </summary>
    MARRY_SYS_BASE = 57000,     //new贺婚系统
    LANRARO_BASE = 200000,         //E范推广
};
