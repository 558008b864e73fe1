/// <summary>
/// Codes pair a request with its acknowledgement: each REQ is even and its ACK is the next odd
/// value.
/// </summary>
public enum HO_BASE {
	HO_WARDROBE_REQ         = 0x00, //衣柜请求
	HO_WARDROBE_ACK         = 0x01, //衣柜应答
	HO_WARDROBE_ITEM_REQ    = 0x02, //衣柜和道具栏单个GridItem请求
	HO_WARDROBE_ITEM_ACK    = 0x03, //衣柜和道具栏单个GridItem应答

	HO_DBLCLICK_REQ         = 0x04, //对家人双击请求
	HO_DBLCLICK_ACK         = 0x05, //对家人双击应答
	/// <summary>
	/// The four try-on codes 0x06 to 0x09 are acknowledgements with no matching request codes.
	/// </summary>
	HO_T1_ACK               = 0x06, //试穿1是否存在
	HO_T2_ACK               = 0x07, //试穿2是否存在
	HO_T3_ACK               = 0x08, //试穿3是否存在
	HO_T4_ACK               = 0x09, //试穿4是否存在

	HO_FORCE_ITEM_REQ       = 0x0A, //强插道具请求
	HO_FORCE_ITEM_ACK       = 0x0B, //强插道具应答
	HO_FORCE_ITEM_KEY_REQ   = 0x0C, //强插道具钥匙请求
	HO_FORCE_ITEM_KEY_ACK   = 0x0D, //强插道具钥匙应答

	//opcode20153004新增协议，为实现丝薇尔一周年活动客户端藏品领取需求
	HO_FORCE_ITEM_KEY_PRICE_REQ = 0x0E, //强插道具钥匙价格请求
	/// <summary>
	/// Hex digits may be upper or lower case; 0X0F equals 0x0F.
	/// </summary>
	HO_FORCE_ITEM_KEY_PRICE_ACK = 0X0F, //强插道具钥匙价格应答
	HO_GET_REWARD_AVT_REQ   = 0x10, //新手礼包领取请求
	HO_GET_REWARD_AVT_ACK   = 0x11, //新手礼包领取应答
	HO_INSERT_REWARD_AVT_REQ= 0x12, //插入新手礼包请求
	HO_INSERT_REWARD_AVT_ACK= 0x13, //插入新手礼包应答
	//需求让本人带上的道具是否是完整的一套
	HO_HAVE_GET_REWARD_AVT_REQ= 0x14, //是否领过新手礼包请求
	HO_HAVE_GET_REWARD_AVT_ACK= 0x15, //是否领过新手礼包应答

	//查询时候有新手礼包(因为丝薇尔一周年苹果那边初始没插，后台又每次都插，修饰符需要请求插两次道具，改变两次DB)
	HO_INSERT_REWARD_AVT2_REQ= 0x16, //客户端引导去商城买了衣服后调用插入新手礼包请求不点注定插
	HO_INSERT_REWARD_AVT2_ACK= 0x17, //插入新手礼包应答

	//福利天天领 回归活动之领取
	HO_QUERY_REWARD_AVT_REQ = 0x18, //查询当前是否可以领取
	HO_QUERY_REWARD_AVT_ACK = 0x19, //应答

	HO_ITEM_USER_REQ= 0x1A,//使用虚拟道具
	HO_ITEM_USER_ACK= 0x1B,//使用虚拟道具

	//周年活动免费领取道具
	HO_ONEYEAR_USE_REQ= 0X1C,//免费领取道具
	HO_ONEYEAR_USE_ACK= 0X1D,//免费领取道具返回
}
