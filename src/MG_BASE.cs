/// <summary>
/// Message codes in request and reply pairs, from 0 to 13: each even value is a REQ and the next
/// odd value is its ACK. Major declares a member of the same name with the value 3000.
/// </summary>
public enum MG_BASE : int
{
    MG_MRGAPP_REQ = 0,              //申请结婚
    MG_MRGAPP_ACK = 1,              //申请结婚的结果
    MG_MRGDIV_REQ = 2,              //申请离婚
    MG_MRGDIV_ACK = 3,              //申请离婚的结果
    MG_MRGACP_REQ = 4,              //答复结婚的申请
    MG_MRGACP_ACK = 5,              //答复结婚的结果
    MG_CHANGERING_REQ = 6,          //使用姻缘月老戒指
    MG_CHANGERING_ACK = 7,
    MG_ESCAPE_REQ = 8,             //逃跑
    MG_ESCAPE_ACK = 9,
    MG_CHECK_ROOM_REQ = 10,    //检测房间房间状态
    MG_CHECK_ROOM_ACK = 11,
    MG_MRGWAITACP_REQ = 12,    //请求发来通知是否有应答
    MG_MRGWAITACP_ACK = 13,
};
