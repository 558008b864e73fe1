/// <summary>
/// Total comes first and is value 0, standing for all menu kinds.
/// </summary>
public enum MenuType
{
    Total, //全部
    Mail, //邮件
    Activity, //活动
    Task, //任务
    Achievement, //成就
    VIP, //VIP
    Gift, //礼物

};
