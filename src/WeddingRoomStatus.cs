//婚礼房间状态
public enum WeddingRoomStatus
{
    NoCreate, //未创建截止到发送邀请
    Created, //已创建
};
