using System;




/// <summary>
/// Numbered implicitly; some requests have no ACK, so the numbers do not alternate evenly.
/// </summary>
public enum GW_BASE
{

		GW_REGISTER_REQ,
/*注册帐号 [cstring: account] [cstring: password]*/

		GW_REGISTER_ACK,
		GW_LOGIN_REQ,
/*登录请求 [cstring: account] [cstring: password]*/

		GW_LOGIN_ACK,
		GW_CHAR_CREAT_REQ,
/*创建角色请求 [cstring: nickname]  [int32: figure]*/

		GW_CHAR_CREAT_ACK,
		GW_PLANETLIST_REQ,
/*进入大区世界的游戏列表请求 0*/

		GW_PLANETLIST_ACK,
		GW_CHANNELLIST_REQ,
/*进入某个大区的游戏列表请求 [int32 : planetID] [cstring:serialID]*/

		GW_CHANNELLIST_ACK,
		/// <summary>
		/// No ACK follows this request, so GW_CHANNELSEL_REQ takes the next number.
		/// </summary>
		GW_SERVERLINK_REQ,
/*进入某个大区的游戏列表请求 响应 注意客户端的 ENTER_URL_BUTTOM*/

		GW_CHANNELSEL_REQ,
/*选择进入游戏请求  [int: agreement cmd] [cstring: 3rd_code] [cstring: adCode]*/

		GW_CHANNELSEL_ACK,
		GW_TRY_PLAY_REQ,
/*试玩请求*/

		GW_TRY_PLAY_ACK,
		GW_REFRESH_TOKEN_REQ,
/*刷新令牌请求 [token:oldtoken]*/

		GW_REFRESH_TOKEN_ACK,
		/// <summary>
		/// Sent by the server, so it has no matching request.
		/// </summary>
		GW_CLIENT_NEED_ACTIVE_REQ,
//服务器通知客户端有没有屏蔽成就系统

		GW_GET_RAND_FRIEND_REQ,
//请求好友列表

		GW_GET_RAND_FRIEND_ACK,
/*随机列表 rStructFriendInfoList*/

		GW_FRIENDADD_REQ,
/*添加好友 [long: charID]*/

		GW_FRIENDADD_ACK,
/*添加好友响应 0 == 添加成功，客户端不予理睬  1 == 对方不在线  2 == 未知错误*/

		GW_GET_DEFAULT_AVATAR_REQ,
/*获取默认捏脸编辑器请求 0*/

		GW_GET_DEFAULT_AVATAR_ACK,
		/// <summary>
		/// These two requests have no ACK.
		/// </summary>
		GW_NEW_PLAYER_ENTER_CHANNEL_REQ,
/*新手进入渠道请求 0*/

		GW_NEW_PLAYER_LOG_REQ,
//新手流程日志，[String newerFlowLog]

		GW_VERSION_REQ,
/*进入某个大区的游戏列表请求 [int version]*/

		GW_VERSION_ACK,
//进入某个大区的游戏列表响应 [int version]

		GW_GET_REWARD_AVATAR_REQ,
//领官方系列装

		GW_GET_REWARD_AVATAR_ACK,
//返回官方系列装

		GW_MULTI_USER_REQ,
//换账号

		GW_MULTI_USER_ACK,
//返回id

		GW_SELECT_USER_REQ,
		GW_SELECT_USER_ACK,
		GW_BRIEF_USERINFO_REQ,
//拉数据进换角界面

		GW_BRIEF_USERINFO_ACK,
//返回所有角色

		GW_RECHARGE_OPEN_REQ,
//是否展示充值按钮

		GW_RECHARGE_OPEN_ACK,
//世界请求是否开充值按钮

		GW_SERVER_AUTH_REQ,
		/// <summary>
		/// The server auth pairs keep their numbers even without comments.
		/// </summary>
		GW_SERVER_AUTH_ACK,
		GW_SERVER_AUTH_CONFIG_REQ,
		GW_SERVER_AUTH_CONFIG_ACK,
}
