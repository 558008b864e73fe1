/// <summary>
/// Lottery opcodes in eight request and reply pairs from 0x00 through 0x0F; each request has an
/// even value and its reply the next odd value, as 0x0E and 0x0F.
/// </summary>
public enum LOTTERY_BASE {
	LOTTERY_LOAD_PRIZE_INFO_REQ	= 0x00, //夺宝奇兵
	LOTTERY_LOAD_PRIZE_INFO_ACK	= 0x01,
	LOTTERY_REFRESH_PRIZE_REQ	= 0x02, 
	LOTTERY_REFRESH_PRIZE_ACK	= 0x03,
	LOTTERY_GET_PRIZE_REQ	= 0x04,
	LOTTERY_GET_PRIZE_ACK	= 0x05,

	LOTTERY_GET_NiuDan_INFO_REQ		= 0x06, //牛蛋祝福狂欢
	LOTTERY_GET_NiuDan_INFO_ACK		= 0x07,
	LOTTERY_GET_NiuDan_EGG_PRIZE_REQ	= 0x08, 
	LOTTERY_GET_NiuDan_EGG_PRIZE_ACK	= 0x09,

	LOTTERY_GET_PRAY_INFO_REQ		= 0x0A, //牛蛋祝福狂欢
	LOTTERY_GET_PRAY_INFO_ACK		= 0x0B,
	LOTTERY_GET_PRAY_PRIZE_REQ	= 0x0C, 
	LOTTERY_GET_PRAY_PRIZE_ACK	= 0x0D,

	//牛蛋蛋活动
	LOTTERY_GET_EGG_QUAN_REQ = 0x0E, 
	LOTTERY_GET_EGG_QUAN_ACK = 0x0F,//这里不用牛蛋活动的接口了   因为比较特殊     

}
