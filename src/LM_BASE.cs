        /// <summary>
        /// Opcodes for team, match and ranking messages. Most requests have an even value and their
        /// reply the next odd one, as 0x02 and 0x03; the notice at 0x06 shifts the invite accept
        /// pair to 0x07 and 0x08, and 0x18 and 0x19 are both replies.
        /// </summary>
        public enum LM_BASE{
			LM_STARTVIEW_REQ		= 0x00, //启动界面
			LM_STARTVIEW_ACK		= 0x01,

			LM_CREATEM_TEAM_REQ		= 0x02, //创建小队
			LM_CREATEM_TEAM_ACK		= 0x03,

			LM_INVITE_TEAM_MEM_REQ	= 0x04, //邀请小队成员
			LM_INVITE_TEAM_MEM_ACK	= 0x05,

			LM_INVITE_TEAM_ADD_NTF	= 0x06, //收到邀请
			LM_INVITE_TEAM_ACCEPT_REQ = 0x07, //接受/拒绝邀请
			LM_INVITE_TEAM_ACCEPT_ACK = 0x08,
			LM_TEAM_EMBER_ADD_NTF	= 0x09, //LM_INVITE_TEAM_ACCEPT_ACK 数据返回格式
			LM_TEAM_LEAVE_REQ= 0x0A, //退出队伍
			LM_TEAM_LEAVE_ACK= 0x0B,

			LM_START_MATCH_REQ= 0x0C, //开始匹配
			LM_START_MATC_ACK= 0x0D,
			LM_STOP_MATCH_REQ= 0x0E, //停止匹配
			LM_STOP_MATCH_ACK= 0x0F,
			LM_RANKLIST_REQ= 0x10, //请求排行榜
			LM_RANKLIST_ACK= 0x11,
			LM_REWARD_REQ= 0x12, //请求奖励数据
			LM_REWARD_ACK= 0x13,
			LM_SCORE_CHANGE_NTF= 0x14, //得分变化 

			LM_TEAM_CHART				= 0x15, //小队战斗力

			LM_TEAM_ENTER_REQ			= 0x16, //进入LADDER界面
			LM_TEAM_ENTER_ACK			= 0x17,
			LM_BATTLE_END_NTF_ACK		= 0x18, //战斗结束ACK
			LM_BATTLE_START_ACK			= 0x19, //战斗开始ACK

		}
