/// <summary>
/// Numbered implicitly until the explicit jump at GX_DANCE_START_REQ.
/// </summary>
public enum GX_BASE
{

		GX_SELMUSIC_REQ,
/*通知服务器选择的音乐 [int: musicID]*/

		GX_SELMUSIC_ACK,
/* rStructSelUpateList<<1><<3><<5>
[long :charID] [int:status] [int: musicID]*/

		GX_SELMAP_REQ,
/*通知服务器选择的地图 [int: mapID]*/

		GX_SELMAP_ACK,
/*rStructSelUpateList<<1><<1><<3>
[long :charID] [byte:mapID]*/

		GX_READY_REQ,
/*gx通知服务器准备好了 ___知道包好了 0*/

		GX_READY_ACK,
/*服务器通知客户端，对方已经选择好了 ..看说话的感觉

rStructGetReadyList<<1><<1><<1><<1><<1><<1>
[byte:musicID] [byte:mapID] [long:initiator_charID] [long:initiator_nameMd5] [long:target_charID][long: target_nameMd5]*/

		GX_START_REQ,
//玩家的舞蹈开始了 struct SongStarInfo 要记录下来

		GX_START_ACK,
/*服务器通知客户端觉得真正的开始了 获取舞蹈当前时间
___rStructStartDanceInfo (需要）
	* roStructStartDanceInfo initiator;
		roStructStartDanceInfo target;
		rint32 gameType;
		rint32 serverTime;*/

		GX_PLAYING_REQ,
/*这一步什么都不用发了，只是为了显示游戏快速结束时候的奖励，如果是不需要显示的游戏，比如万圣节，直接发GX_END_REQ结束了 */

		GX_PLAYING_ACK,
/*通知服务器另外那一个人的分数 ---rUser KEY */

		GX_END_REQ,
/*gx通知服务器结束了  --确定OK现实亮点的异常情况*/

		GX_END_ACK,
/*服务器通知客户端，对方已经gameover了，可以显示结束数据了，拉去的旧可以了 MD5可能需要添加
rStructGameOverList<<1><<1><<1><<1><<1><<1><<1><<3><<3><<1><<1><<1><<1><<1><<1>
[byte:musicID] [byte:mapID] [long:initiator_charID] [long:initiator_nameMd5] [long:target_charID][long: target_nameMd5] [int:option][int:gameType][byte:score_grade][int:score][int:combo][byte:prize][int:bonus][int:prize1][int:bonus1][int:prize2][int:bonus2]*/

		GX_ALLEND_ACK,
/*服务器通知客户端，休息一会去实用上次界面发送GX_END_REQ完成一个循环当前舞步期间收到GX_END_ACK强行进入结算界？*/

		GX_FINISHLOADING_REQ,
/*告诉服务器我进入房间了 0*/

		GX_FINISHLOADING_ACK,
/*通知客户端进入房间成功 
___rStructFinishLoadingInfo(随便，怎么是了怎么玩）

	* roStructFinishLoadingInfo initiator;		 //玩家

	     roStructFinishLoadingInfo target;        //对象

	                rint32 map_id;

	                 rint32 music_id;
*/

		GX_NOW_NOTES_ACK,
/*告诉客户端性球下落到哪里了 中间键盘顺序和按键就可以*/

		GX_SHOWTIME_HIT_REQ,
//舞台点击

		GX_SONG_STAR_INFO_REQ,
/*客户端发起请求歌曲成绩 0*/

		GX_SONG_STAR_INFO_ACK,
/*体返回歌曲成绩 rStructSongStarInfoList<rStructSongStarInfoList【rStructSongStarInfo】*/

		GX_SONG_STAR_PRIZE_REQ,
/*客户端请求领取奖励 [int: info]*/

		GX_SONG_STAR_PRIZE_ACK,
/*
	 返回领取结果
	 RES_NOT_FINDER_PRIZE		80010002	//未发现
	 */

		GX_SELMODE_REQ,
/*通知服务器选择的模式[local: byte MODE]0：自由情侣舞   1：同步情侣舞 , DANCE_MODE_DEFAULT = 2, DANCE_MODE_FAMILY = 3,DANCE_MODE_CONCENT = 4,DANCE_MODE_DIFF(难度) = 5*/

		GX_SELMODE_ACK,
/*服务器返回 rStructSelUpateList<<1><<1><<1><<1><<1>
[long :charID][byte:mapID] [byte:MODE][int :famVal] [long: teamID] [int: isTrue]*/

		GX_DANCE_START_REQ = 114,
//舞蹈开始请求

		GX_DANCE_START_ACK,
//舞蹈开始返回

		GX_WECHAT_SHARE_REQ,
/*= 116, 微信分享请求 [int: clientTime]*/

		GX_WECHAT_SHARE_ACK,
/*=117, 微信分享返回 rStructWeChatShare<<1><<1><<1>
[int:clientTime] [int:times] [int:couple_state_bonus] */

		GX_CLUBDANCE_PLAYING_REQ,
/*= 118, 火热舞蹈请求 [int:musicId][int:mapId][int: topMusicId][int: flag（0=邀舞方 1即邀舞对方 5即邀舞方  6即邀舞对方） */

		GX_CLUBDANCE_PLAYING_ACK,
/*= 119, 火热舞蹈返回 rStructClubDanceScoreList<<1><<1><<1><<1><<1><<1><<1><<1><<1><<1><<1><<1><<1>
[int:flag]
[int:charId]
[int:musicId]
[int:topMusicId]
[int:stars]
[int:score]
[int:combo]
[int:result]
[int:prize,-
[int:bonus]
[int:suprizeType]
[int:suprize]
[int:extreme_num]
[int:price]	*/

		GX_CLUBDANCE_OVERTRUE_REQ,
/*= 120 火热舞蹈超时请求    [int:flag] */

		GX_CLUBDANCE_OVERTRUE_ACK,
/*= 121 火热舞蹈超时返回  [int:flag] */

		GX_CLUBDANCE_ACP_LOVE_REQ,
/*= 122 火热舞蹈接受真爱请求 [int:answer] */

		GX_CLUBDANCE_ACP_LOVE_ACK,
/*= 123 火热舞蹈接受真爱返回 [int:result] */

		GX_CLUBDANCE_ALLEND_ACK = 127,
/*= 127 火热舞蹈结算  rStructClubDanceScoreList<<1><<1><<1><<1><<1><<1><<1><<1><<1><<1><<1><<1><<1>
[int:flag]
[int:charId]
[int:musicId]
[int:topMusicId]
[int:stars]
[int:score]
[int:combo]
[int:result]
[int8:prize]
[int:bonus]
[int:suprizeType]
[int:suprize]
[int:extreme_num]  */

		GX_CLUBDANCE_REWARD_ACK = 129,
/* = 129 火热舞蹈自己之间的奖励消息 rStructSongBuff<<1><<1><<1><<1><<1><<1><<1><<1><<1><<1>	[int:flag][int:charId][int:result][int:prize][int:bonus][int:suprizeType][int:suprize][int:buffBonus][int:buffExp][int:buffMoney] */

		GX_APPSTORE_COMMENT_REWARD_REQ,
/*= 130, AppStore 评论奖励请求*/

		GX_APPSTORE_COMMENT_REWARD_ACK,
/*= 131, AppStore 评论奖励返回    rStructAppstoreRewardInfo<<1><<2><<3>  [int:type]  (list<<1><<1><<2><<3>[int:itemId] [int64:itemType] [cstring:itemNum]) */

		GX_EXPRESSION_REQ,
/*= 132, gx 表情请求         [int: id,表情ＩＤ  charId gx表情请求[int: item]*/

		GX_EXPRESSION_ACK,
/*= 133, GX 表情返回                                                                                      [int: item][long:char]  成功返回同一组里和gx一组里的人员dancego*/
}
