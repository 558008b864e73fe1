/// <summary>
/// Values follow declaration order; reordering changes every later value.
/// </summary>
public enum MotionFlag
{
    DanceStep, //舞蹈
    MissMotion, //未命中
    StartMotion, //开始
    EndMotion, //结束
    ReadyMotion, //备用
    ZhanShiMotion1, //展示一
    ZhanShiMotion2, //展示二
    ZhanShiMotion3, //展示三
    ShengLiMotion, //胜利动作
};
