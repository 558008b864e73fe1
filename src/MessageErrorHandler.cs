/*
 * Maps numeric server error codes to localized text. Init walks every member of the private
 * ERROR_CODE enum, looks up each member's name in the language reader, and stores the text under
 * the member's numeric value. GetErrorString then answers lookups by code. Until Init has run,
 * every code returns null.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MessageErrorHandler
{
    #region CONST NUMBER
    /// <summary>
    /// 其他错误统一由弹提示框处理，在系统中不做额外处理
    /// </summary>
    private enum ERROR_CODE
    {
        ERESP_CLIENT_CODE_OK = 0,	      /*!< 成功 */
        /// <summary>
        /// Each group starts at an explicit base value and the members after it count up by one. So
        /// ERESP_CLIENT_CODE_SystemErrorr is 100000001 and ERESP_CLIENT_RS_ERROR is 100000006.
        /// Likewise ELM_CODE_MatchError is 100000501 after the base 100000500.
        /// </summary>
        ERESP_CLIENT_CODE_ProtoErrorr = 100000000,
        ERESP_CLIENT_CODE_SystemErrorr,
        ERESP_CLIENT_CODE_ParamError,
        ERESP_CLIENT_CODE_DBEROR,
        ERESP_CLIENT_CODE_CONFIG,
        ERESP_CLIENT_NOT_IMPLEMENTED,
        ERESP_CLIENT_RS_ERROR,

        ELM_CODE_BEGIN = 100000500,
        ELM_CODE_MatchError,
        ELM_CODE_NoStartMatch,           /*!< 当前没有开启猜拳比赛 */
        ELM_CODE_NotOnline,              /*!< 当前客户没有服务器连接 */
        ELM_CODE_NoMarry,                /*!< 客户非情侣状态无法进行比赛 */
        ELM_CODE_Gaming,                 /*!< 客户正在游戏中 */
        ELM_CODE_NotTeam,                /*!< 客户不在队伍中 */
        ELM_CODE_TeamNoExist,			 /*!< 客户所在的队伍不存在 */
        ELM_CODE_InOneTeam,              /*!< 对方已经在一个队伍里了 */
        ELM_CODE_TeamMebNoEnouth,        /*!< 队伍成员不够5个 */
        ELM_CODE_NotTeamLeader,          /*!< 非队长无法操作 */
        ELM_CODE_HAVEREWARD,
        ELM_CODE_RewardKeyError,         /*!< 领奖码无效 */
        ELM_CODE_REFUSEADD,              /*!< 拒绝接受 */
        ELM_CODE_NotJoinMatch,           /*!< 客户没有参加比赛 */
        ELM_CODE_LastMatchNoExit,		 /*!< 没有参赛上次比赛 */
        ELM_CODE_Config,                 /*!< 配表出错 */
        ELM_CODE_RANKERROR,              /*!< 用户排名为0 */
        ELM_CODE_REFUSE,                 /*!< 拒绝 */
        ELM_CODE_NotCanInvite,
        ELM_CODE_ISLASTGAME,        /*!<  已开始上一届比赛 */
        ELM_CODE_ISMATCHING,        /*!< 还处于匹配状态 需要先取消匹配< */
        ELM_CODE_LOVERSTARTMATCH,      /*!<  恋人爱情屋开始的比赛很多其他功能不能进行 */
        //shop
        ESHOP_RESP_CODE_BEGIN = 100001000,
        ESHOP_RESP_CODE_VIPNOPRI,                //表示 vip没有权利 
        ESHOP_RESP_CODE_VIPITEM_ERROR, 			//设置为VIP设置不成功 主要是有些道具比如说手入服饰不是vip道具不能设置为vip
        ESHOP_RESP_CODE_SEND_NO_AVATA_ITEM,         //购买跳舞皮肤时非avata形象道具不能赠送
        ESHOP_RESP_CODE_MONEY_ENOUGH,               //主人的情侣钱币余额不够		
        ESHOP_RESP_CODE_SEXERROR,              //购买只能男生的或女生的所购买的道具不属于爱人类型不能买
        ESHOP_RESP_CODE_MAILFULL,  			//主人的邮箱里邮件已达上线
        ESHOP_RESP_CODE_ITEMNOTSALE,			//表示购买的道具没有上架
        ESHOP_RESP_CODE_NOTFINDPROID,		//提供的商品id在配置表里找不到，可能已下架不能购买
        ESHOP_RESP_CODE_NOTFINDITEM,		//提供的itemcode在配置表里找不到，可能已下架不能购买
        ESHOP_RESP_CODE_NOTENOUGHTCOUPLE,		//主人的个人钻石余额不够，避免channel还在使用
        ESHOP_RESP_CODE_HAVEFORITEM,			//测试账号不给购买道具。
        ESHOP_RESP_CODE_ITEMMONEYERROR,		//表示礼物道具的价格不够
        ESHOP_RESP_CODE_MONEYTYPEERROR,		//表示货币类型配置有错
        ESHOP_RESP_CODE_ITEMCOUPLEERROR,		//购买物品时主人和爱人的关系和商品需要的关系不在一致
        ESHOP_RESP_CODE_OTHERNOPRI,			//主人没和别人是情侣关系，不能购买只能赠送爱人的物品
        EITEM_USER_COUNT_ENOUTH,   //玩家拥有表的数量够，不能再购买

        //一周年
        E_ONEYEAR_BEGIN = 100001500,
        E_ONEYEAR_ITEM_INFO_ERROR,
        E_ONEYEAR_MUST_IN_ROOM,
        E_ONEYEAR_NOT_ENUGH,
        E_ONEYEAR_GETREWARD,

        //摸摸乐
        E_SG_BEGIN = 100002000,
        E_SG_SG_INVALID,//摸摸乐不存在
        E_SG_SG_DB_ERROR,//摸摸乐DB错误
        E_SG_MCASH_NOENOUGH,//M币不足
        E_SG_NAMEINVALID,//名称无效
        E_SG_NOENOUGH,//成员不足
        E_SG_NOTMASTER,//不是级长
        E_SG_NOT_INGROUP,//该玩家没有摸摸乐在申请中
        E_SG_NOT_FINDGROUP,//未找到摸墨乐
        E_SG_PARAM_ERR,//客户端参数错误  
        E_SG_NOT_JOINGROUP,//未加入摸摸乐
        E_SG_DAYFREEUSED,//每日免费抽取次数已用完
        E_SG_1PRSCNT_FULL,//精灵数量达到上限，单抽不能为空
        E_SG_10PRSCNT_FULL,//精灵数量达到上限十连抽不能为空
        E_SG_HAVEINGROUP,//已在摸摸乐中
        E_SG_HAVE_APPLY,//已经申请了摸摸乐
        E_SG_MEM_FULL,//摸摸乐成员已满
        E_SG_APPLY_FULL,//摸摸乐申请列表已满
        E_SG_MASTER_TOOTHER,//摸摸乐groupmaster已被改变
        E_SG_NO_APPLYINFO,//该玩家没相应的申请记录
        E_SG_HAVE_PRAISEDUSER,//已经赞过的对象
        E_SG_TOO_LONG,		//room number的字节数超过了15个字节

        E_CHANGE_MODEL_BEGIN = 100002500,
        E_CHANGE_MODEL_IS_MYSELF,//自己不允许调整
        E_CHANGE_MODEL_CHAR_NUL,//人物不存在
        E_CHANGE_MODEL_ROOM_NUL,//房间不存在
        E_CHANGE_MODEL_ROOM_START,//房间已经开始游戏
        E_CHANGE_MODEL_SLOT_ERR,//位置错误
        E_CHANGE_MODEL_ITEM_COUNT_ERR,//道具数量不对
        E_CHANGE_MODEL_ITEM_ERR,//道具类型不对
        E_CHANGE_MODEL_TIME_CD,//CD中
    }
    #endregion
    /// <summary>
    /// Static, so it is shared by every caller. It is keyed by the numeric code and holds the
    /// localized text.
    /// </summary>
    private static Dictionary<int, string> m_DicErrorLanguage = new Dictionary<int, string> { };

    public static void Init()
    {
        // Clearing first lets Init be called again. Without it, Dictionary.Add would throw
        // ArgumentException on the first key already present.
        m_DicErrorLanguage.Clear();

        // Enum.GetNames and Enum.GetValues list members in the same order, sorted by value. Index
        // i therefore pairs each name with its own number.
        string[] nameList = Enum.GetNames(typeof(ERROR_CODE));

        Array valueList = Enum.GetValues(typeof(ERROR_CODE));

        for (int i = 0; i < nameList.Length; i++)
        {
            string key = (string)nameList.GetValue(i);
            int value = (int)(valueList.GetValue(i));
            // Every member is looked up by its exact name, including ERESP_CLIENT_CODE_OK and the
            // BEGIN markers. Renaming a member changes which language key is read for that code.
            m_DicErrorLanguage.Add(value, UserMgr.getInstance.languageReader[key]);
        }
    }

    public static string GetErrorString(int ec)
    {
        // Returns null for any code without an entry, including every code before Init has run.
        if (m_DicErrorLanguage.ContainsKey(ec))
        {
            return m_DicErrorLanguage[ec];
        }
        return null;
    }
}
