/// <summary>
/// The two menu actions, AddFriend at 0 and DeleteFriend at 1.
/// </summary>
public enum PlayerMenuState
{
    AddFriend,//添加好友
    DeleteFriend,//删除好友
} 
