/// <summary>
/// About 70 members are numbered implicitly, so one insertion shifts every value after it.
/// </summary>
public enum FAMILY_BASE
{

		FAMILY_CREATE_REQ,
/*创建战队*///:[cstring:family_name] [cstring: apply_time] [int: treeID] [int: enterFamilyRule]*/

		FAMILY_CREATE_ACK,
/*战队创建状态*///:[int: err_code]

		FAMILY_SET_AUTO_PASS_REQ,
/*设置战队自动通过*///:[int: onAutoPass, 0：关闭 1：开启]

		FAMILY_SET_AUTO_PASS_ACK,
/*设置战队自动通过的状态*///:[int: err_code]

		FAMILY_QUICK_APPLY_REQ,
/*快速申请*///:[int: charId]/*登录的时候客户端用C2SGW_FRIENDADD_REQ*/

		FAMILY_QUICK_APPLY_ACK,
/*快速申请状态*///:[int: err_code]

		FAMILY_APPLY_REQ,
/*申请加入*///:[int: family_id]

		FAMILY_APPLY_ACK,
/*申请加入状态*///:[int: err_code]

		FAMILY_INVITE_REQ,
/*邀请加入*///:[int: char_id]

		FAMILY_INVITE_ACK,
/*邀请状态*///:[int: err_code]

		FAMILY_ACCEPT_INVITE_REQ,
/*接受邀请*///:[int_: family_id]

		FAMILY_ACCEPT_INVITE_ACK,
/*加入战队状态*///:[int: err_code]

		FAMILY_GET_MEMBER_LIST_REQ,
/*获取成员列表*///:[int_: family_id]

		FAMILY_GET_MEMBER_LIST_ACK,
/*获取成员列表状态*///:[int: err_code], rList<<1><<1><<1><<1><<1><<1><<cstring><<cstring>
/*roStructFamilyMember member*/

		FAMILY_GET_FAMILY_LIST_REQ,
/*获取战队列表*/

		FAMILY_GET_FAMILY_LIST_ACK,
/*获取战队列表状态*///:[int: err_code], rList<<1><<1><<1><<1><<1><<1><<1><<cstring> ,
//*返回战队信息列表包括:
//*struct FamilyMember member;
//*int  initiateFamily
//*int summitFamily
//*int needInviteIsMember
//*int memberCount
//*int fightValue
//*int fightBonus
		FAMILY_ALTER_NOTICE_REQ,
/*修改公告*///:[cstring:string newNotice]

		FAMILY_ALTER_NOTICE_ACK,
/*修改公告状态*///:[int: err_code]

		FAMILY_ALTER_MEDAL_REQ,
/*修改徽章领取状态*///:[int:medal_id 徽章ID][int:num 修改数量]

		FAMILY_ALTER_MEDAL_ACK,
/*修改徽章状态*///:[int: err_code]

		FAMILY_SIGN_REQ,
/*签到*///无

		FAMILY_SIGN_ACK,
/*签到状态*///:[int: err_code] (39建筑)38代表81建筑领取奖励

		FAMILY_DONATE_REQ,
/*捐赠*///:[byte：4-基础 5-商店 6-歌房DonateType][int:value 捐赠经验参数 ,cstring:time （捐赠的时间）]

		FAMILY_DONATE_ACK,
/*捐赠状态*///:[int: err_code]

		FAMILY_GET_INVITE_LIST_REQ,
/*获取life star好友邀请列表(弹出框的那个内容)*/

		FAMILY_GET_INVITE_LIST_ACK,
/*返回(弹出框的那个内容)[int:loverSize][FamilyMember]*//*status（查询请求结果）*/

		FAMILY_APPLY_CHECK_REQ,
/*申请审核(审核弹出的条目)*///:[int:charId]

		FAMILY_APPLY_CHECK_ACK,
/*申请审核(提交的审核结果)*///:[int:family_id,int:status(0驳回，1通过)]

		FAMILY_ALL_APPLY_CHECK_REQ,
/*群申请审核(弹出框的结果)*/

		FAMILY_ALL_APPLY_CHECK_ACK,
/*群申请审核(提交回复的结果)*///:[int:status(0驳回，1通过)]

		FAMILY_QUIT_REQ,
/*退出战队*/

		FAMILY_QUIT_ACK,
/*返回是否成功退出了家族*/

		FAMILY_DISMISS_REQ,
/*解散战队*///:[int_:char_id]

		FAMILY_DISMISS_ACK,
/*返回是否成功退出了家族*/

		FAMILY_TRANSFER_MASTER_REQ,
/*转让族长*///:[int_:char_id]

		FAMILY_TRANSFER_MASTER_ACK,
/*返回是否成功转让了族长*///56的点击

		FAMILY_CANCEL_TRANSFER_REQ,
/*取消转让族长*///:[int_:char_id]

		FAMILY_CANCEL_TRANSFER_ACK,
/*返回是否成功取消转让了族长*///56的点击

		FAMILY_PROMOTED_TO_MANAGER_REQ,
/*晋升为长老-只有族长能操作*///:[int_:char_id]

		FAMILY_PROMOTED_TO_MANAGER_ACK,
/*返回是否成功晋升为长老*/

		FAMILY_REDUCEED_TO_MEMBER_REQ,
/*降级为族员-只有族长能操作*///:[int_:char_id]

		FAMILY_REDUCEED_TO_MEMBER_ACK,
/*返回是否成功降级为族员*/

		FAMILY_KICK_MEMBER_REQ,
/*踢出战队-只有族长能操作,长老只能踢出族员*///:[int_:char_id]

		FAMILY_KICK_MEMBER_ACK,
/*返回是否成功踢出战队*/

		FAMILY_BASE_INFO_REQ,
/*请求自己所在战队信息*/

		FAMILY_BASE_INFO_ACK,
/*返回战队信息*/

		FAMILY_APPLY_LIST_REQ,
/*请求战队的申请列表,这个是弹出框的内容*/

		FAMILY_APPLY_LIST_ACK,
/*返回战队的申请列表,这个是弹出框的内容*/

		FAMILY_CHAT_REQ,
/*战队聊天请求*///好为人师，不是玫瑰花之类，就是单纯聊天 charId 对话人姓名 msg

		FAMILY_CHAT_ACK,
/*战队聊天请求返回*///

		FAMILY_GET_SIGN_STATE_REQ,
/*查询成员今天是否签到过*///:[int: charId]

		FAMILY_GET_SIGN_STATE_ACK,
/*查询成员今天是否签到过状态*///:[int: charId, charName, int: status 0成功, 1未签到, 2已签到]  ps: charName优先从缓存拿,若缓存没有在去数据库取,如果 status==0 说明缓存和数据库都有, status==1 or 2 说明charName字段无效，显示占位符也不要显示空白（占位符自己定义）

		FAMILY_INVITE_NOTICE,
/*有成员同意邀请推送，没有数据*/

		FAMILY_TASK_INIT_REQ,
/*获取战队日常任务列表初始化*/

		FAMILY_TASK_INIT_ACK,
/*返回战队日常任务列表初始化  [int32] familyResetCount=chr.getFamilyResetCount()
		[int32] msgsCount=msgs.size()
		[int16] msgsId [int64] msgsTime
		[int8] curTaskCount	*/

		FAMILY_TASK_BOX_REWARD_REQ,
/*领取每日40任务奖箱 开放和今天**00:08相比是否领到过 */

		FAMILY_TASK_BOX_REWARD_ACK,
/*领取每日40任务奖箱，返回moeny*/

		FAMILY_TASK_TASKREWARD_REQ,
		/// <summary>
		/// The task reward pair has no comments but still takes two numbers.
		/// </summary>
		FAMILY_TASK_TASKREWARD_ACK,
}
