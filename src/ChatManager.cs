/*
 * Central chat coordinator for the game client. Its constructor subscribes to unread-count events
 * from the private and flower lists, to wardrobe-item events and to room open and close events,
 * and it sets the HTML text engine defaults. Outgoing requests go through the SendMessage
 * overloads. Incoming acks are read with Message.Pop in a fixed field order and passed to the
 * Enqueue overloads, which store each ChatInfo in ChatInfoManager, update a list manager and
 * request profiles for unknown nicknames. InitializeUserChat has to run before chat is used,
 * because it sets the server and user and calls OnInitData to copy limits from GlobalManager.
 * Voice messages go through record start, record end, upload and then a server notice.
 */
using System;
using System.Collections.Generic;
using HTMLEngine;
using HTMLEngine.NGUI;
using HTMLEngine.Unity3D;
using UnityEngine;
using LitJson;

public class ChatManager : Singleton<ChatManager>
{
    /// <summary>
    /// Runs once, when the singleton instance is created. These subscriptions drive the unread
    /// counter, the speaker and flower mirrors, and room chat setup and teardown. HtEngine gets its
    /// logger and NGUI device before the default font face, font size and image width are set.
    /// </summary>
    public ChatManager()
    {
        // The private chat list and the flower list both report into the same unreadMessages
        // counter, so the total covers both kinds of conversation.
        Singleton<ChatUserListManager>.instance.UnreadMessageChanged += HandleUnreadMessagesChanged;
        Singleton<SendFlowerListManager>.instance.UnreadMessageChanged += HandleUnreadMessagesChanged;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.BACKPACK_MSG_HOWARDROBEITEM_ACK, OnHoWardrobeItemChange);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.ROOM_VIEW_OPEN, HandleRoomCreated);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.ROOM_VIEW_CLOSE, HandleRoomLeaved);

        HtEngine.RegisterLogger(new Unity3DLogger());
        HtEngine.RegisterDevice(new NGUIDevice());

        HtEngine.DefaultFontFace = HtmlFont;
        HtEngine.DefaultFontSize = HtmlFontSize;
        // Inline images in HTML chat text default to the same 64 size as HtmlVipImageSize.
        HtmlWord.DefaultImageWidth = HtmlVipImageSize;
    }

    #region Const
    public const string HtmlFont = "MyDynamicFont30";
    public const int HtmlFontSize = 50;
    public const int HtmlVipImageSize = 64;

    /// <summary>
    /// Flowers use FlowerLength consecutive item codes starting at FlowerItemCodeBegin, here 800001
    /// through 800008. Index i in flowersGroup holds the count for code 800001 + i, so code 800003
    /// lives at index 2.
    /// </summary>
    public const int SpeakerItemCode = 900001;
    public const int FlowerItemCodeBegin = 800001;

    public const int FlowerLength = 8;

    /// <summary>
    /// Maximum recording length in seconds, passed to ChatRecordManager.RecordStart.
    /// </summary>
    public const int chat_record_seconds = 10;

    /// <summary>
    /// Type byte sent with private voice messages in XG_PRIVATE_TALK_REQ. It is separate from the
    /// chat type bytes below, which are used for text messages.
    /// </summary>
    public const byte private_talk_id = 2;

    //系统通告
    public const byte chat_system_type = 3;
    //悄悄话
    public const byte chat_private_type = 5;
    //送花
    public const byte send_flower_type = 6;

    public const int chat_list_max_weight = 65535; // Math.Pow(2, 16) - 1;

    /// <summary>
    /// Prefixes used by FormatSVipString and FormatVipString. Membership 2 becomes "/vip2" and VIP
    /// level 5 becomes "/vipnew5"; the svip form uses the shorter prefix.
    /// </summary>
    public const string prefix_svip = "vip";
    public const string prefix_vip = "vipnew";

    public const string player_svip_color = "6e3c16";
    public const string player_normal_color = "4c1a88";

    /// <summary>
    /// Charm points per flower, looked up by an index computed in OnXGSendFlowerAck. Index 0 gives
    /// no charm, and so does any index past the nine entries.
    /// </summary>
    public static readonly int[] flower_charm_value = new int[] { 0, 10, 20, 60, 120, 300, 60, 120, 300 };
    #endregion

    /// <summary>
    /// Dialog used by the OpenChatDialog and OpenChatFlowerDialog overloads that take no Popup.
    /// While it is null, those overloads log an error and open nothing.
    /// </summary>
    public static Popup DefaultPopupChatDialog;

    /// <summary>
    /// Receives the new unread total after every change handled in HandleUnreadMessagesChanged.
    /// </summary>
    public Action<int> UnreadMessageChanged;
    public Action FriendListChanged;
    public Action<string> UserInfoChanged;
    /// <summary>
    /// SpeakersChanged receives the new speaker count. FlowersChanged receives a flower item code
    /// and the new count for that code.
    /// </summary>
    public Action<int> SpeakersChanged;
    public Action<int, int> FlowersChanged;
	
	//语音端
    public Action RecordStarting;
    /// <summary>
    /// OnRecordStart raises RecordStarting and then RecordStarted around the capture start.
    /// OnRecordEnd raises RecordEnding and then RecordEnded. RecordPlay is raised from OnRecordPlay
    /// with the clip to play.
    /// </summary>
    public Action RecordStarted;
    public Action RecordEnding;
    public Action RecordEnded;
    public Action<AudioClip> RecordPlay;

    /// <summary>
    /// The first InitializeUserChat call disposes nothing, because serverID starts at -1 and userID
    /// starts null.
    /// </summary>
    private string userID;
    private int serverID = -1;
    private int unreadMessages;

    /// <summary>
    /// Local mirror of the backpack counts, kept in step by the snapshot handlers and by the plus
    /// and minus helpers.
    /// </summary>
    private int speakers;
    private readonly int[] flowersGroup = new int[FlowerLength];

    public bool HasUnreadMessage
    { get { return unreadMessages > 0; } }

    /// <summary>
    /// These start at their type defaults and are filled by OnInitData. Until InitializeUserChat
    /// has run, send_chat_interval is 0 and the private chat level limit is 0.
    /// </summary>
    public static int chat_top_limit { get; private set; }
    public static int private_chat_limit_level { get; private set; }
    public static int send_chat_interval { get; private set; }
    public static string system_chat_title { get; private set; }
    public static string system_chat_color { get; private set; }
    public static string speaker_chat_board_color { get; private set; }
    public static string normal_chat_board_color { get; private set; }
    public static float speaker_limit_CD { get; private set; }
    public static int speaker_limit_queue { get; private set; }

    /// <summary>
    /// Seconds derived from UTC ticks, reduced modulo 100000 so the value stays small enough for a
    /// float to keep fractions of a second. It wraps about every 27.8 hours, and PreloadSend
    /// corrects for that.
    /// </summary>
    private float realTime
    { get { return (float)(System.DateTime.UtcNow.Ticks / 10000000.0d % 100000.0); } }

    /// <summary>
    /// itemInited turns true after the first wardrobe-item event; until then the plus and minus
    /// adjustments do nothing. itemGet forces the next snapshot to raise change events even when a
    /// count has not changed.
    /// </summary>
    private bool itemInited = false;
    private bool itemGet = false;
    /// <summary>
    /// Set by OnXGFriendListReq and cleared when the list finishes or fails. While it is false,
    /// OnXGFriendListAck discards any pages that arrive.
    /// </summary>
    private bool friendListRequest = false;

    /// <summary>
    /// Records which dispose handler is attached to Preload.IntoLoadingScene: 0 for none, 1 for
    /// DisposeUnused, 2 for DisposeAll.
    /// </summary>
    private int preloadListenerLevel = 0;
    private bool userInfoUpdateImmediately = false;

    /// <summary>
    /// realTime value at the last send allowed by PreloadSend, or at the last OnInitData call.
    /// </summary>
    private float sendTime = 0f;

    /// <summary>
    /// Blocks overlapping recordings. It is set at the end of OnRecordStart and cleared at the end
    /// of OnRecordEnd.
    /// </summary>
    private bool recording = false;

    /// <summary>
    /// Resets the item flags and reloads the configuration. InitializeUserChat calls it at the end
    /// of every call, including calls where the user and server did not change.
    /// </summary>
    private void OnInitData()
    {
        speakers = 0;
        itemInited = false;
        itemGet = false;
        friendListRequest = false;

        // system_chat_title also serves as the sender nickname of system messages. Enqueue
        // compares against it so that no profile request is sent for that name.
        system_chat_title = UserMgr.getInstance.languageReader[LanguageKey.STATE_ROOM_START_TIP1];
        chat_top_limit = Singleton<GlobalManager>.instance.chatTopLimit;
        private_chat_limit_level = Singleton<GlobalManager>.instance.privateChatLimitLevel;
        send_chat_interval = Singleton<GlobalManager>.instance.sendChatInterval;
        system_chat_color = Singleton<GlobalManager>.instance.systemChatTextColor;
        speaker_chat_board_color = Singleton<GlobalManager>.instance.speakerChatBoardTextColor;
        normal_chat_board_color = Singleton<GlobalManager>.instance.normalChatBoardTextColor;
        speaker_limit_CD = Singleton<GlobalManager>.instance.SpeakerLimitCD;
        speaker_limit_queue = Singleton<GlobalManager>.instance.SpeakerLimitQueue;

        // Points the record manager at the chat address of the current server. serverID must
        // already be set, which InitializeUserChat does before calling this method.
        Singleton<ChatRecordManager>.instance.Initialize(Singleton<ServerManager>.instance.ReadServerInfoByID(serverID).charaddress);

        // While the private upload path is empty, OnXGPrivateTalkAck ignores incoming private
        // voice notices.
        UserMgr.getInstance.strPrivateUploadPath = string.Empty;

        // Preload function.
        sendTime = realTime;

        // The old listener is removed before the new one is added, so only one dispose handler is
        // ever attached. Going from level 1 to 2 leaves only DisposeAll; calling again with the
        // same level changes nothing.
        var newLevel = Singleton<GlobalManager>.instance.chatClearCacheSwitchSceneLevel;
        if (preloadListenerLevel != newLevel)
        {
            switch (preloadListenerLevel)
            {
                case 0:
                    break;
                case 1:
                    Preload.IntoLoadingScene -= DisposeUnused;
                    break;
                case 2:
                    Preload.IntoLoadingScene -= DisposeAll;
                    break;
            }
            switch (newLevel)
            {
                case 0:
                    break;
                case 1:
                    Preload.IntoLoadingScene += DisposeUnused;
                    break;
                case 2:
                    Preload.IntoLoadingScene += DisposeAll;
                    break;
            }
            preloadListenerLevel = newLevel;
        }
        // When this is true, UpdateUserInfo writes the profile fields carried by chat acks
        // straight into ChatUserInfoManager.
        userInfoUpdateImmediately = Singleton<GlobalManager>.instance.chatUserInfoUpdateImmediately;
    }

    /// <summary>
    /// Starts loading seven UI atlases through AssetManager. Only runs when ForceLoadChatAsset is
    /// set; each finished load just logs its atlas name.
    /// </summary>
    private void InitAsset()
    {
        Singleton<AssetManager<UIAtlas>>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, "Picture/Chat/ChatBoard/ChatBoard", "ChatBoard", OnAtlasLoadFinish);
        Singleton<AssetManager<UIAtlas>>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, "Picture/VIP/VIPNum/VIPNumChat", "VIPNumChat", OnAtlasLoadFinish);
        Singleton<AssetManager<UIAtlas>>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, "Atlas/Voice Chat/Voice Chat", "Voice Chat", OnAtlasLoadFinish);
        Singleton<AssetManager<UIAtlas>>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, "atlases/Express", "Express", OnAtlasLoadFinish);
        Singleton<AssetManager<UIAtlas>>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, "atlases/images", "images", OnAtlasLoadFinish);
        Singleton<AssetManager<UIAtlas>>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, "atlases/VIPNumHtml", "VIPNumHtml", OnAtlasLoadFinish);
        Singleton<AssetManager<UIAtlas>>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, "Picture/Rank/Rank", "Rank", OnAtlasLoadFinish);
    }

    private void OnAtlasLoadFinish(UIAtlas atlas, object[] args)
    {
        Singleton<LogManager>.instance.DebugLog("chat atlas load finish: " + atlas.name);
    }

    /// <summary>
    /// A server change always forces a user reset, because isUpdateServer is part of isUpdateUser,
    /// and forceValue forces both. For example, the same user on a new server 3 clears the user
    /// info cache, clears the per-user data and reinitializes the list with the SPEAKER type.
    /// </summary>
    public void InitializeUserChat(string userID, int serverID)
    {
        var forceValue = Singleton<GlobalManager>.instance.chatClearCacheImmediately;
        var isUpdateServer = this.serverID != serverID || forceValue;
        var isUpdateUser = isUpdateServer || this.userID != userID || forceValue;

        if (isUpdateServer)
        {
            // -1 means no previous server, so there is nothing to dispose.
            if (this.serverID != -1)
            {
                DisposeServerChat();
            }
            this.serverID = serverID;
        }

        if (isUpdateUser)
        {
            if (this.userID != null)
            {
                DisposeUserChat();
            }
            this.userID = userID;

            // The counter starts again at zero alongside the freshly initialized user list.
            unreadMessages = 0;

            Singleton<ChatUserListManager>.instance.Initialize(ChatInfoType.SPEAKER);
        }

        OnInitData();

        if (Singleton<GlobalManager>.instance.ForceLoadChatAsset)
        {
            InitAsset();
        }
    }

    private void InitializeRoomChat()
    {
        Singleton<ChatUserListManager>.instance.Initialize(ChatInfoType.ROOM);
    }

    /// <summary>
    /// Rebuilds the FAMILY tab and the couple entry from the current player's data. Each call adds
    /// or removes the tab to match hasFamily.
    /// </summary>
    public void InitializeChatInfoList()
    {
        // 初始化Family列表
        if (Singleton<FamilyManager>.instance.hasFamily)
        {
            Singleton<ChatUserListManager>.instance.Initialize(ChatInfoType.FAMILY);
        }
        else // 当未初始化Family时，不显示<FAMILY>Tab
        {
            Singleton<ChatUserListManager>.instance.Remove(ChatInfoType.FAMILY);
        }

        // 初始化Couple列表
        var userDetail = DataShortcut.GetMyDatail();
        // Only couple state 2 sets a couple name; any other state clears the couple with an empty
        // string.
        if (userDetail.GetCoupleState() == 2)
        {
            // An unknown partner first gets an entry that holds only the nickname, so ContainsKey
            // finds it at once. The profile request then fills in the rest when OnXGUserInfoAck
            // arrives.
            if (!Singleton<ChatUserInfoManager>.instance.ContainsKey(userDetail.coupleName))
            {
                // 添加Couple角色信息
                var chatUserInfo = new ChatUserInfo();
                chatUserInfo.nickname = userDetail.coupleName;
                Singleton<ChatUserInfoManager>.instance.Update(chatUserInfo);

                // 添加Couple角色信息至list
                OnXGUserInfoReq(userDetail.coupleName);
            }
            Singleton<ChatUserListManager>.instance.SetCouple(userDetail.coupleName);
        }
        else
        {
            Singleton<ChatUserListManager>.instance.SetCouple(string.Empty);
        }
    }

    /// <summary>
    /// Data kept per server is only the user info cache, keyed by nickname.
    /// </summary>
    private void DisposeServerChat()
    {
        Singleton<ChatUserInfoManager>.instance.Clear();
    }

    /// <summary>
    /// Clears all per-user data: both conversation lists, every stored message, the friend,
    /// playmate and photo data, and recorded voice data.
    /// </summary>
    private void DisposeUserChat()
    {
        Singleton<ChatUserListManager>.instance.Clear();
        Singleton<SendFlowerListManager>.instance.Clear();

        Singleton<ChatInfoManager>.instance.Clear();

        Singleton<ChatFriendListManager>.instance.Clear();
        Singleton<ChatPlaymateListManager>.instance.Clear();
        Singleton<ChatPhotoManager>.instance.Clear();

        Singleton<ChatRecordManager>.instance.ClearData();
    }

    /// <summary>
    /// Called only from OnRMOutofAck after a zero error code. It removes the ROOM list entry and
    /// the ROOM messages, and clears record data; messages of other types stay.
    /// </summary>
    private void DisposeRoomChat()
    {
        Singleton<ChatUserListManager>.instance.Remove(ChatInfoType.ROOM);

        Singleton<ChatInfoManager>.instance.RemoveAll(ChatInfoType.ROOM);

        Singleton<ChatRecordManager>.instance.ClearData();
    }

    /// <summary>
    /// Resetting friendListRequest makes OnXGFriendListAck drop friend list pages that arrive late.
    /// </summary>
    public void DisposeChatInfoList()
    {
        Singleton<ChatFriendListManager>.instance.Clear();
        Singleton<ChatPhotoManager>.instance.Clear();
        Singleton<ChatRecordManager>.instance.ClearData();
        friendListRequest = false;
    }

    private void DisposeAll()
    {
        DisposeServerChat();
        DisposeUserChat();
    }

    /// <summary>
    /// Attached to loading-scene entry when the clear level is 1. Each CleanUp call returns the
    /// nicknames that list dropped, possibly null. The message ids returned by FillData are
    /// collected and removed together after all nicknames have been handled.
    /// </summary>
    private void DisposeUnused()
    {
        Singleton<ChatPlaymateListManager>.instance.CleanUp();

        var chatUserListNicknames = Singleton<ChatUserListManager>.instance.CleanUp();
        var flowerUserListNicknames = Singleton<SendFlowerListManager>.instance.CleanUp();

        var clearChatInfoNicknames = new List<string>();

        var removedInfoIDs = new List<int>();

        if (chatUserListNicknames != null)
        {
            foreach (var nickname in chatUserListNicknames)
            {
                // The nickname was dropped from both lists, so its user info and both its private
                // and flower messages go. It is also taken out of the flower set so the flower
                // pass below does not handle it again.
                if (flowerUserListNicknames != null && flowerUserListNicknames.Contains(nickname))
                {
                    flowerUserListNicknames.Remove(nickname);

                    Singleton<ChatUserInfoManager>.instance.Remove(nickname);
                    removedInfoIDs.AddRange(Singleton<ChatInfoManager>.instance.FillData(ChatInfoType.PRIVATE, nickname, true));
                    removedInfoIDs.AddRange(Singleton<ChatInfoManager>.instance.FillData(ChatInfoType.FLOWER, nickname, true));
                }
                else
                {
                    clearChatInfoNicknames.Add(nickname);
                }
            }
        }
        // The nickname was dropped only from the chat list. If the flower list still holds it, its
        // user info and flower messages stay and only its private messages are removed.
        foreach (var nickname in clearChatInfoNicknames)
        {
            if (!Singleton<SendFlowerListManager>.instance.ContainsNickname(nickname))
            {
                Singleton<ChatUserInfoManager>.instance.Remove(nickname);
                removedInfoIDs.AddRange(Singleton<ChatInfoManager>.instance.FillData(ChatInfoType.PRIVATE, nickname, true));
                removedInfoIDs.AddRange(Singleton<ChatInfoManager>.instance.FillData(ChatInfoType.FLOWER, nickname, true));
            }
            else
            {
                removedInfoIDs.AddRange(Singleton<ChatInfoManager>.instance.FillData(ChatInfoType.PRIVATE, nickname, true));
            }
        }

        // Flower-only drops are handled like the case above with the roles swapped: user info
        // stays while the chat list still has the nickname, and only flower messages go.
        if (flowerUserListNicknames != null)
        {
            foreach (var nickname in flowerUserListNicknames)
            {
                if (!Singleton<ChatUserListManager>.instance.ContainsNickname(nickname))
                {
                    Singleton<ChatUserInfoManager>.instance.Remove(nickname);
                    removedInfoIDs.AddRange(Singleton<ChatInfoManager>.instance.FillData(ChatInfoType.PRIVATE, nickname, true));
                    removedInfoIDs.AddRange(Singleton<ChatInfoManager>.instance.FillData(ChatInfoType.FLOWER, nickname, true));
                }
                else
                {
                    removedInfoIDs.AddRange(Singleton<ChatInfoManager>.instance.FillData(ChatInfoType.FLOWER, nickname, true));
                }
            }
        }

        // Ids are removed only after every nickname has been processed, and
        // ChatInfoManager.CleanUp runs last.
        foreach (var chatID in removedInfoIDs)
        {
            Singleton<ChatInfoManager>.instance.Remove(chatID);
        }

        Singleton<ChatInfoManager>.instance.CleanUp();
    }

    /// <summary>
    /// The counter never drops below zero: a read event at 0 leaves it at 0 but still notifies
    /// listeners.
    /// </summary>
    private void HandleUnreadMessagesChanged(bool unread)
    {
        if (unread)
        {
            ++unreadMessages;
        }
        else if (unreadMessages > 0)
        {
            --unreadMessages;
        }
        if (UnreadMessageChanged != null)
        {
            UnreadMessageChanged(unreadMessages);
        }
    }

    /// <summary>
    /// With refresh true, the snapshot that follows the backpack reset reports every count, even
    /// unchanged ones. OnHoWardrobeItemChange clears the flag afterwards.
    /// </summary>
    public void GetItem(bool refresh = true)
    {
        itemGet = refresh;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_RESET_PROP_DATA);
    }

    /// <summary>
    /// Ack layout is the return code, then on success the shop id and the new diamond total. The
    /// local speaker or flower mirror is increased before the backpack reset event is triggered.
    /// </summary>
    public void OnSHBuyItemAck(Message message)
    {
        message.Clear();
        int returnCode = 0;
        message.Pop(ref returnCode);
        var curState = Singleton<SwitchSceneManager>.instance.GetCurState();
        if (returnCode == 0)
        {
            int shopID = 0, diamondCash = 0;
            message.Pop(ref shopID).Pop(ref diamondCash);
            DataShortcut.GetMyDatail().SetDiamondCash(diamondCash);
            var shopInfo = Singleton<ShopInformationManager>.instance[shopID];
            var itemCode = shopInfo.itemCode;
            // A speaker purchase adds timesLimit speakers. Codes 800001 through 800008 add
            // timesLimit to the matching flower. Any other item leaves both mirrors unchanged.
            switch (itemCode)
            {
                case SpeakerItemCode: // 大喇叭
                    OnSpeakerPlus(shopInfo.timesLimit);
                    break;
                default: // 鲜花
                    if (itemCode >= FlowerItemCodeBegin && itemCode < FlowerItemCodeBegin + FlowerLength)
                    {
                        OnFlowersPlus(itemCode, shopInfo.timesLimit);
                    }
                    break;
            }
            // The purchase prompt is shown only in the garden and ladder game states. A day limit
            // is shown first, then a count, then a generic suffix; with dayLimit -1 and timesLimit
            // 5, the item name is followed by " x5".
            if (curState == State.StateGarden || curState == State.StateLadderGame)
            {
                var itemName = Singleton<ItemInformationManager>.instance[itemCode].itemName;
                if (shopInfo.dayLimit != -1)
                {
                    itemName += " " + shopInfo.dayLimit + UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUY_ITEM_ACK_TIP2];
                }
                else if (shopInfo.timesLimit != -1)
                {
                    itemName += " x" + shopInfo.timesLimit;
                }
                else
                {
                    itemName += UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUY_ITEM_ACK_TIP1];
                }
                PromptDlg.getInstance.initSimple(itemName, -250f);
            }
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_RESET_PROP_DATA);
        }
        else if (curState == State.StateGarden || curState == State.StateLadderGame)
        {
            // A failure code picks its prompt at returnCode - 1, so code 1 shows TIP4, and codes
            // beyond the 14 entries show nothing. TIP10 is listed twice, so codes 7 and 8 show the
            // same prompt.
            var infos = new[]
            {
                LanguageKey.STATE_SHOP_SH_BUY_ITEM_ACK_TIP4,
                LanguageKey.STATE_SHOP_SH_BUY_ITEM_ACK_TIP5,
                LanguageKey.STATE_SHOP_SH_BUY_ITEM_ACK_TIP6,
                LanguageKey.STATE_SHOP_SH_BUY_ITEM_ACK_TIP7,
                LanguageKey.STATE_SHOP_SH_BUY_ITEM_ACK_TIP8,
                LanguageKey.STATE_SHOP_SH_BUY_ITEM_ACK_TIP9,
                LanguageKey.STATE_SHOP_SH_BUY_ITEM_ACK_TIP10,
                LanguageKey.STATE_SHOP_SH_BUY_ITEM_ACK_TIP10,
                LanguageKey.STATE_SHOP_SH_BUY_ITEM_ACK_TIP11,
                LanguageKey.STATE_SHOP_SH_BUY_ITEM_ACK_TIP12,
                LanguageKey.STATE_SHOP_SH_BUY_ITEM_ACK_TIP13,
                LanguageKey.STATE_SHOP_SH_BUY_ITEM_ACK_TIP14,
                LanguageKey.STATE_SHOP_SH_BUY_ITEM_ACK_TIP15,
                LanguageKey.STATE_SHOP_SH_BUY_ITEM_ACK_TIP16,
            };
            var index = returnCode - 1;
            if (index < infos.Length)
            {
                PromptDlg.getInstance.initSimple(infos[index], -250f);
            }
        }
    }

    /// <summary>
    /// Handles a full backpack snapshot. It reads every count from the bag data and raises change
    /// events where needed. It then marks the mirror ready and clears the forced refresh.
    /// </summary>
    private void OnHoWardrobeItemChange(params object[] objs)
    {
        BackpackSpeakersHasChange();
        BackpackFlowersHasChange();
        itemInited = true;
        itemGet = false;
    }

    private void BackpackSpeakersHasChange()
    {
        int speakers = DataShortcut.M_BagData.GetItemTimes(SpeakerItemCode);
        OnSpeakersChange(speakers);
    }

    private void BackpackFlowersHasChange()
    {
        // Index i reads the flower with code 800001 + i, so i = 2 reads 800003.
        for (int i = 0; i != FlowerLength; i++)
        {
            int itemCode = FlowerItemCodeBegin + i;
            int flowers = DataShortcut.M_BagData.GetItemTimes(itemCode);
            OnFlowersChange(i, flowers);
        }
    }

    private void OnSpeakersChange(int speakers)
    {
        // Raises an event only when the count really changed, or when a forced refresh is pending.
        if (this.speakers != speakers || itemGet)
        {
            SpeakersHasChange(speakers);
            this.speakers = speakers;
        }
    }

    private void OnFlowersChange(int index, int flowers)
    {
        if (flowersGroup[index] != flowers || itemGet)
        {
            int itemCode = FlowerItemCodeBegin + index;
            FlowersHasChange(itemCode, flowers);
            flowersGroup[index] = flowers;
        }
    }

    /// <summary>
    /// Before the first snapshot, this adjustment is skipped, and the snapshot later sets the count
    /// directly.
    /// </summary>
    private void OnSpeakerPlus(int plus)
    {
        if (!itemInited)
        {
            return;
        }
        // Listeners receive the new value before the mirror field is updated.
        SpeakersHasChange(speakers + plus);
        speakers += plus;
    }

    private void OnSpeakerMinus(int minus)
    {
        if (!itemInited)
        {
            return;
        }
        SpeakersHasChange(speakers - minus);
        speakers -= minus;
    }

    private void OnFlowersPlus(int itemCode, int plus)
    {
        if (!itemInited)
        {
            return;
        }
        // The only caller, OnSHBuyItemAck, has already checked that itemCode lies in the flower
        // range.
        int index = itemCode - FlowerItemCodeBegin;
        var flower = flowersGroup[index] + plus;
        FlowersHasChange(itemCode, flower);
        flowersGroup[index] = flower;
    }

    private void OnFlowersMinus(int itemCode, int minus)
    {
        if (!itemInited)
        {
            return;
        }
        int index = itemCode - FlowerItemCodeBegin;
        // Codes outside the eight flower slots are ignored; 800009 gives index 8 and the method
        // returns.
        if (index < 0 || index >= FlowerLength)
        {
            return;
        }
        var flower = flowersGroup[index] - minus;
        FlowersHasChange(itemCode, flower);
        flowersGroup[index] = flower;
    }

    private void SpeakersHasChange(int speakers)
    {
        if (SpeakersChanged != null)
        {
            SpeakersChanged(speakers);
        }
    }

    private void FlowersHasChange(int itemCode, int flowers)
    {
        if (FlowersChanged != null)
        {
            FlowersChanged(itemCode, flowers);
        }
    }

    /// <summary>
    /// The handler is added for players created later. The local player is processed right away,
    /// with the same {slot, UserDetail} argument array that HandleRoomUserCreated expects.
    /// </summary>
    private void HandleRoomCreated(params object[] objs)
    {
        InitializeRoomChat();

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.ROOM_CREATE_ROLE, HandleRoomUserCreated);

        // 当前玩家
        var roomData = DataShortcut.M_RoomData;
        byte mySlot = (byte)roomData.GetMySlot();
        var userDetail = DataShortcut.M_RoomData.GetUserDetailBySlot(mySlot);
        HandleRoomUserCreated(new object[] { mySlot, userDetail });
    }

    private void HandleRoomUserCreated(params object[] objs)
    {
        byte slot = (byte)objs[0];
        var userDetail = objs[1] as UserDetail;

        // Every other player goes into the playmate list and the change is committed at once.
        if (userDetail.M_NickName != DataShortcut.GetMyDatail().M_NickName) // 除了自己
        {
            // 更新最近邻房间成员列表
            var chatPlayerNode = new ChatPlayerNode();
            chatPlayerNode.nickname = userDetail.M_NickName;
            chatPlayerNode.sex = (byte)userDetail.M_Gender;
            chatPlayerNode.level = userDetail.M_Level;
            chatPlayerNode.svip = (byte)userDetail.M_Membership;
            chatPlayerNode.vip = (byte)userDetail.M_VIPLevel;
            chatPlayerNode.photo = userDetail.strHeadTime;
            Singleton<ChatPlaymateListManager>.instance.Update(chatPlayerNode);
            Singleton<ChatPlaymateListManager>.instance.AcceptChanges();
        }
        // isChat is indexed by membership. When it is true, a system message announces the player,
        // with the svip and vip strings around the nickname. Membership 1 and VIP 3 give "/vip1" +
        // name + "/vipnew3" before HtmlWord.ProcessText runs.
        if (Singleton<VIPManager>.instance.isChat[userDetail.M_Membership])
        {
            var chatInfo = new ChatInfo();
            chatInfo.nickname = system_chat_title;
            string svipFormat = FormatSVipString(userDetail.M_Membership);
            string vipFormat = FormatVipString(userDetail.M_VIPLevel);
            string nameFormat = HtmlWord.ProcessText(svipFormat + userDetail.M_NickName + vipFormat, false);
            chatInfo.content = nameFormat + UserMgr.getInstance.languageReader[LanguageKey.STATE_ROOM_START_TIP2];
            Enqueue(chatInfo, ChatInfoType.SYSTEM);
        }
    }

    /// <summary>
    /// Clears the system messages and the room upload path; with the path empty, OnRMTalkUploadAck
    /// drops later room voice notices. It also removes the per-player handler added in
    /// HandleRoomCreated. ROOM messages are removed only in OnRMOutofAck.
    /// </summary>
    private void HandleRoomLeaved(params object[] objs)
    {
        Singleton<ChatInfoManager>.instance.RemoveAll(ChatInfoType.SYSTEM);

        // 清空ROOM录音文件.
        UserMgr.getInstance.strUploadPath = string.Empty;

        // 移除房间用户创建监听
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.ROOM_CREATE_ROLE, HandleRoomUserCreated);
    }

    /// <summary>
    /// Room chat data is disposed only when the error code is zero.
    /// </summary>
    public void OnRMOutofAck(Message message)
    {
        message.Clear();
        int errorCode = 0;
        message.Pop(ref errorCode);
        if (errorCode == 0)
        {
            Singleton<ChatManager>.instance.DisposeRoomChat();
        }
    }

    /// <summary>
    /// Music is muted only when a listener exists to play the clip. OnRecordStop unmutes it.
    /// </summary>
    public void OnRecordPlay(AudioClip audioClip)
    {
        if (RecordPlay != null)
        {
            RecordPlay(audioClip);
            OnBGMusicBackup();
        }
    }

    public void OnRecordStop()
    {
        OnBGMusicRestore();
    }

    /// <summary>
    /// Returns early while a recording is already running here or the default microphone (the null
    /// device) is busy. Music is muted before capture starts.
    /// </summary>
    public void OnRecordStart()
    {
        if (recording || Microphone.IsRecording(null))
        {
            return;
        }

        if (RecordStarting != null)
        {
            RecordStarting();
        }

        OnBGMusicBackup();

        Singleton<ChatRecordManager>.instance.RecordStart(chat_record_seconds);

        if (RecordStarted != null)
        {
            RecordStarted();
        }

        recording = true;
    }

    /// <summary>
    /// nickname is the private chat target and is not used for ROOM. When RecordEnd returns null,
    /// the upload is skipped, but music is still restored and RecordEnded still fires.
    /// </summary>
    public void OnRecordEnd(ChatInfoType chatInfoType, string nickname = null)
    {
        if (!recording)
        {
            return;
        }

        if (RecordEnding != null)
        {
            RecordEnding();
        }

        var recordBytes = Singleton<ChatRecordManager>.instance.RecordEnd();
        if (recordBytes != null)
        {
            var date = GetDateTime();
            // The file name is the device id followed by the local hour, minute and second, such
            // as id_14_5_9.txt.
            var filename = SystemInfo.deviceUniqueIdentifier + "_" + date.Hour + "_" + date.Minute + "_" + date.Second + ".txt";
            var uploadPath = chatInfoType == ChatInfoType.ROOM ? UserMgr.getInstance.strUploadPath : UserMgr.getInstance.strPrivateUploadPath;
            // The server notice is sent only from the callback passed to Upload. The local message
            // is enqueued straight away as SEND, with the same timestamp used in the file name.
            var chatRecord = Singleton<ChatRecordManager>.instance.Upload(SingletonBehaviour<ChatControl>.instance, recordBytes, uploadPath + "/" + filename, delegate()
            {
                switch (chatInfoType)
                {
                    case ChatInfoType.ROOM:
                        SendMessage(RM_BASE.RM_TALK_UPLOAD_REQ, filename);
                        break;
                    case ChatInfoType.PRIVATE:
                        SendMessage(XG_BASE.XG_PRIVATE_TALK_REQ, private_talk_id, nickname, filename);
                        break;
                    default:
                        break;
                }
            });
            // A ROOM record is attributed to the local player, and a private record to the target
            // nickname.
            OnChatRecordEnqueue(chatRecord, chatInfoType == ChatInfoType.ROOM
                                ? DataShortcut.GetMyDatail().M_NickName : nickname, chatInfoType, ChatDirection.SEND, date);
        }

        OnBGMusicRestore();

        if (RecordEnded != null)
        {
            RecordEnded();
        }

        recording = false;
    }

    public void OnRecordDownload(int id)
    {
        Singleton<ChatRecordManager>.instance.Download(SingletonBehaviour<ChatControl>.instance, id);
    }

    /// <summary>
    /// bgMusicCache records that a mute took place, so that OnBGMusicRestore will unmute.
    /// </summary>
    private void OnBGMusicBackup()
    {
        SingletonBehaviour<GameMainControl>.instance.GetBGMusicSystem().Mute(true);
        bgMusicCache = true;
    }

    private float bgMusicVolume = 0f;
    private bool bgMusicCache = false;

    private void OnBGMusicRestore()
    {
        if (bgMusicCache)
        {
            SingletonBehaviour<GameMainControl>.instance.GetBGMusicSystem().Mute(false);
        }
    }

    private void OnChatRecordEnqueue(ChatRecord chatRecord, string nickname, ChatInfoType chatInfoType, ChatDirection chatDirection)
    {
        OnChatRecordEnqueue(chatRecord, nickname, chatInfoType, chatDirection, GetDateTime());
    }

    /// <summary>
    /// A private record goes through the user-list Enqueue. Every other type goes through the
    /// type-based Enqueue with the given datetime.
    /// </summary>
    private void OnChatRecordEnqueue(ChatRecord chatRecord, string nickname, ChatInfoType chatInfoType, ChatDirection chatDirection, DateTime datetime)
    {
        var chatInfo = new ChatInfo();
        chatInfo.chatRecord = chatRecord;
        chatInfo.recordID = chatRecord.id;
        chatInfo.nickname = nickname;
        chatInfo.chatInfoType = chatInfoType;
        chatInfo.chatDirection = chatDirection;

        if (chatInfoType == ChatInfoType.PRIVATE)
        {
            Enqueue(chatInfo, Singleton<ChatUserListManager>.instance, datetime);
        }
        else
        {
            Enqueue(chatInfo, chatInfoType, datetime);
        }
    }

    /// <summary>
    /// An empty room upload path, as left by HandleRoomLeaved, drops the notice. On success the ack
    /// carries the sender nickname and file name; the record is queued as received and its download
    /// starts at once.
    /// </summary>
    public void OnRMTalkUploadAck(Message message)
    {
        if (string.IsNullOrEmpty(UserMgr.getInstance.strUploadPath)) return;

        message.Clear();
        int returnCode = 0;
        message.Pop(ref returnCode);
        if (returnCode == 0)
        {
            var nickname = String.Empty;
            var filename = String.Empty;
            message.Pop(ref nickname).Pop(ref filename);

            var chatRecord = Singleton<ChatRecordManager>.instance.Enqueue(UserMgr.getInstance.strUploadPath + "/" + filename);
            OnChatRecordEnqueue(chatRecord, nickname, ChatInfoType.ROOM, ChatDirection.Receive);

            Singleton<ChatRecordManager>.instance.Download(SingletonBehaviour<ChatControl>.instance, chatRecord.id);
        }
    }

    /// <summary>
    /// An empty private upload path, as set in OnInitData, drops the notice. The ack carries a type
    /// byte, the nickname and the file name.
    /// </summary>
    public void OnXGPrivateTalkAck(Message message)
    {
        if (string.IsNullOrEmpty(UserMgr.getInstance.strPrivateUploadPath)) return;

        message.Clear();
        int returnCode = 0;
        message.Pop(ref returnCode);
        if (returnCode == 0)
        {
            var type = (byte)0;
            var nickname = String.Empty;
            var filename = String.Empty;
            message.Pop(ref type).Pop(ref nickname).Pop(ref filename);

            // The file is resolved against the first segment of the private upload path, with
            // backslashes turned into slashes: path "srv/a" and file "x\y.txt" give "srv/x/y.txt".
            // No download starts here, unlike the room case.
            var serverName = UserMgr.getInstance.strPrivateUploadPath.Split('/')[0];
            filename = serverName + "/" + filename.Replace("\\", "/");
            var chatRecord = Singleton<ChatRecordManager>.instance.Enqueue(filename);
            OnChatRecordEnqueue(chatRecord, nickname, ChatInfoType.PRIVATE, ChatDirection.Receive);
        }
    }

    /// <summary>
    /// The enum type of minor picks the main type: XG_BASE goes to XIAOGUAN, RM_BASE to ROOM,
    /// FAMILY_BASE to FAMILY.
    /// </summary>
    private void SendMessage(XG_BASE minor, params object[] objects)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)MAIN_TYPE.XIAOGUAN, (int)minor, objects);
    }

    private void SendMessage(RM_BASE minor, params object[] objects)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)MAIN_TYPE.ROOM, (int)minor, objects);
    }

    private void SendMessage(FAMILY_BASE minor, params object[] objects)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)MAIN_TYPE.FAMILY, (int)minor, objects);
    }

    /// <summary>
    /// Adds the nickname to the chat user list and requests its profile. OnXGUserInfoAck stores the
    /// reply.
    /// </summary>
    public void OnChatUserInfoReq(string nickname)
    {
        Singleton<ChatUserListManager>.instance.Update(nickname);
        OnXGUserInfoReq(nickname);
    }

    public void OnFlowerUserInfoReq(string nickname)
    {
        Singleton<SendFlowerListManager>.instance.Update(nickname);
        OnXGUserInfoReq(nickname);
    }

    private void OnXGUserInfoReq(string nickname)
    {
        SendMessage(XG_BASE.XG_USER_INFO_REQ, nickname);
    }

    /// <summary>
    /// Returns false without sending when no speakers are left. The count is lowered only in
    /// OnXGDalabaAck, when the echoed sender is the local player.
    /// </summary>
    public bool OnXGDalabaReq(string content)
    {
        if (speakers < 1)
        {
            return false;
        }
        content = ProcessText(content);
        SendMessage(XG_BASE.XG_DALABA_REQ, content);
        return true;
    }

    /// <summary>
    /// The message is enqueued locally as an own message right after it is sent.
    /// </summary>
    public void OnRMChatTReq(string content)
    {
        content = ProcessText(content);
        SendMessage(RM_BASE.RM_CHATT_REQ, content);
        Enqueue(content, ChatInfoType.ROOM);
    }

    public void OnFamilyChatReq(string content)
    {
        content = ProcessText(content);
        SendMessage(FAMILY_BASE.FAMILY_CHAT_REQ, content);
        Enqueue(content, ChatInfoType.FAMILY);
    }

    /// <summary>
    /// 发送悄悄话
    /// </summary>
    /// <param name="nickname"></param>
    /// <param name="content"></param>
    /// <returns></returns>
    public bool OnXGPrivateChatReq(string nickname, string content)
    {
        // The level must be strictly above the limit, so a limit of 10 requires level 11.
        var curLevel = DataShortcut.GetMyDatail().M_Level;
        if (curLevel > private_chat_limit_level)
        {
            OnXGChatTReq(nickname, content, chat_private_type);
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Refuses when the local mirror holds fewer flowers than requested. Nothing is subtracted
    /// here; OnFlowersMinus is called from OnXGSendFlowerAck.
    /// </summary>
    public bool OnXGSendFlowerReq(string nickname, int itemCode, int count)
    {
        int index = itemCode - FlowerItemCodeBegin;
        if (flowersGroup[index] < count)
        {
            return false;
        }
        SendMessage(XG_BASE.XG_SEND_FLOWER_REQ, nickname, itemCode, count);
        return true;
    }

    /// <summary>
    /// Flower messages are sent with a prefix built from CHAT_FLOWER_3 and the local nickname,
    /// while the local copy uses CHAT_FLOWER_2 with the target nickname instead. Only the private
    /// and flower types are stored locally; other types are sent but not enqueued.
    /// </summary>
    public void OnXGChatTReq(string nickname, string content, byte chatType)
    {
        content = ProcessText(content);
        string flowerPrefix = string.Empty;
        if (chatType == send_flower_type)
        {
            string flower = UserMgr.getInstance.languageReader[LanguageKey.CHAT_FLOWER_3];
            flowerPrefix = string.Format(flower, DataShortcut.GetMyDatail().M_NickName);
        }

        SendMessage(XG_BASE.XG_CHATT_REQ, chatType, nickname, flowerPrefix + content);

        var chatInfo = new ChatInfo();
        chatInfo.nickname = nickname;
        chatInfo.chatDirection = ChatDirection.SEND;
        chatInfo.colorID = UserMgr.getInstance.bySendColor;
        switch (chatType)
        {
            case chat_private_type:
                chatInfo.content = content;
                chatInfo.chatInfoType = ChatInfoType.PRIVATE;
                Enqueue(chatInfo, Singleton<ChatUserListManager>.instance);
                break;
            case send_flower_type:
                string msg = UserMgr.getInstance.languageReader[LanguageKey.CHAT_FLOWER_2];
                chatInfo.content = string.Format(msg, nickname) + content;
                chatInfo.chatInfoType = ChatInfoType.FLOWER;
                Enqueue(chatInfo, Singleton<SendFlowerListManager>.instance);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 显示平民信息
    /// </summary>
    /// <param name="message"></param>
    public void OnXGUserInfoAck(Message message)
    {
        // Ack layout is the nickname and return code, then on success svip, vip, photo and family.
        // UserInfoChanged fires whether or not the request succeeded.
        message.Clear();
        var nickname = string.Empty;
        var returnCode = 0;
        message.Pop(ref nickname).Pop(ref returnCode);
        if (returnCode == 0)
        {
            var chatUserInfo = new ChatUserInfo();
            chatUserInfo.nickname = nickname;
            message.Pop(ref chatUserInfo.svip).Pop(ref chatUserInfo.vip).Pop(ref chatUserInfo.photo).Pop(ref chatUserInfo.family);
            Singleton<ChatUserInfoManager>.instance.Update(chatUserInfo);
            Singleton<ChatUserInfoManager>.instance.AcceptChanges();
        }
        if (UserInfoChanged != null)
        {
            UserInfoChanged(nickname);
        }
    }

    /// <summary>
    /// The sender's profile is refreshed and the message shown in the speaker channel.
    /// </summary>
    public void OnXGDalabaAck(Message message)
    {
        message.Clear();
        var returnCode = 0;
        message.Pop(ref returnCode);
        if (returnCode == 0)
        {
            var chatInfo = new ChatInfo();
            var svip = (byte)0;
            var vip = (byte)0;
            var photo = String.Empty;
            message.Pop(ref chatInfo.nickname).Pop(ref svip).Pop(ref vip).Pop(ref chatInfo.colorID).Pop(ref chatInfo.content).Pop(ref photo);
            // Update user's info.
            UpdateUserInfo(chatInfo.nickname, svip, vip, photo, string.Empty);
            Enqueue(chatInfo, ChatInfoType.SPEAKER);

            // When the sender is the local player, both the bag entry and the local mirror lose
            // one speaker.
            if (chatInfo.nickname == DataShortcut.GetMyDatail().M_NickName)
            {
                // Update speaker.
                BagInformation info = DataShortcut.M_BagData.GetBagInfoByItemcode(SpeakerItemCode);
                info.SetTimes(info.GetTimes() - 1);
                OnSpeakerMinus(1);
            }
        }
    }

    /// <summary>
    /// Uses the same field order as the speaker and family acks: nickname, svip, vip, color,
    /// content, photo. Family is passed as empty.
    /// </summary>
    public void OnRMChatTAck(Message message)
    {
        message.Clear();
        var chatInfo = new ChatInfo();
        var svip = (byte)0;
        var vip = (byte)0;
        var photo = String.Empty;
        message.Pop(ref chatInfo.nickname).Pop(ref svip).Pop(ref vip).Pop(ref chatInfo.colorID).Pop(ref chatInfo.content).Pop(ref photo);
        UpdateUserInfo(chatInfo.nickname, svip, vip, photo, string.Empty);
        Enqueue(chatInfo, ChatInfoType.ROOM);
    }

    public void OnFamilyChatAck(Message message)
    {
        message.Clear();
        var chatInfo = new ChatInfo();
        byte svip = 0, vip = 0;
        var photo = String.Empty;
        message.Pop(ref chatInfo.nickname)
            .Pop(ref svip)
            .Pop(ref vip)
            .Pop(ref chatInfo.colorID)
            .Pop(ref chatInfo.content)
            .Pop(ref photo);
        UpdateUserInfo(chatInfo.nickname, svip, vip, photo, string.Empty);
        Enqueue(chatInfo, ChatInfoType.FAMILY);
    }

    /// <summary>
    /// Puts a message into the speaker channel without any network round trip.
    /// </summary>
    public void AddChatByManual(string strNickname, string strText, byte color)
    {
        var chatInfo = new ChatInfo();
        chatInfo.nickname = strNickname;
        chatInfo.content = strText;
        chatInfo.colorID = color;

        Enqueue(chatInfo, ChatInfoType.SPEAKER);
    }

    public void MinusSpeakers(int minus)
    {
        OnSpeakerMinus(minus);
    }

    /// <summary>
    /// User info is updated before routing, so an unknown type still refreshes the profile but
    /// stores no message. The system type uses the type-based Enqueue; private and flower go
    /// through their list managers.
    /// </summary>
    public void OnXGChatTAck(Message message)
    {
        message.Clear();
        var chatInfo = new ChatInfo();
        byte type = 0, svip = 0, vip = 0;
        var photo = String.Empty;
        message.Pop(ref type)
            .Pop(ref chatInfo.nickname)
            .Pop(ref svip)
            .Pop(ref vip)
            .Pop(ref chatInfo.colorID)
            .Pop(ref chatInfo.content)
            .Pop(ref photo);
        UpdateUserInfo(chatInfo.nickname, svip, vip, photo, string.Empty);
        switch (type)
        {
            case chat_system_type:
                Enqueue(chatInfo, ChatInfoType.SYSTEM);
                break;
            case chat_private_type:
                chatInfo.chatInfoType = ChatInfoType.PRIVATE;
                Enqueue(chatInfo, Singleton<ChatUserListManager>.instance);
                break;
            case send_flower_type:
                chatInfo.chatInfoType = ChatInfoType.FLOWER;
                Enqueue(chatInfo, Singleton<SendFlowerListManager>.instance);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Field order is sender, item code, count, return code. For a successful send whose sender is
    /// not the local player, the flower mirror is lowered and a flower chat goes to that sender
    /// through OnXGChatTReq.
    /// </summary>
    public void OnXGSendFlowerAck(Message message)
    {
        message.Clear();
        var sendUser = string.Empty;
        var itemCode = 0;
        var count = 0;
        var returnCode = 0;
        message.Pop(ref sendUser).Pop(ref itemCode).Pop(ref count).Pop(ref returnCode);
        if (returnCode == 0 && sendUser != DataShortcut.GetMyDatail().M_NickName)
        {
            int index = itemCode % chat_record_seconds;
            // An index past the charm table gives zero charm. The content shows count, item name
            // and charm total, so 3 flowers worth 20 each show 60.
            int flower_charm_value = index < ChatManager.flower_charm_value.Length ? ChatManager.flower_charm_value[index] : 0;
            var flower = UserMgr.getInstance.languageReader[LanguageKey.CHAT_FLOWER_1];
            var itemName = Singleton<ItemInformationManager>.instance[itemCode].itemName;
            var content = string.Format(flower, count, itemName, flower_charm_value * count);
            OnFlowersMinus(itemCode, count);
            OnXGChatTReq(sendUser, content, send_flower_type);
        }
    }

    /// <summary>
    /// Code 1 maps to the single preset CHAT_PRIVATE_LIMIT; codes above 1 show nothing.
    /// </summary>
    public void OnPrivateERRAck(Message message)
    {
        message.Clear();
        var returnCode = 0;
        message.Pop(ref returnCode);
        var index = returnCode - 1;
        var presets = new[] { LanguageKey.CHAT_PRIVATE_LIMIT };
        if (index < presets.Length)
        {
            PromptDlg.getInstance.initSimple(presets[index], -250f);
        }
    }

    /// <summary>
    /// With chatIngoreNewline set, both the two-character sequence backslash-n and real newline
    /// characters are removed.
    /// </summary>
    private string ProcessText(string content)
    {
        if (Singleton<GlobalManager>.instance.chatIngoreNewline)
        {
            return content.Replace("\\n", string.Empty).Replace("\n", string.Empty);
        }
        return content;
    }

    /// <summary>
    /// 可能是由户口/大喇叭/聊天室三个地方触发
    /// </summary>
    /// <param name="nickname"></param>
    /// <param name="svip"></param>
    /// <param name="vip"></param>
    /// <param name="photo"></param>
    /// <param name="family"></param>
    private void UpdateUserInfo(string nickname, byte svip, byte vip, string photo, string family)
    {
        // When the switch is off, profile fields carried by chat acks are dropped, and only
        // OnXGUserInfoAck and the offline path update the cache.
        if (userInfoUpdateImmediately)
        {
            var chatUserInfo = new ChatUserInfo();
            chatUserInfo.nickname = nickname;
            chatUserInfo.svip = svip;
            chatUserInfo.vip = vip;
            chatUserInfo.photo = photo;
            chatUserInfo.family = family;
            UpdateUserInfo(chatUserInfo);
        }
    }

    private void UpdateUserInfo(ChatUserInfo chatUserInfo)
    {
        Singleton<ChatUserInfoManager>.instance.Update(chatUserInfo);
        Singleton<ChatUserInfoManager>.instance.AcceptChanges();
    }

    /// <summary>
    /// Builds an own message carrying the local nickname and the send color.
    /// </summary>
    private void Enqueue(string content, ChatInfoType chatInfoType)
    {
        var chatInfo = new ChatInfo();
        chatInfo.nickname = DataShortcut.GetMyDatail().M_NickName;
        chatInfo.content = content;
        chatInfo.colorID = UserMgr.getInstance.bySendColor;
        Enqueue(chatInfo, chatInfoType);
    }

    private void Enqueue(ChatInfo chatInfo, ChatInfoType chatInfoType)
    {
        var date = GetDateTime();
        Enqueue(chatInfo, chatInfoType, date);
    }

    /// <summary>
    /// Direction is worked out from the nickname, not from the caller. userFriend is true for
    /// another player missing from the info cache, except a SYSTEM message sent under
    /// system_chat_title. In that case the profile is requested and AcceptChanges is skipped, so a
    /// ROOM message from an unknown sender updates the list without committing it.
    /// </summary>
    private void Enqueue(ChatInfo chatInfo, ChatInfoType chatInfoType, DateTime datetime)
    {
        bool isOwn = chatInfo.nickname == DataShortcut.GetMyDatail().M_NickName;

        chatInfo.chatInfoType = chatInfoType;
        chatInfo.datetime = datetime;
        chatInfo.chatDirection =
            !isOwn ? ChatDirection.Receive : ChatDirection.SEND;

        Singleton<ChatInfoManager>.instance.Enqueue(chatInfo);

        // 目前，查找时间还是有点慢.
        bool userFriend = (chatInfoType != ChatInfoType.SYSTEM || chatInfo.nickname != system_chat_title)
            && !isOwn && !Singleton<ChatUserInfoManager>.instance.ContainsKey(chatInfo.nickname);

        // System messages never touch the user list.
        if (chatInfoType != ChatInfoType.SYSTEM)
        {
            Singleton<ChatUserListManager>.instance.Update(chatInfoType, chatInfo.id);
            if (!userFriend)
            {
                Singleton<ChatUserListManager>.instance.AcceptChanges();
            }
        }
        if (userFriend)
        {
            OnXGUserInfoReq(chatInfo.nickname);
        }
    }

    /// <summary>
    /// Used for the private and flower chats. AcceptChanges runs only when the nickname is already
    /// cached; otherwise a profile request is sent instead.
    /// </summary>
    private void Enqueue<T>(ChatInfo chatInfo, T chatListManager)
        where T : ChatListManager<T>, new()
    {
        var date = GetDateTime();
        Enqueue(chatInfo, chatListManager, date);
    }

    private void Enqueue<T>(ChatInfo chatInfo, T chatListManager, DateTime datetime)
        where T : ChatListManager<T>, new()
    {
        chatInfo.datetime = GetDateTime();

        Singleton<ChatInfoManager>.instance.Enqueue(chatInfo);
        chatListManager.Update(new ChatListNode() { nickname = chatInfo.nickname, lateChatID = chatInfo.id });

        if (Singleton<ChatUserInfoManager>.instance.ContainsKey(chatInfo.nickname))
        {
            chatListManager.AcceptChanges();
        }
        else
        {
            OnXGUserInfoReq(chatInfo.nickname);
        }
    }

    /// <summary>
    /// Local time, used as the message timestamp and in record file names.
    /// </summary>
    private DateTime GetDateTime()
    {
        return DateTime.Now;
    }

    /// <summary>
    /// Clears the old list and asks for page 1. OnXGFriendListAck keeps requesting pages while the
    /// server marks more.
    /// </summary>
    public void OnXGFriendListReq()
    {
        friendListRequest = true;
        Singleton<ChatFriendListManager>.instance.Clear();
        SendMessage(XG_BASE.XG_FRIENDLIST_REQ, 1);
    }

    public void OnXGFriendListAck(Message message)
    {
        if (!friendListRequest)
        {
            return;
        }

        message.Clear();
        var returnCode = (byte)0;
        message.Pop(ref returnCode);
        if (returnCode == 0)
        {
            var markFlag = (byte)0;
            var beginPage = 0;
            var returnCount = 0;
            // Every entry has twelve fields, and all of them are popped, including the wedding
            // fields that are not kept, so the read position stays aligned for the next entry.
            message.Pop(ref markFlag).Pop(ref beginPage).Pop(ref returnCount);
            for (int i = 0; i != returnCount; i++)
            {
                var chatPlayerNode = new ChatPlayerNode();
                var roleID = 0;
                var svip = (byte)0;
                var vip = (byte)0;
                var family = String.Empty;
                var photo = String.Empty;
                var weddingRoleName = string.Empty;
                var weddingDate = string.Empty;
                var weddingStatus = (byte)0;
                message.Pop(ref roleID)
                    .Pop(ref chatPlayerNode.nickname)
                    .Pop(ref chatPlayerNode.sex)
                    .Pop(ref chatPlayerNode.level)
                    .Pop(ref chatPlayerNode.state)
                    .Pop(ref svip)
                    .Pop(ref vip)
                    .Pop(ref family)
                    .Pop(ref photo)
                    .Pop(ref weddingRoleName)
                    .Pop(ref weddingDate)
                    .Pop(ref weddingStatus);
                chatPlayerNode.svip = svip;
                chatPlayerNode.vip = vip;
                chatPlayerNode.family = family;
                chatPlayerNode.photo = photo;

                Singleton<ChatFriendListManager>.instance.Update(chatPlayerNode);
            }
            // A markFlag of 1 means another page follows, and the request asks for beginPage + 1;
            // any other value completes the list.
            if (markFlag == 1) // more data.
            {
                SendMessage(XG_BASE.XG_FRIENDLIST_REQ, beginPage + 1);
            }
            else
            {
                OnFriendListChange();
            }
        }
        else
        {
            // A failure still fires FriendListChanged and clears the request flag.
            OnFriendListChange();
        }
    }

    private void OnFriendListChange()
    {
        if (FriendListChanged != null)
        {
            FriendListChanged();
        }
        friendListRequest = false;
    }

    public void OnXGOfflineMessageReq()
    {
        SendMessage(XG_BASE.XG_OFFLINE_MESSAGE_REQ);
    }

    /// <summary>
    /// Each entry holds nickname, svip, vip, color, content, role id, date string and photo.
    /// Messages keep the server date instead of local time, and the user list is committed once
    /// after the loop. DateTime.Parse throws on a date string it cannot parse.
    /// </summary>
    public void OnXGOfflineMessageAck(Message message)
    {
        message.Clear();
        var messageCount = 0;
        message.Pop(ref messageCount);
        if (messageCount > 0)
        {
            for (int i = 0; i != messageCount; i++)
            {
                var chatInfo = new ChatInfo();
                var chatUserInfo = new ChatUserInfo();
                var roleID = 0;
                var datetime = String.Empty;
                var photo = String.Empty;
                message.Pop(ref chatInfo.nickname)
                    .Pop(ref chatUserInfo.svip)
                    .Pop(ref chatUserInfo.vip)
                    .Pop(ref chatInfo.colorID)
                    .Pop(ref chatInfo.content)
                    .Pop(ref roleID)
                    .Pop(ref datetime)
                    .Pop(ref photo);
                chatInfo.datetime = DateTime.Parse(datetime);
                chatInfo.chatInfoType = ChatInfoType.PRIVATE;

                chatUserInfo.nickname = chatInfo.nickname;
                chatUserInfo.photo = photo;
                Singleton<ChatUserInfoManager>.instance.Update(chatUserInfo);
                Singleton<ChatInfoManager>.instance.Enqueue(chatInfo);

                var chatListNode = new ChatListNode();
                chatListNode.nickname = chatInfo.nickname;
                chatListNode.lateChatID = chatInfo.id;
                Singleton<ChatUserListManager>.instance.Update(chatListNode);
            }
            Singleton<ChatUserListManager>.instance.AcceptChanges();
        }
    }

    /// <summary>
    /// Unlike the other error prompts, this one indexes directly by return code, so code 0 shows
    /// TIP1 and code 1 shows TIP2.
    /// </summary>
    public void OnXGChatTOfflineResAck(Message message)
    {
        message.Clear();
        var returnCode = 0;
        message.Pop(ref returnCode);
        var index = returnCode;
        LanguageKey[] presets = new[] { 
            LanguageKey.ROOM_CHAT_DLG_XG_CHATT_OFFLINE_RES_ACK_TIP1, 
            LanguageKey.ROOM_CHAT_DLG_XG_CHATT_OFFLINE_RES_ACK_TIP2 };
        if (index < presets.Length)
        {
            PromptDlg.getInstance.initSimple(presets[index], -250f);
        }
    }

    /// <summary>
    /// Returns true and restarts the clock once more than send_chat_interval seconds have passed;
    /// an interval of zero or less disables throttling. Because OnInitData sets sendTime, the first
    /// send after init is throttled too. With interval 3, sendTime 99999 and realTime 1, elapsed is
    /// 2 after the wrap, so the result is false.
    /// </summary>
    public bool PreloadSend()
    {
        if (send_chat_interval > 0)
        {
            // When realTime wraps past 100000 the difference is negative, so one full cycle is
            // added back to get the elapsed seconds.
            var elapsed = realTime - sendTime;
            if (elapsed < 0f)
            {
                elapsed += 100000f;
            }
            if (elapsed > send_chat_interval)
            {
                sendTime = realTime;
                return true;
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Each overload that takes no Popup logs an error instead of opening when
    /// DefaultPopupChatDialog is null.
    /// </summary>
    public void OpenChatDialog()
    {
        if (DefaultPopupChatDialog != null)
            OpenChatDialog(DefaultPopupChatDialog);
        else
            Singleton<LogManager>.instance.DebugLogError("PopupChatDialog NOT EXIST.");
    }

    public void OpenChatFlowerDialog()
    {
        if (DefaultPopupChatDialog != null)
            OpenChatFlowerDialog(DefaultPopupChatDialog);
        else
            Singleton<LogManager>.instance.DebugLogError("PopupChatDialog NOT EXIST.");
    }

    public void OpenChatDialog(string nickname)
    {
        if (DefaultPopupChatDialog != null)
            OpenChatDialog(DefaultPopupChatDialog, nickname);
        else
            Singleton<LogManager>.instance.DebugLogError("PopupChatDialog NOT EXIST.");
    }

    public void OpenChatFlowerDialog(string nickname)
    {
        if (DefaultPopupChatDialog != null)
            OpenChatFlowerDialog(DefaultPopupChatDialog, nickname);
        else
            Singleton<LogManager>.instance.DebugLogError("PopupChatDialog NOT EXIST.");
    }

    public void OpenChatDialog(Popup popupChatDialog)
    {
        OpenChatDialog(popupChatDialog, ChatDialog.Tab.Chat);
    }

    public void OpenChatFlowerDialog(Popup popupChatDialog)
    {
        OpenChatDialog(popupChatDialog, ChatDialog.Tab.Flower);
    }

    public void OpenChatDialog(Popup popupChatDialog, string nickname)
    {
        OpenChatDialog(popupChatDialog, ChatDialog.Tab.Chat, nickname);
    }

    public void OpenChatFlowerDialog(Popup popupChatDialog, string nickname)
    {
        OpenChatDialog(popupChatDialog, ChatDialog.Tab.Flower, nickname);
    }

    public void OpenChatDialog(Popup popupChatDialog, ChatDialog.Tab tab)
    {
        var param = FormatChatDialogParams(tab);
        popupChatDialog.Open(param);
    }

    public void OpenChatDialog(Popup popupChatDialog, ChatDialog.Tab tab, string nickname)
    {
        string param = FormatChatDialogParams(tab, nickname);
        popupChatDialog.Open(param);
    }

    /// <summary>
    /// The dialog parameter is a JSON object with tab_flag set to the integer value of the Tab,
    /// plus a nickname field in the two-argument form.
    /// </summary>
    public string FormatChatDialogParams(ChatDialog.Tab tab)
    {
        var json = new JsonData();
        json["tab_flag"] = (int)tab;
        return json.ToJson();
    }

    public string FormatChatDialogParams(ChatDialog.Tab tab, string nickname)
    {
        var json = new JsonData();
        json["tab_flag"] = (int)tab;
        json["nickname"] = nickname;
        return json.ToJson();
    }

    /// <summary>
    /// Zero adds nothing to the name; VIP level 3 gives "/vipnew3".
    /// </summary>
    public static string FormatVipString(int vip)
    {
        return vip == 0 ? string.Empty : "/" + prefix_vip + vip;
    }

    public static string FormatSVipString(int svip)
    {
        return svip == 0 ? string.Empty : "/" + prefix_svip + svip;
    }
}
