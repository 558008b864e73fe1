public enum ROOM_TYPE
{
    /// <summary>
    /// UNKNOW at -1 sits outside the valid range, and GENERAL begins at 0.
    /// </summary>
    UNKNOW = -1,
    GENERAL = 0,//普通模式
    WEDDING,    //拜堂房间
    VIP,        //VIP隐藏房间
    SUPERGROUP, //明星团排位赛
};
