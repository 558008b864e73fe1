/// <summary>
/// Five REQ/ACK pairs counted up implicitly from 0, so each REQ is even and its ACK odd, 0 through
/// 9.
/// </summary>
public enum SOCIAL_BASE : int
{
    SOCIAL_INFO_REQ = 0,          //获取玩家社交信息,仅字段不为空时才覆盖
    SOCIAL_INFO_ACK,

    SOCIAL_UNLOAD_VOICE_REQ,          //下载玩家语音
    SOCIAL_UNLOAD_VOICE_ACK,

    SOCIAL_UNLOAD_PHOTO_REQ,          //获取玩家头像照片
    SOCIAL_UNLOAD_PHOTO_ACK,

    SOCIAL_DEL_PHOTO_REQ,          //删除照片
    SOCIAL_DEL_PHOTO_ACK,

    SOCIAL_TEASE_REQ,                  //戏弄请求
    SOCIAL_TEASE_ACK
};
