/// <summary>
/// Every action is a request at an even code with its ACK at the next code.
/// </summary>
public enum LUCKDIAL_BASE {
		LUCKDIAL_LOGIN_REQ		= 0x00,//转盘界面
		LUCKDIAL_LOGIN_ACK		= 0x01,//转盘界面

		LUCKDIAL_TURN_ONE_REQ	= 0x02,//抽一次
		LUCKDIAL_TURN_ONE_ACK	= 0x03,//抽一次

		/// <summary>
		/// The ten-turn draw has its own pair rather than repeating the single-turn request.
		/// </summary>
		LUCKDIAL_TURN_TEN_REQ	= 0x04,//抽十次
		LUCKDIAL_TURN_TEN_ACK	= 0x05,//抽十次

		LUCKDIAL_GIFT_LOG_REQ	= 0x06,//上榜记录
		LUCKDIAL_GIFT_LOG_ACK	= 0x07,//上榜记录

		LUCKDIAL_RANK_REQ		= 0x08,//排行
		LUCKDIAL_RANK_ACK		= 0x09,//排行

		LUCKDIAL_MYSELF_RANK_REQ= 0x0A,//自己排行
		LUCKDIAL_MYSELF_RANK_ACK= 0x0B,//自己排行

		/// <summary>
		/// The mid query shares this enum despite not being a wheel action.
		/// </summary>
		GET_MID_REQ= 0x0C,//获得mid
		GET_MID_ACK= 0x0D,//获得mid
		}
