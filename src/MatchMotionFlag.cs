/// <summary>
/// Numbered implicitly from 0; the order sets each flag's value.
/// </summary>
internal enum MatchMotionFlag
{
    Choose, //挑选
    Approve, //应邀
    ChooseSuccess, //挑选成功
    ChooseFailure, //挑选失败
    ApproveSuccess, //应邀成功
    ApproveFailure,//应邀失败
    MatchSuccessLeft,//配对成功左动作
    MatchSuccessRight,//配对成功右动作
    SameSexEndLeft, //同性左结束动作
    SameSexEndRight, //同性右结束动作
    DifferentSexEndMotion, //异性结束动作
}
