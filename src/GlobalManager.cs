/*
 * Turns a table of string key/value rows, held by the base collection in _informations, into typed
 * game settings. Each property or getter looks up one key on every read and either parses the
 * stored text as an int, float or byte or returns it as a string. It falls back to a hard-coded
 * default only when the key is absent; a present value that fails to parse makes the read throw
 * instead. Boolean settings are stored as numbers and are mostly compared against 1. ignoreMessage
 * is the only setting that keeps its parsed result between reads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Rows are GlobalData entries looked up by string key; every getter below reads them through the
/// inherited _informations collection.
/// </summary>
public class GlobalManager : CollectionSingleton<GlobalManager, GlobalManager.GlobalData, string>
{
    /// <summary>
    /// Tells the base collection which row field it uses as the lookup key; the base class decides
    /// how the number maps to a field.
    /// </summary>
    protected override int indexerFieldID { get { return 1; } }
    /// <summary>
    /// Cache behind ignoreMessage, filled on the first read that finds numbers and never cleared
    /// here, so later changes to the stored entry are not seen once it holds items.
    /// </summary>
    private List<int> _ignoreMessage = new List<int>();
    /// <summary>
    /// One stored setting: the value stays raw text, and each getter parses it in its own way on
    /// every read.
    /// </summary>
    public class GlobalData
    {
        public string key;
        public string value;
    }

    public int CoverDesapperTime
    {
        get
        {
            // int.Parse runs on every read; the default 0 applies only when the key is missing,
            // while a present non-numeric value throws FormatException.
            return _informations.ContainsKey("COVER_DISAPPEAR_TIME") ? int.Parse(_informations["COVER_DISAPPEAR_TIME"].value) : 0;
        }
    }

    public int musicRandomLimit
    {
        get { return _informations.ContainsKey("music_random_limit") ? int.Parse(_informations["music_random_limit"].value) : 20; }
    }

    public bool fontSync
    {
        // Absent key gives true, but a present value counts as true only when it is exactly 1, so
        // a stored 2 reads as false.
        get { return _informations.ContainsKey("sync_font") ? int.Parse(_informations["sync_font"].value) == 1 : true; }
    }

    public bool waitingOpen
    {
        get { return _informations.ContainsKey("show_loading") ? int.Parse(_informations["show_loading"].value) == 1 : true; }
    }

    public List<int> ignoreMessage
    {
        get
        {
            // Parsing happens only while the cache is empty, so a stored string that yields no
            // numbers is split again on every read.
            if(_ignoreMessage.Count == 0 && _informations.ContainsKey("ignore_message"))
            {
                string ignoreMessageString = _informations["ignore_message"].value;
                // Example: "101; 102;;abc" splits into "101", " 102", "" and "abc"; after Trim and
                // TryParse only 101 and 102 are added.
                string[] arr = ignoreMessageString.Split(';');
                foreach(string num in arr)
                {
                    int result;
                    if(int.TryParse(num.Trim(), out result))
                    {
                        _ignoreMessage.Add(result);
                    }
                }
            }
            // The cached list itself is returned, so a caller that adds or removes items changes
            // what every later read returns.
            return _ignoreMessage;
        }
    }

    public bool cameraAllowMultiTouch
    {
        get 
        {
            // The test is inverted here: multi-touch is allowed only when the stored value is 0,
            // and the default of 1 makes it false.
            int value = _informations.ContainsKey("touch_control") ? int.Parse(_informations["touch_control"].value) : 1;
            return value == 0;
        }
    }

    public string clubCheerMotion
    {
        // String settings are returned unparsed; the default applies only when the key is missing,
        // not when the stored text is blank.
        get { return _informations.ContainsKey("club_cheer_motion") ? _informations["club_cheer_motion"].value : "huanhu"; }
    }

    public int clubMissPoint
    {
        // The point defaults climb from 0 for a miss through 1, 2 and 3 to 4 for the top grade,
        // each read from its own key.
        get { return _informations.ContainsKey("club_miss_point") ? int.Parse(_informations["club_miss_point"].value) : 0;}
    }

    public int clubBadPoint
    {
        get { return _informations.ContainsKey("club_bad_point") ? int.Parse(_informations["club_bad_point"].value) : 1;}
    }

    public int clubCoolPoint
    {
        get { return _informations.ContainsKey("club_cool_point") ? int.Parse(_informations["club_cool_point"].value) : 2;}
    }

    public int clubGreatPoint
    {
        get { return _informations.ContainsKey("club_great_point") ? int.Parse(_informations["club_great_point"].value) : 3;}
    }

    public int clubPrefectPoint
    {
        get { return _informations.ContainsKey("club_prefect_point") ? int.Parse(_informations["club_prefect_point"].value) : 4;}
    }

    public int clubMineMultiples
    {
        get { return _informations.ContainsKey("club_mine_multiples") ? int.Parse(_informations["club_mine_multiples"].value) : 2;}
    }

    public int clubShowBeats
    {
        get { return _informations.ContainsKey("club_show_beats") ? int.Parse(_informations["club_show_beats"].value) : 3;}
    }

    public int clubChooseBeats
    {
        get { return _informations.ContainsKey("club_choose_beats") ? int.Parse(_informations["club_choose_beats"].value) : 1;}
    }

    public int clubChoosePasBeats
    {
        get { return _informations.ContainsKey("club_choose_pas_beats") ? int.Parse(_informations["club_choose_pas_beats"].value) : 0;}
    }

    public int clubApproveBeats
    {
        get { return _informations.ContainsKey("club_approve_beats") ? int.Parse(_informations["club_approve_beats"].value) : 1;}
    }

    public int clubApprovePasBeats
    {
        get { return _informations.ContainsKey("club_approve_pas_beats") ? int.Parse(_informations["club_approve_pas_beats"].value) : 1;}
    }

    public int clubOneMatchBeats
    {
        // Sums four separately stored values, so with every key absent it gives 1 + 0 + 1 + 1 = 3,
        // and changing any one entry changes the total.
        get { return clubChooseBeats + clubChoosePasBeats + clubApproveBeats + clubApprovePasBeats;}
    }

    public int clubMatchResultBeats
    {
        get { return _informations.ContainsKey("club_match_result_beats") ? int.Parse(_informations["club_match_result_beats"].value) : 1;}
    }

    public int clubMatchAddHearts
    {
        get { return _informations.ContainsKey("club_match_add_hearts") ? int.Parse(_informations["club_match_add_hearts"].value) : 1;}
    }

    public int clubRewardCount
    {
        get { return _informations.ContainsKey("club_reward_count") ? int.Parse(_informations["club_reward_count"].value) : 4;}
    }

    public int wedding_cost
    {
        // Both costs are whole numbers parsed with int.Parse and default to 58 and 298 when their
        // keys are missing.
        get { return _informations.ContainsKey("wedding_cost") ? int.Parse(_informations["wedding_cost"].value) : 58; }
    }

    public int divorce_cost
    {
        get { return _informations.ContainsKey("divorce_cost") ? int.Parse(_informations["divorce_cost"].value) : 298; }
    }

    public int commentRewardValue
    {
        get { return _informations.ContainsKey("comment_on_reward") ? int.Parse(_informations["comment_on_reward"].value) : 200; }
    }

    public int commentLevelValue
    {
        get { return _informations.ContainsKey("comment_on_level") ? int.Parse(_informations["comment_on_level"].value) : 10; }
    }

    public int babystagealldaytimes
    {
        // The key name differs from the property name, so a stored entry must use
        // "bbstage_day_exp_times".
        get { return _informations.ContainsKey("bbstage_day_exp_times") ? int.Parse(_informations["bbstage_day_exp_times"].value) : 10; }
    }

    public float preLoadDurationTimes
    {
        // The stored value is parsed as a float, so a fractional value such as "0.5" is accepted.
        get { return _informations.ContainsKey("preLoad_duration_times") ? float.Parse (_informations["preLoad_duration_times"].value) : 0.5f; }
    }

    public float preLoadForwaitTimes
    {
        // Same as above: a stored value may be fractional, like the 0.5 default.
        get { return _informations.ContainsKey("preLoad_forwait_times") ? float.Parse (_informations["preLoad_forwait_times"].value) : 0.5f; }
    }

    public bool alwaysFrameUpdateBadge
    {
        get
        {
            // Same flag pattern as elsewhere: only a stored 1 gives true, and a missing key reads
            // as 0 and therefore false.
            int value = _informations.ContainsKey("always_frame_update_badge") ? int.Parse (_informations["always_frame_update_badge"].value) : 0;
            return value == 1;
        }
    }

    public string getRingCost(int idx)
    {
        // idx is zero-based while the keys start at 1: idx 0 reads "ringcost_1" and idx 2 reads
        // "ringcost_3", and a missing key gives an empty string.
        string key = string.Format("ringcost_{0}", idx + 1);
        return _informations.ContainsKey(key) ? _informations [key].value : string.Empty;
    }

    public float getAntibond(int idx)
    {
        // Unlike getRingCost there is no offset, so idx 0 reads "antibond_0"; a missing key gives
        // 0, and float.Parse reads the decimal separator according to the current culture.
        string key = string.Format("antibond_{0}", idx);
        return _informations.ContainsKey(key) ? float.Parse(_informations [key].value) : 0;
    }

    public bool isShieldUIEventWhenTween
    {
        get
        {
            int value = _informations.ContainsKey("is_shield_uievent_when_tween") ? int.Parse(_informations["is_shield_uievent_when_tween"].value) : 0;
            return value == 1;
        }
    }

    public int babyChangeNamePrice
    {
        get
        {
            int xx = _informations.ContainsKey("baby_nameprice") ? int.Parse(_informations["baby_nameprice"].value) : 50;
            return xx;
        }
    }

    /// <summary>
    /// 普通转盘免费抽奖等待几个红心之后开
    /// </summary>
    /// <value>The common table times.</value>
    public int commonTableTimes
    {
        get
        {
            // The key is "Casino_zhuanpan_open", and 8888 is returned when it is missing.
            int value = _informations.ContainsKey("Casino_zhuanpan_open") ? int.Parse(_informations["Casino_zhuanpan_open"].value) : 8888;
            return value;
        }
    }

    /// <summary>
    /// 豪华转盘免费抽奖等待几个红心之后开
    /// </summary>
    /// <value>The gold table times.</value>
    public int goldTableTimes
    {
        get
        {
            // Reads "Casino_zhuanpan_close" and falls back to 9999 when the key is missing.
            int value = _informations.ContainsKey("Casino_zhuanpan_close") ? int.Parse(_informations["Casino_zhuanpan_close"].value) : 9999;
            return value;
        }
    }

    /// <summary>
    /// 系统公告textcolor
    /// </summary>
    /// <value>The system chat text color.</value>
    public string systemChatTextColor
    {
        get
        {
            // The colour text is passed through as stored with no validation, so whatever format
            // the table holds reaches the caller unchanged.
            return _informations.ContainsKey("system_chat_text_color") ? _informations["system_chat_text_color"].value : "FF0000";
        }
    }

    /// <summary>
    /// 喇叭聊天面板
    /// </summary>
    /// <value>The speaker chat board.</value>
    public string speakerChatBoardTextColor
    {
        get
        {
            return _informations.ContainsKey("speaker_chat_board_text_color") ? _informations["speaker_chat_board_text_color"].value : "00FF00";
        }
    }

    /// <summary>
    /// 聊天板普通聊天内容颜色
    /// </summary>
    /// <value>The normal chat board.</value>
    public string normalChatBoardTextColor
    {
        get
        {
            return _informations.ContainsKey("normal_chat_board_text_color") ? _informations["normal_chat_board_text_color"].value : "00FF00";
        }
    }

    /// <summary>
    /// 聊天板家族颜色
    /// </summary>
    /// <value>The chat family text color.</value>
    public string chatFamilyFirstColor
    {
        get
        {
            return _informations.ContainsKey("chat_family_first_color") ? _informations["chat_family_first_color"].value : "FFFF00";
        }
    }

    public int privateChatLimitLevel
    {
        get
        {
            return _informations.ContainsKey("private_chat_level_limit") ? int.Parse(_informations["private_chat_level_limit"].value) : 0;
        }
    }

    public int opposite_notes_open
    {
        get
        {
            // Despite its name this is a number rather than a flag and defaults to 10.
            return _informations.ContainsKey("opposite_notes_open") ? int.Parse (_informations["opposite_notes_open"].value) : 10;
        }
    }

    public int padResolutionWidth
    {
        get
        {
            // Width and height are read from separate keys, so storing only one of them pairs it
            // with the other's default of 2732 or 2048.
            return _informations.ContainsKey("pad_resolution_width") ? int.Parse (_informations["pad_resolution_width"].value) : 2732;
        }
    }

    public int padResolutionHeight
    {
        get
        {
            return _informations.ContainsKey("pad_resolution_height") ? int.Parse (_informations["pad_resolution_height"].value) : 2048;
        }
    }

    public string padDialog
    {
        get
        {
            // Only the path string is returned; nothing here loads the resource it names.
            return _informations.ContainsKey("pad_dialog") ? _informations["pad_dialog"].value : "DialogPrefabs/Chat/ChatDialog/ChatDialog";
        }
    }

    /// <summary>
    /// 宝宝树快速升级代币参数1
    /// </summary>
    /// <value>The babytree quickfinish param1.</value>
    public float babytreeQuickfinishParam1
    {
        get
        {
            // The property is a float but the value is parsed with int.Parse, so a stored fraction
            // such as "1.5" throws, and a whole number is widened to float.
            return _informations.ContainsKey("babytree_quickfinish_param_1") ? int.Parse(_informations["babytree_quickfinish_param_1"].value) : 1;
        }
    }

    /// <summary>
    /// 宝宝树快速升级代币参数2
    /// </summary>
    /// <value>The babytree quickfinish param2.</value>
    public float babytreeQuickfinishParam2
    {
        get
        {
            // As with param1, only whole numbers parse; the default here is 300.
            return _informations.ContainsKey("babytree_quickfinish_param_2") ? int.Parse(_informations["babytree_quickfinish_param_2"].value) : 300;
        }
    }

    /// <summary>
    /// 宝宝树快速升级代币参数3
    /// </summary>
    /// <value>The babytree quickfinish param3.</value>
    public float babytreeQuickfinishParam3
    {
        get
        {
            // Whole numbers only, as with the other two params; the default is 2.
            return _informations.ContainsKey("babytree_quickfinish_param_3") ? int.Parse(_informations["babytree_quickfinish_param_3"].value) : 2;
        }
    }

    /// <summary>
    /// 积分转盘菜单 价格IOS最低抽奖价格
    /// </summary>
    /// <value>The casino zhuanpan price.</value>
    public int casinoZhuanpanPrice
    {
        get
        {
            return _informations.ContainsKey("Casino_zhuanpan_price") ? int.Parse(_informations["Casino_zhuanpan_price"].value) : 888;
        }
    }

    /// <summary>
    /// 积分转盘菜单 价格IOS更低抽奖价格
    /// </summary>
    /// <value>The casino zhuanpan conprice.</value>
    public int casinoZhuanpanConprice
    {
        get
        {
            return _informations.ContainsKey("Casino_zhuanpan_conprice") ? int.Parse(_informations["Casino_zhuanpan_conprice"].value) : 666;
        }
    }

    public int baby_reward_times
    {
        get
        {
            // The key is the singular "baby_reward_time" even though the property name is plural.
            return _informations.ContainsKey("baby_reward_time") ? int.Parse(_informations["baby_reward_time"].value) : 2;
        }
    }

    public int baby_reward
    {
        get
        {
            return _informations.ContainsKey("baby_reward") ? int.Parse(_informations["baby_reward"].value) : 500;
        }
    }

    public int dancePodiumTime
    {
        get
        {
            return _informations.ContainsKey("dance_podium_time") ? int.Parse(_informations["dance_podium_time"].value) : 8;
        }
    }

    public int danceCompleteTime
    {
        get
        {
            return _informations.ContainsKey("dance_complete_time") ? int.Parse(_informations["dance_complete_time"].value) : 20;
        }
    }

    public int danceCompleteTimeLadder
    {
        get
        {
            return _informations.ContainsKey("dance_complete_time_ladder") ? int.Parse(_informations["dance_complete_time_ladder"].value) : 20;
        }
    }

    public bool throwExceptionWhenNetworkError
    {
        get
        {
            // The default is 1, so with no entry this reads as true.
            int value = _informations.ContainsKey("throw_network_err_exception") ? int.Parse(_informations["throw_network_err_exception"].value) : 1;
            return value == 1;
        }
    }

    public bool shopShowBaby
    {
        get
        {
            int value = _informations.ContainsKey("shop_show_baby") ? int.Parse(_informations["shop_show_baby"].value) : 0;
            return value == 1;
        }
    }

    public int DiamondsTime
    {
        get
        {
            return _informations.ContainsKey("diamonds_time") ? int.Parse(_informations["diamonds_time"].value) : 10;
        }
    }

    public bool CalculagraphLocal
    {
        get
        {
            int value = _informations.ContainsKey("calculagraph_local") ? int.Parse(_informations["calculagraph_local"].value) : 0;
            return value == 1;
        }
    }

    public int CanPlayStarEftLevelLimit
    {
        get
        {
            // Defaults to level 15 when the key is missing.
            var level = _informations.ContainsKey("canPlayStarEftLevelLimit") ? int.Parse(_informations["canPlayStarEftLevelLimit"].value) : 15;
            return level;
        }
    }

    public int sendChatInterval
    {
        get
        {
            return _informations.ContainsKey("chat_send_interval") ? int.Parse(_informations["chat_send_interval"].value) : 0;
        }
    }

    public bool chatClearCacheImmediately
    {
        get
        {
            int value = _informations.ContainsKey("chat_clear_cache_immediately") ? int.Parse(_informations["chat_clear_cache_immediately"].value) : 0;
            return value == 1;
        }
    }

    public int chatClearCacheSwitchSceneLevel
    {
        get
        {
            return _informations.ContainsKey("chat_clear_cache_switch_scene_level") ? int.Parse(_informations["chat_clear_cache_switch_scene_level"].value) : 0;
        }
    }

    public int chatTopLimit
    {
        get
        {
            // Defaults to 10000 when the key is missing.
            return _informations.ContainsKey("chat_top_limit") ? int.Parse(_informations["chat_top_limit"].value) : 10000;
        }
    }

    public bool chatIngoreNewline
    {
        get
        {
            // Defaults to 1, so newlines are treated as ignored unless the table stores something
            // other than 1.
            int value = _informations.ContainsKey("chat_ingore_newline") ? int.Parse(_informations["chat_ingore_newline"].value) : 1;
            return value == 1;
        }
    }

    public int autoHornLimit
    {
        get
        {
            return _informations.ContainsKey("auto_horn_limit") ? int.Parse(_informations["auto_horn_limit"].value) : 20;
        }
    }

    public int autoHornInterval
    {
        get
        {
            return _informations.ContainsKey("auto_horn_interval") ? int.Parse(_informations["auto_horn_interval"].value) : 2;
        }
    }

    public string defaultMaleAvatatParts
    {
        get
        {
            // An empty string is returned when the key is missing, so callers must handle an empty
            // parts string.
            return _informations.ContainsKey("Man_Create_role_clothes") ? _informations["Man_Create_role_clothes"].value : string.Empty;
        }
    }
    public string defaultFemaleAvatarParts
    {
        get
        {
            return _informations.ContainsKey("Women_Create_role_clothes") ? _informations["Women_Create_role_clothes"].value : string.Empty;
        }
    }

    public string MotionPriority
    {
        get
        {
            return _informations.ContainsKey("Avatar_motion_priority") ? _informations["Avatar_motion_priority"].value : string.Empty;
        }
    }

    public int AutoHornMaxCount
    {
        get
        {
            return _informations.ContainsKey("AutoHornMaxCount") ? int.Parse(_informations["AutoHornMaxCount"].value) : 0;
        }
    }

    public int Marry_Level
    {
        get
        {
            return _informations.ContainsKey("marry_level") ? int.Parse(_informations["marry_level"].value) : 10;
        }
    }

    public int Buy_LoveBook_Diamond
    {
        get
        {
            return _informations.ContainsKey("buy_lovebook_diamond") ? int.Parse(_informations["buy_lovebook_diamond"].value) : 10;
        }
    }

    public int Lovebook_ItemCode
    {
        get
        {
            // Parsed as an int item code, with 400026 used only when the key is missing.
            return _informations.ContainsKey("lovebook_itemcode") ? int.Parse(_informations["lovebook_itemcode"].value) : 400026;
        }
    }

    public int Ladder_trans
    {
        get
        {
            return _informations.ContainsKey("Ladder_trans") ? int.Parse(_informations["Ladder_trans"].value) : 20;
        }
    }

    public int Marry_room_number
    {
        get
        {
            return _informations.ContainsKey("marry_room_number") ? int.Parse(_informations["marry_room_number"].value) : 10;
        }
    }

    public int Marry_limit_number
    {
        get
        {
            return _informations.ContainsKey("marry_limit_number") ? int.Parse(_informations["marry_limit_number"].value) : 50;
        }
    }

    public int Marry_buy_count
    {
        get
        {
            return _informations.ContainsKey("marry_buy_count") ? int.Parse(_informations["marry_buy_count"].value) : 10;
        }
    }

    public int Marry_buy_mcash
    {
        get
        {
            return _informations.ContainsKey("marry_buy_mcash") ? int.Parse(_informations["marry_buy_mcash"].value) : 25;
        }
    }

    public float CacheExpireTime
    {
        get
        {
            // Parsed as a float, so fractions are accepted; a missing key gives 0.
            return _informations.ContainsKey("CACHE_EXPIRE_TIME") ? float.Parse(_informations["CACHE_EXPIRE_TIME"].value) : 0;
        }
    }

    public int EffectMaxValue
    {
        get
        {
            return _informations.ContainsKey("EffectMaxValue") ? int.Parse(_informations["EffectMaxValue"].value) : 200;
        }
    }

    public int CommemorativeCoinItemCode
    {
        get
        {
            return _informations.ContainsKey("CommemorativeCoinItemCode") ? int.Parse(_informations["CommemorativeCoinItemCode"].value) : 901002;
        }
    }

    public int CommemorativeCoin
    {
        get
        {
            return _informations.ContainsKey("CommemorativeCoin") ? int.Parse(_informations["CommemorativeCoin"].value) : 20;
        }
    }

    /// <summary>
    /// 防外挂检测次数
    /// </summary>
    /// <value>The anti plugin check count.</value>
    public int AntiPluginCheckCount
    {
        get
        {
            // A missing key gives Int32.MaxValue, and a stored number above that range makes
            // int.Parse throw OverflowException.
            return _informations.ContainsKey("plug_in_check_times") ? int.Parse(_informations["plug_in_check_times"].value) : Int32.MaxValue;
        }
    }

    /// <summary>
    /// 防外挂检测因数
    /// </summary>
    /// <value>The anti plugin check factor.</value>
    public float AntiPluginCheckFactor
    {
        get
        {
            // Parsed as a float with the current culture, and a missing key gives 0.
            return _informations.ContainsKey("plug_in_check_radii") ? float.Parse(_informations["plug_in_check_radii"].value) : 0;
        }
    }

    public float CasinoPaddingTime
    {
        get
        {
            // Parsed as a float, and a missing key gives 1.
            return _informations.ContainsKey("CASINO_ZHUANPAN_PADDING_TIME") ? float.Parse(_informations["CASINO_ZHUANPAN_PADDING_TIME"].value) : 1;
        }
    }

    public bool Activity_Switch
    {
        get
        {
            // Only a stored 1 turns this on; a missing key reads as off.
            var Value = _informations.ContainsKey("Activity_Switch") ? int.Parse(_informations["Activity_Switch"].value) : 0;
            return Value == 1;
        }
    }
    public bool Activity_Init_Show
    {
        get
        {
            var Value = _informations.ContainsKey("Activity_Init_Show") ? int.Parse(_informations["Activity_Init_Show"].value) : 0;
            return Value == 1;
        }
    }

    public bool Live_Status
    {
        get
        {
            var Value = _informations.ContainsKey("LIVE_STATUS") ? int.Parse(_informations["LIVE_STATUS"].value) : 0;
            return Value == 1;
        }
    }
    public bool EnableLongClick
    {
        get
        {
            var Value = _informations.ContainsKey("EnableLongClick") ? int.Parse(_informations["EnableLongClick"].value) : 0;
            return Value == 1;
        }
    }

    public string FirstPayWingsItemCode
    {
        get
        {
            // The item code stays a string here even though the other item codes are parsed as
            // ints.
            var Value = _informations.ContainsKey("first_pay_wings_item_code") ? _informations["first_pay_wings_item_code"].value : string.Empty;
            return Value;
        }
    }

    public bool teamPKOpen
    {
        get 
        {
            int value = _informations.ContainsKey("team_pk_open") ? int.Parse(_informations["team_pk_open"].value) : 0;
            return value == 1;
        }
    }

    public int battleProvokeExpressLevel
    {
        get 
        {
            return _informations.ContainsKey("battle_provoke_express_level") ? int.Parse(_informations["battle_provoke_express_level"].value) : 1;
        }
    }

    public bool chatUserInfoUpdateImmediately
    {
        get
        {
            // The default is 1, so with no entry this reads as true.
            int value = _informations.ContainsKey("chat_user_info_update_immediately") ? int.Parse(_informations["chat_user_info_update_immediately"].value) : 1;
            return value == 1;
        }
    }

    public int dataViewUpdateTimePoint
    {
        get
        {
            return _informations.ContainsKey("data_view_update_time_point") ? int.Parse(_informations["data_view_update_time_point"].value) : 0;
        }
    }

    public bool maskClickClose
    {
        get
        {
            // Defaults to 1, so with no entry this reads as true.
            var Value = _informations.ContainsKey("mask_click_close") ? int.Parse(_informations["mask_click_close"].value) : 1;
            return Value == 1;
        }
    }


    public string Bride
    {
        get
        {
            // Raw string with an empty default, parsed nothing; the same pattern holds for
            // Bridegroom and BBSAddress below.
            var Value = _informations.ContainsKey("Bride") ? _informations["Bride"].value : string.Empty; ;
            return Value;
        }
    }

    public string Bridegroom
    {
        get
        {
            var Value = _informations.ContainsKey("Bridegroom") ? _informations["Bridegroom"].value : string.Empty; ;
            return Value;
        }
    }

    public string BBSAddress
    {
        get
        {
            var Value = _informations.ContainsKey("BBSADDRESS") ? _informations["BBSADDRESS"].value : string.Empty; ;
            return Value;
        }
    }

    public byte Family_Arpu_Type
    {
        get
        {
            // byte.Parse accepts only 0 to 255, so a stored "256" or "-1" throws
            // OverflowException; a missing key gives (byte)0.
            return _informations.ContainsKey("family_arpu_type") ? byte.Parse(_informations["family_arpu_type"].value) : (byte)0;
        }
    }

    public bool DisneyStatus
    {
        get
        {
            // Unlike the other flags, any nonzero value such as 2 or -1 reads as true and only 0
            // gives false; a missing key also gives true.
            var Value = _informations.ContainsKey("DISNEY_STATUS") ? (int.Parse(_informations["DISNEY_STATUS"].value) == 0 ? 0 : 1) : 1;
            return Value == 1;
        }
    }

    public float SpeakerLimitCD
    {
        get
        {
            // Parsed as a float, so fractional seconds are accepted; a missing key gives 5.
            return _informations.ContainsKey("SPEAKER_LIMIT_COOLDOWN") ? float.Parse(_informations["SPEAKER_LIMIT_COOLDOWN"].value) : 5;
        }
    }

    public int M_Version
    {
        get
        {
            // Defaults to 2, while S_Version below defaults to 0; each is read from its own key.
            return _informations.ContainsKey("M_VERSION") ? int.Parse(_informations["M_VERSION"].value) : 2;
        }
    }

    public int S_Version
    {
        get
        {
            return _informations.ContainsKey("S_VERSION") ? int.Parse(_informations["S_VERSION"].value) : 0;
        }
    }

    public int SpeakerLimitQueue
    {
        get
        {
            return _informations.ContainsKey("SPEAKER_LIMIT_QUEUE") ? int.Parse(_informations["SPEAKER_LIMIT_QUEUE"].value) : 0;
        }
    }

    public bool IsRiftStillEnable
    {
        get
        {
            // Only a stored 1 turns this on.
            var Value = _informations.ContainsKey("RIFT_STILL_ENABLE") ? int.Parse(_informations["RIFT_STILL_ENABLE"].value) : 0;
            return Value == 1;
        }
    }

    public string RechargeServicePlatform
    {
        get
        {
            // The platform text is returned as stored, and a missing key gives an empty string.
            return _informations.ContainsKey("service_platform") ? _informations["service_platform"].value : String.Empty;
        }
    }

    public int M_SuperGroupMemberMaxCount
    {
        get
        {
            // Defaults to 8 members when the key is missing.
            return _informations.ContainsKey("super_group_member_max_count") ? int.Parse(_informations["super_group_member_max_count"].value) : 8;
        }
    }

    public int M_SuperGroupCreateCost
    {
        get
        {
            // Defaults to 500 when the key is missing.
            return _informations.ContainsKey("super_group_create_cost") ? int.Parse(_informations["super_group_create_cost"].value) : 500;

        }
    }

    public int M_SuperGroupDayFreeCnt
    {
        get
        {
            return _informations.ContainsKey("super_group_dayfree_cnt") ? int.Parse(_informations["super_group_dayfree_cnt"].value) : 3;
        }
    }

    public int M_SuperGroupPraiseFreeMaxTimes
    {
        get
        {
            return _informations.ContainsKey("super_group_praise_free_max_times") ? int.Parse(_informations["super_group_praise_free_max_times"].value) : 1;
        }
    }

    public int M_SuperGroupPraiseSMaxTimes
    {
        get
        {
            return _informations.ContainsKey("super_group_praise_s_max_times") ? int.Parse(_informations["super_group_praise_s_max_times"].value) : 10;
        }
    }

    public int M_SuperGroupPraiseSDiamond
    {
        get
        {
            return _informations.ContainsKey("super_group_praise_s_diamond") ? int.Parse(_informations["super_group_praise_s_diamond"].value) : 10;
        }
    }

    public int M_SuperGroupPraiseBDiamond
    {
        get
        {
            return _informations.ContainsKey("super_group_praise_b_diamond") ? int.Parse(_informations["super_group_praise_b_diamond"].value) : 100;
        }
    }

    public int M_SuperGroupPraiseRankPerPageCount
    {
        get
        {
            // The key "rank_perpage_num" has no super_group prefix, so it is a different entry
            // from the other group settings.
            return _informations.ContainsKey("rank_perpage_num") ? int.Parse(_informations["rank_perpage_num"].value) : 50;
        }

    }

    public int M_SuperGroupLastWeekOutTime
    {
        get
        {
            // The key is looked up exactly as spelled here, so a stored entry must use the same
            // spelling to replace the default of 600.
            return _informations.ContainsKey("super_roup_last_week_out_time") ? int.Parse(_informations["super_roup_last_week_out_time"].value) : 600;
        }

    }

    public int M_RotateTime
    {
        get
        {
            // Rotate_time and Stay_time below are separate keys, each defaulting to 3.
            return _informations.ContainsKey("Rotate_time") ? int.Parse(_informations["Rotate_time"].value) : 3;
        }
    }

    public int M_StayTime
    {
        get
        {
            return _informations.ContainsKey("Stay_time") ? int.Parse(_informations["Stay_time"].value) : 3;
        }
    }

    public int M_SweepMax
    {
        get
        {
            // Defaults to 0 when the key is missing.
            return _informations.ContainsKey("sweep_max") ? int.Parse(_informations["sweep_max"].value) : 0;
        }
    }

    public bool ForceLoadChatAsset
    {
        get
        {
            // Only a stored 1 forces the load; a missing key reads as false.
            int value = _informations.ContainsKey("ForceLoadChatAsset") ? int.Parse(_informations["ForceLoadChatAsset"].value) : 0;
            return value == 1;
        }
    }

}
