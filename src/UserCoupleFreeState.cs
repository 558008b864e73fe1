/// <summary>
/// 用户的情侣相关类型
/// </summary>
public enum UserCoupleFreeState
{
    Free,//单身状态
    FreeDivorce, //离过婚的单身
    FreeMarry,//刚刚结婚的状态
    NotFree//有情侣的
};
