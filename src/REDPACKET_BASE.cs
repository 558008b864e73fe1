/// <summary>
/// A request at 0 and its reply at 1, then a broadcast ACK at 2 with no request.
/// </summary>
public enum REDPACKET_BASE : int
{
    REDPACKET_QIANG_REQ = 0,           //红包点击请求发送请求
    REDPACKET_QIANG_ACK = 1,                           //红包点击抢   /返回信息结果
    REDPACKET_BROADCAST_ACK = 2,                       //红包10连击触发大招
};
