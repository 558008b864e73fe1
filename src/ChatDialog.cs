/*
 * Drives a tabbed chat dialog with chat, flower-sending, friend and playmate tabs. Awake maps the
 * inspector arrays onto named fields, then subscribes to the chat, list and cash events that
 * update labels and finish requests sent to the server. A view change is tracked in three TabData
 * records: changeData is the requested target, changingData is the target a transition has started
 * toward, and currentData is what is on screen. A tab click runs OnTabChanging, then OnTabChanged,
 * then OnDataViewChanging and finally OnDataViewChanged, which slides in the info panel and points
 * its arrow at the list row. The Friend tab and private or flower targets pause on the way until a
 * server reply event resumes them, and OnDataViewClosing and OnDataViewClosed undo the panel.
 */
using System.Collections;
using UnityEngine;

public class ChatDialog : ForwardDataBehaviour
{
	/// <summary>
	/// Each value is an index into propertyGroup, so the inspector array must follow this order.
	/// </summary>
	private enum PropertyFlag
	{
		Title,
		MCash,
		GCash,
		Speakers
	}

	/// <summary>
	/// Values index radioGroup, tabGroup and titles in this order; None marks "no tab yet" in
	/// TabData and is never shown.
	/// </summary>
	public enum Tab
	{
		Chat,
		Flower,
		Friend,
		Playmate,
		None
	}

	/// <summary>
	/// Each value is an index into popupDialogGroup, in this order.
	/// </summary>
	private enum PopupFlag
	{
		Expression,
		PurchaseDialog,
		SendFlowerDialog,
		Details,
		PlayerInfo
	}

	/// <summary>
	/// Describes one view target: a tab, the kind of chat list entry and, for private or flower
	/// views, the other player's nickname.
	/// </summary>
	private class TabData
	{
		public Tab tab
		{
			get;
			set;
		}

		public ChatListType chatListType
		{
			get;
			set;
		}

		public string nickname
		{
			get;
			set;
		}

		public TabData()
		{
			tab = Tab.None;
			chatListType = ChatListType.None;
			nickname = string.Empty;
		}

		/// <summary>
		/// Compares all three fields; ChatListItemHasClicked uses it to ignore clicks while a
		/// transition is still pending.
		/// </summary>
		public bool IsEquals(TabData tabData)
		{
			return tab == tabData.tab && chatListType == tabData.chatListType && nickname == tabData.nickname;
		}
	}

	#region Fields
	[SerializeField]
	private UILabel[] propertyGroup;

	/// <summary>
	/// One checkbox per Tab value in enum order; the index of the checked box is cast straight to
	/// Tab.
	/// </summary>
	[SerializeField]
	private UICheckbox[] radioGroup;

	/// <summary>
	/// Root object per tab; OnTabChanged keeps only the current one active.
	/// </summary>
	[SerializeField]
	private GameObject[] tabGroup;

	/// <summary>
	/// Order is chat user list, send flower list, friends, playmates, as OnInitComponent unpacks
	/// it.
	/// </summary>
	[SerializeField]
	private UIDataView[] dataViewGroup;

	/// <summary>
	/// Eight slots like flowerTriggerGroup and flowerIconGroup; slot i belongs to item code 800001
	/// + i.
	/// </summary>
	[SerializeField]
	private UILabel[] flowerGroup;

	[SerializeField]
	private UIButtonMessage[] flowerTriggerGroup;

	[SerializeField]
	private GameObject[] flowerIconGroup;

	[SerializeField]
	private Popup[] popupDialogGroup;

	/// <summary>
	/// Language keys looked up per Tab index to set the title label.
	/// </summary>
	[SerializeField]
	private string[] titles;

	[SerializeField]
	private UIDragPanelContents dataViewBackground;

	[SerializeField]
	private UIInput input;

	[SerializeField]
	private ChatInfoView chatInfoView;

	[SerializeField]
	private ChatInfoView sendFlowerView;

	[SerializeField]
	private TweenPosition chatInfoViewTween;

	[SerializeField]
	private TweenPosition sendFlowerViewTween;

	[SerializeField]
	private Transform chatInfoViewArrow;

	[SerializeField]
	private Transform sendFlowerViewArrow;

	[SerializeField]
	private UIPopupGrid commonLanguageGrid;

	[SerializeField]
	private UIButtonTween commonLanguageSwitch;

	[SerializeField]
	private UIButton commonLanguageTrigger;

	[SerializeField]
	private UIPanelAlpha speakerNode;

	[SerializeField]
	private UICheckbox talkSwitch;

	[SerializeField]
	private UISprite chatUserListHint;

	[SerializeField]
	private UISprite sendFlowerListHint;

	/// <summary>
	/// X position for the input node in every chat list type except Room, which uses
	/// languageInputPos to make room for the common language trigger.
	/// </summary>
	[SerializeField]
	private int defaultInputPos;

	[SerializeField]
	private int languageInputPos;

	[SerializeField]
	private UIButtonCD buttonSendCD;

	private UILabel titleLabel;

	private UILabel MCashLabel;

	private UILabel GCashLabel;

	private UILabel speakersLabel;

	private UIDataView chatUserListView;

	private UIDataView sendFlowerListView;

	private UIDataView friendView;

	private UIDataView playmateView;

	private Popup popupExpression;

	private Popup popupPurchaseDialog;

	private Popup popupSendFlowerDialog;

	private Popup popupDetails;

	private Popup popupPlayerInfo;

	private Transform inputNode;

	private Transform popupNode;

	/// <summary>
	/// Owned count per flower slot, filled by HandleFlowersChanged; a zero count sends a click to
	/// the shop instead of the send dialog.
	/// </summary>
	private int[] flowerCountGroup = new int[8];

	/// <summary>
	/// Requested target, written by ForwardData, radio and list clicks and the details popup;
	/// OnDataViewClosed clears its list type and nickname.
	/// </summary>
	private TabData changeData = new TabData();

	/// <summary>
	/// Target a transition has started toward; comparing against it stops repeated requests while a
	/// server reply is awaited.
	/// </summary>
	private TabData changingData = new TabData();

	/// <summary>
	/// Target actually shown; updated only when a tab or data view change completes.
	/// </summary>
	private TabData currentData = new TabData();

	private PopupClose m_popupCloseDlg;

	/// <summary>
	/// Becomes true once any flower count arrives, and until then opening the Flower tab passes
	/// true to GetItem.
	/// </summary>
	private bool flowerInited;

	private bool flowerIconInited;

	private bool commonLanguageOpen;
	#endregion

	#region Unity Methods
	/// <summary>
	/// Components are mapped first because OnInitData writes to the labels they produce.
	/// </summary>
	private void Awake()
	{
		OnInitComponent();
		OnInitData();

		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.CHASEROOM_CLOSE, ChaseRoomClose);
	}

	/// <summary>
	/// Undoes every subscription made in Awake and OnInitData, and disposes the chat info list that
	/// OnInitData initialized.
	/// </summary>
	private void OnDestroy()
	{
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.CHASEROOM_CLOSE, ChaseRoomClose);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.USER_PROPERTY_CHANGE, HandleUserCashChanged);

        Singleton<ChatManager>.instance.FriendListChanged -=  HandleFriendListChanged;
        Singleton<ChatManager>.instance.UserInfoChanged -= HandleUserInfoChanged;
        Singleton<ChatManager>.instance.SpeakersChanged -= HandleSpeakersChanged;
        Singleton<ChatManager>.instance.FlowersChanged -= HandleFlowersChanged;
		Singleton<ChatUserListManager>.instance.ChatListUnreadChanged -= HandleChatUserListUnreadChanged;
		Singleton<SendFlowerListManager>.instance.ChatListUnreadChanged -= HandleSendFlowerListUnreadChanged;

		Singleton<ChatManager>.instance.DisposeChatInfoList();

		// Clears the locked row of the open list so the shared list manager does not keep it after
		// the dialog is gone.
		switch (currentData.tab)
		{
			case Tab.Chat:
				Singleton<ChatUserListManager>.instance.LockedIndex = -1;
				break;
			case Tab.Flower:
				Singleton<SendFlowerListManager>.instance.LockedIndex = -1;
				break;
		}
	}
	#endregion

	#region Init Methods
	/// <summary>
	/// Unpacks the inspector arrays by fixed index and hooks up popup, radio, flower, list and
	/// common-language callbacks.
	/// </summary>
	private void OnInitComponent()
	{
		#region Property
		titleLabel = propertyGroup[(int)PropertyFlag.Title];
		MCashLabel = propertyGroup[(int)PropertyFlag.MCash];
		GCashLabel = propertyGroup[(int)PropertyFlag.GCash];
		speakersLabel = propertyGroup[(int)PropertyFlag.Speakers];
		#endregion

		#region DataView
		chatUserListView = dataViewGroup[0];
		sendFlowerListView = dataViewGroup[1];
		friendView = dataViewGroup[2];
		playmateView = dataViewGroup[3];
		#endregion

		#region Popup
		popupExpression = popupDialogGroup[(int)PopupFlag.Expression];
		popupPurchaseDialog = popupDialogGroup[(int)PopupFlag.PurchaseDialog];
		popupSendFlowerDialog = popupDialogGroup[(int)PopupFlag.SendFlowerDialog];
		popupDetails = popupDialogGroup[(int)PopupFlag.Details];
		popupPlayerInfo = popupDialogGroup[(int)PopupFlag.PlayerInfo];

		popupExpression.PopupFinished += OnExpressionPopupFinished;
		popupDetails.PopupFinished += OnDetailsOpen;
		popupPurchaseDialog.PopupFinished += OnDialogPopupFinished;
		popupSendFlowerDialog.PopupFinished += OnDialogPopupFinished;
		#endregion

		// The parent node is moved horizontally per chat list type in OnDataViewChanging.
		inputNode = input.transform.parent;
		// Its z position becomes the popup mask depth in OnDialogPopupFinished.
		popupNode = popupPurchaseDialog.transform.parent;

		foreach (var t in radioGroup)
		{
			t.onStateChange += OnRadioClicked;
		}

		foreach (var t in flowerTriggerGroup)
		{
			t.onSubmit += OnFlowerClicked;
		}

		dataViewBackground.OnPressBeginEvent += HandleDataViewBackgroundPressed;
		chatUserListView.ItemClicked += HandleChatUserListItemClicked;
		sendFlowerListView.ItemClicked += HandleSendFlowerListItemClicked;
		friendView.ItemClicked += HandleFriendItemClicked;
        playmateView.ItemClicked += HandlePlaymateItemClicked;

		chatInfoView.ChatInfoClicked += HandleChatInfoItemClicked;
		sendFlowerView.ChatInfoClicked += HandleSendFlowerItemClicked;

		commonLanguageGrid.ItemSelected += OnCommonLanguageSelected;

        m_popupCloseDlg = gameObject.GetComponentInChildren<PopupClose>();
    }

	/// <summary>
	/// Shows the current cash and unread hints, then subscribes so later changes keep them current.
	/// </summary>
	private void OnInitData()
	{
		MCashLabel.text = DataShortcut.GetMyDatail().M_DiamondCash.ToString();
		GCashLabel.text = DataShortcut.GetMyDatail().M_GoldCash.ToString();
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.USER_PROPERTY_CHANGE, HandleUserCashChanged);
		chatUserListHint.alpha = Singleton<ChatUserListManager>.instance.HasUnreadMessage ? 1 : 0;
		sendFlowerListHint.alpha = Singleton<SendFlowerListManager>.instance.HasUnreadMessage ? 1 : 0;
        Singleton<ChatUserListManager>.instance.ChatListUnreadChanged += HandleChatUserListUnreadChanged;
		Singleton<SendFlowerListManager>.instance.ChatListUnreadChanged += HandleSendFlowerListUnreadChanged;
		Singleton<ChatManager>.instance.FriendListChanged += HandleFriendListChanged;
		Singleton<ChatManager>.instance.UserInfoChanged += HandleUserInfoChanged;
		Singleton<ChatManager>.instance.SpeakersChanged += HandleSpeakersChanged;
		Singleton<ChatManager>.instance.FlowersChanged += HandleFlowersChanged;

		// Paired with DisposeChatInfoList in OnDestroy.
		Singleton<ChatManager>.instance.InitializeChatInfoList();
		Singleton<ChatManager>.instance.GetItem(true);

		buttonSendCD.m_CDTime = ChatManager.speaker_limit_CD;
	}
	#endregion

	#region Control Methods
	/// <summary>
	/// Reads the opening request, e.g. {"tab_flag":1,"nickname":"Ann"} stores "Ann" with list type
	/// User, which becomes Couple only on the Chat tab when the name equals the couple name. The
	/// tab field of changeData is not set here; OnRadioClicked sets it when a checkbox reports
	/// checked.
	/// </summary>
	public override void ForwardData(string what)
	{
		LitJson.JsonData data = LitJson.JsonMapper.ToObject(what);
		int tabFlag = data["tab_flag"].ToInt();
		Tab tab = (Tab)tabFlag;

		if (tab == Tab.Chat || tab == Tab.Flower)
		{
			// Jump Chat
			if (data.ContainsKey("nickname"))
			{
				changeData.nickname = data["nickname"].ToString();
				changeData.chatListType = tab == Tab.Chat && changeData.nickname == Singleton<ChatUserListManager>.instance.CoupleName
										? ChatListType.Couple : ChatListType.User;
			}
			// Jump Status
			else if (data.ContainsKey("chat_info_type_flag"))
			{
				int chatListTypeFlag = data["chat_list_type_flag"].ToInt();
				changeData.chatListType = (ChatListType)chatListTypeFlag;
			}
		}

		OnInitTab(tabFlag);
	}

	/// <summary>
	/// Only marks which checkbox starts checked; a flag matching no index, such as None, leaves
	/// every box unchecked.
	/// </summary>
	private void OnInitTab(int tabFlag)
	{
		for (int i = 0; i != radioGroup.Length; i++)
		{
			UICheckbox radio = radioGroup[i];
			radio.startsChecked = (i == tabFlag)?true:false;
		}
	}

	/// <summary>
	/// Runs once, loading each icon by its item code string and showing a quality frame named
	/// "Quality" plus the quality, e.g. quality 3 gives "Quality3"; quality 0 hides the frame.
	/// </summary>
	private void OnInitFlowerIcon()
	{
		if (flowerIconInited) { return; }

		for (int i = 0; i != 8; i++)
		{
            int itemCode = 800001 + i;
            ItemInformationManager.ItemInformation itemInformation = Singleton<ItemInformationManager>.instance[itemCode];
            GameObject flowerIcon = flowerIconGroup[i];
			ResourceLoad resourceLoad = flowerIcon.GetComponentInChildren<ResourceLoad>();
			UISprite qualitySprite = flowerIcon.GetComponentInChildren<UISprite>();
            resourceLoad.resourceName = itemCode.ToString();
            if (itemInformation.quality == 0)
            {
                qualitySprite.alpha = 0;
            }
            else
            {
                qualitySprite.alpha = 1;
                qualitySprite.spriteName = "Quality" + itemInformation.quality;
            }
		}

		flowerIconInited = true;
	}
	#endregion

	#region Server Action
	private void HandleSpeakersChanged(int speakers)
	{
		speakersLabel.text = speakers.ToString();
	}

	/// <summary>
	/// Maps the item code to its slot, e.g. 800003 goes to slot 2; codes are expected within the
	/// eight slots starting at 800001.
	/// </summary>
	private void HandleFlowersChanged(int itemCode, int flowers)
	{
        int flowerType = itemCode - 800001;

        flowerCountGroup[flowerType] = flowers;
		flowerGroup[flowerType].text = flowers.ToString();

		flowerInited = true;
	}

    /// <summary>
    /// args[0] is the cash type and args[1] the amount, both unboxed as int; type 2 updates
    /// MCashLabel, type 1 GCashLabel, any other type is ignored.
    /// </summary>
    private void HandleUserCashChanged(params object[] args)
    {
        int cashType = (int)args[0];
        int cashNum = (int)args[1];

        switch (cashType)
        {
            case 2:
                MCashLabel.text = cashNum.ToString();
                break;

            case 1:
                GCashLabel.text = cashNum.ToString();
                break;
        }
    }

	/// <summary>
	/// Any non-zero unread count shows the hint; zero hides it.
	/// </summary>
	private void HandleChatUserListUnreadChanged(int unreadMessage)
	{
		chatUserListHint.alpha = unreadMessage == 0 ? 0 : 1;
	}

	private void HandleSendFlowerListUnreadChanged(int unreadMessage)
	{
		sendFlowerListHint.alpha = unreadMessage == 0 ? 0 : 1;
	}
	#endregion

	#region InputActions
	/// <summary>
	/// Sends only from the Chat tab with non-empty text, and only when PreloadSend allows it,
	/// otherwise a prompt is shown.
	/// </summary>
	private void OnInputSubmit(GameObject submit)
	{
        if (currentData.tab == Tab.Chat && !(string.IsNullOrEmpty(input.text)))
        {
            if (Singleton<ChatManager>.instance.PreloadSend())
            {
                bool isClearInput = true;

                switch (currentData.chatListType)
                {
                    case ChatListType.User:
                    case ChatListType.Couple:
                        if (Singleton<ChatManager>.instance.OnXGPrivateChatReq(currentData.nickname, input.text) == false)
                        {
                            // A rejected private message shows a prompt carrying the private chat
                            // level limit.
                            PromptDlg.getInstance.initSimpleWithParams(LanguageKey.CHAT_PTE_LIM_ERR_1,
                                                                       ChatManager.private_chat_limit_level);
                        }
                        break;

                    case ChatListType.Speaker:
                        if (Singleton<ChatManager>.instance.OnXGDalabaReq(input.text) == false)
                        {
                            // A rejected speaker message opens the shop for item 900001.
                            SingletonBehaviour<GameMainControl>
                                .instance
                                .GetPanelBuySystem()
                                .ShowPanelBuy(900001, ShopType.Normal, PanelBuySystem.PanelBuyType.BuyOnly, "Dialog1");
                        }

                        // Speaker text is kept in the input whether or not the send was accepted;
                        // every other type clears it.
                        isClearInput = false;
                        break;

                    case ChatListType.Room:
                        Singleton<ChatManager>.instance.OnRMChatTReq(input.text);
                        break;

                    case ChatListType.Family:
                        Singleton<ChatManager>.instance.OnFamilyChatReq(input.text);
                        break;
                }

                if (isClearInput)
                {
                    input.text = string.Empty;
                }
            }
            else
            {
                PromptDlg.getInstance.initSimple(LanguageKey.LANGUUAGE_KEY_311, -250f);
            }
        }
	}

	/// <summary>
	/// Runs each time the expression popup finishes opening: the second group is shown only to
	/// members, and outside Speaker mode the common language trigger is disabled until
	/// OnExpressionSelected re-enables it.
	/// </summary>
	private void OnExpressionPopupFinished(GameObject popup)
	{
		UIPopupGrid expressionGrid = popup.GetComponent<UIPopupGrid>();
        expressionGrid.group[1].SetActive(DataShortcut.GetMyDetail().M_Membership > 0);

		expressionGrid.ItemSelected += OnExpressionSelected;

		if (currentData.chatListType != ChatListType.Speaker)
		{
			commonLanguageTrigger.collider.enabled = false;
		}
	}

	private void OnExpressionSelected(GameObject selection)
	{
		if (selection != null)
		{
			string expression = "/" + selection.name;

			// Appends only if the result fits, e.g. 28 characters plus "/smile" (6) against
			// maxChars 32 gives 34, so nothing is added.
			if ((input.text.Length + expression.Length) <= input.maxChars)
			{
				input.text += expression;
			}
		}

		if (currentData.chatListType != ChatListType.Speaker)
		{
			commonLanguageTrigger.collider.enabled = true;
		}
	}

	private void OnCommonLanguageSwitch()
	{
		SwitchCommonLanguage(!commonLanguageOpen);
	}

	/// <summary>
	/// A chosen phrase replaces the input text with the label's processed text, and the grid closes
	/// whether or not anything was chosen.
	/// </summary>
	private void OnCommonLanguageSelected(GameObject selection)
	{
		if (selection != null)
		{
			UILabel label = selection.GetComponent<UILabel>();
			input.text = label.processedText;
		}

		SwitchCommonLanguage(false);
	}

	/// <summary>
	/// While the phrase grid is open the input and the expression popup collider are disabled, and
	/// opening clears the input.
	/// </summary>
	private void SwitchCommonLanguage(bool open)
	{
		commonLanguageOpen = open;
		input.enabled = !commonLanguageOpen;
		commonLanguageSwitch.Play(true);
		commonLanguageGrid.enabled = open;
		popupExpression.collider.enabled = !open;

		if (open)
		{
			input.text = string.Empty;
		}
	}
	#endregion

	#region Event Handlers
	/// <summary>
	/// Reacts only to a box becoming checked; UICheckbox.currentChecked gives the box whose index
	/// becomes the tab.
	/// </summary>
	private void OnRadioClicked(bool check)
	{
		if (!check) { return; }
		
		// Select Tab
		int tabFlag = System.Array.IndexOf(radioGroup, UICheckbox.currentChecked);

		if (tabFlag != -1)
		{
			changeData.tab = (Tab)tabFlag;
			OnTabChanging(changeData);
		}
	}

	/// <summary>
	/// Guards with changingData so a tab already being opened is not requested twice; the Friend
	/// tab waits for the friend list reply, which HandleFriendListChanged turns into OnTabChanged.
	/// </summary>
	private void OnTabChanging(TabData tabData)
	{
		if (changingData.tab == tabData.tab) { return; }

		changingData.tab = tabData.tab;

		switch (tabData.tab)
		{
			case Tab.Friend:
				Singleton<ChatManager>.instance.OnXGFriendListReq(); 
				break;

			case Tab.Flower:
				// Forces a refresh only until the first flower count has arrived.
				Singleton<ChatManager>.instance.GetItem(!flowerInited);
				OnTabChanged(tabData);
				break;

			default:
				OnTabChanged(tabData);
				break;
		}
	}

	/// <summary>
	/// Hides the old tab and clears its selection, shuts any open info panel at once, shows the new
	/// tab and title, and for Chat and Flower sorts the list and passes the same target on so a
	/// pending changeData opens.
	/// </summary>
	private void OnTabChanged(TabData tabData)
	{
		if (currentData.tab == tabData.tab) { return; }
		
		if (currentData.tab != Tab.None)
		{
			tabGroup[(int)currentData.tab].SetActive(false);

			switch (currentData.tab)
			{
				case Tab.Chat:
					chatUserListView.SelectIndex = -1;
					break;
				case Tab.Flower:
					sendFlowerListView.SelectIndex = -1;
					break;
			}
		}
		
		if (currentData.chatListType != ChatListType.None)
		{
			// The manual close skips the slide-out animation because the tab is being replaced.
			OnDataViewClosed(true);
		}

		tabGroup[(int)tabData.tab].SetActive(true);
		
		titleLabel.text = UserMgr.getInstance.languageReader[titles[(int)tabData.tab]];
		
		if (tabData.tab == Tab.Flower)
		{
			OnInitFlowerIcon();
		}

		// Must be set before OnDataViewChanging, which branches on currentData.tab.
		currentData.tab = tabData.tab;

		switch (tabData.tab)
		{
			case Tab.Chat:
				Singleton<ChatUserListManager>.instance.Sort();
				OnDataViewChanging(tabData);
				break;

			case Tab.Flower:
				Singleton<SendFlowerListManager>.instance.Sort();
				OnDataViewChanging(tabData);
				break;
		}
	}

	/// <summary>
	/// Records the target in changingData and prepares the view; when a tab opens with no target,
	/// changeData matches the already cleared changingData and nothing opens.
	/// </summary>
	private void OnDataViewChanging(TabData tabData)
	{
		if (changingData.chatListType == tabData.chatListType && changingData.nickname == tabData.nickname) { return; }

		changingData.chatListType = tabData.chatListType;
		changingData.nickname = tabData.nickname;

		switch (currentData.tab)
		{
			case Tab.Chat:
				if (tabData.chatListType == ChatListType.Speaker)
				{
					speakerNode.alpha = 1;
					input.DefaultText = UserMgr.getInstance.languageReader[LanguageKey.SCENE_CHATINPUT_INPUT2];
				    buttonSendCD.enabled = true;
				}
				else
				{
					speakerNode.alpha = 0;
					input.DefaultText = UserMgr.getInstance.languageReader[LanguageKey.SCENE_CHATINPUT_INPUT1];
				    buttonSendCD.enabled = false;
				}

			    // The common language trigger is usable only in Room chat.
			    commonLanguageTrigger.isEnabled = tabData.chatListType == ChatListType.Room;

				float inputPosX = tabData.chatListType == ChatListType.Room ? languageInputPos : defaultInputPos;
				// Adds only the x difference, e.g. x 100 with target -40 adds -140 and leaves y
				// and z unchanged.
				inputNode.localPosition += new Vector3(inputPosX - inputNode.localPosition.x, 0);

				switch (tabData.chatListType)
				{
					case ChatListType.User:
					case ChatListType.Couple:
						talkSwitch.isEnabled = true;
						// Private views wait for the user info reply; HandleUserInfoChanged then
						// calls OnDataViewChanged.
						Singleton<ChatManager>.instance.OnChatUserInfoReq(tabData.nickname);
						return;

					case ChatListType.Speaker:
						talkSwitch.isEnabled = false;
						chatInfoView.ChangeChatState(ChatInfoType.SPEAKER);
						break;

					case ChatListType.Room:
						talkSwitch.isEnabled = true;
						chatInfoView.ChangeChatState(ChatInfoType.ROOM);
						break;

					case ChatListType.Family:
						talkSwitch.isEnabled = false;
						chatInfoView.ChangeChatState(ChatInfoType.FAMILY);
						break;
				}
				
				chatInfoView.enabled = true;

				OnDataViewChanged(tabData);
				break;

			case Tab.Flower:
				// Flower views always wait for the user info reply before opening.
				Singleton<ChatManager>.instance.OnFlowerUserInfoReq(tabData.nickname);
				break;
		}
	}

	/// <summary>
	/// Skips a target already shown; otherwise fills the info view, starts the arrow reposition and
	/// slides the panel in, stopping coroutines when the slide ends so a reposition still waiting
	/// for its row is dropped.
	/// </summary>
	private void OnDataViewChanged(TabData tabData)
	{
		if (currentData.chatListType == tabData.chatListType && currentData.nickname == tabData.nickname) { return; }
	
		switch (currentData.tab)
		{
			case Tab.Chat:
				
				switch (tabData.chatListType)
				{
					case ChatListType.User:
					case ChatListType.Couple:
						chatInfoView.ChangeChatState(ChatInfoType.PRIVATE, tabData.nickname);
						chatInfoView.enabled = true;
						break;
				}

				StartCoroutine(RepositionView(chatInfoViewArrow, chatUserListView, Singleton<ChatUserListManager>.instance, tabData));
				chatInfoViewTween.Play(true);
		
		        chatInfoViewTween.onFinishedOnce += (tween) => {    
			        StopAllCoroutines();    
		        };

				break;

			case Tab.Flower:
				sendFlowerView.ChangeChatState(ChatInfoType.FLOWER, tabData.nickname);
				sendFlowerView.enabled = true;

				StartCoroutine(RepositionView(sendFlowerViewArrow, sendFlowerListView, Singleton<SendFlowerListManager>.instance, tabData));
				sendFlowerViewTween.Play(true);

			    sendFlowerViewTween.onFinishedOnce += (tween) => {
				    StopAllCoroutines();	    
			    };

				break;
		}

		// Stored last, so RepositionView still sees the previous list type when it starts.
		currentData.chatListType = tabData.chatListType;
		currentData.nickname = tabData.nickname;
	}

	/// <summary>
	/// Starts the slide-out and runs OnDataViewClosed when it finishes; changingData is cleared at
	/// once so another entry can be opened meanwhile.
	/// </summary>
	private void OnDataViewClosing()
	{
		if (changingData.chatListType == ChatListType.None) { return; }

		switch (currentData.tab)
		{
			case Tab.Chat:
				chatInfoViewTween.Play(false);

				chatInfoViewTween.onFinishedOnce += (tween) =>
				{
					OnDataViewClosed();
				};

				break;

			case Tab.Flower:
				sendFlowerViewTween.Play(false);

				sendFlowerViewTween.onFinishedOnce += (tween) =>
				{
					OnDataViewClosed();
				};

				break;
		}

		changingData.chatListType = ChatListType.None;
		changingData.nickname = string.Empty;
	}
	
	/// <summary>
	/// Manual closes are immediate, resetting the tween, unlocking the row and stopping coroutines.
	/// changeData survives a manual close only when it differs from what was shown, e.g. choosing
	/// private chat with Ann from the Flower tab keeps User and "Ann" so the Chat tab opens her.
	/// </summary>
	private void OnDataViewClosed(bool manual = false)
	{
		switch (currentData.tab)
		{
			case Tab.Chat:
				if (manual)
				{
					chatInfoViewTween.Reset();
					Singleton<ChatUserListManager>.instance.LockedIndex = -1;
					StopAllCoroutines();
				}

				input.text = string.Empty;

				talkSwitch.isEnabled = false;
				
				chatInfoView.enabled = false;
				break;

			case Tab.Flower:
				if (manual)
				{
					sendFlowerViewTween.Reset();
					Singleton<SendFlowerListManager>.instance.LockedIndex = -1;
					StopAllCoroutines();
				}

				sendFlowerView.enabled = false;
				break;
		}

		if (!manual || (currentData.chatListType == changeData.chatListType && currentData.nickname == changeData.nickname))
		{
			changeData.chatListType = ChatListType.None;
			changeData.nickname = string.Empty;
		}
		
		changingData.chatListType = currentData.chatListType = ChatListType.None;
		changingData.nickname = currentData.nickname = string.Empty;
	}

	/// <summary>
	/// With no panel open yet it uses the view's selected cell; otherwise it finds the first entry
	/// with the target list type, locks it and waits frame by frame until the view creates that
	/// cell, then moves the arrow vertically to the cell's center.
	/// </summary>
	private IEnumerator RepositionView<T>(Transform arrow, UIDataView dataView, T chatListManager, TabData tabData) where T : ChatListManager<T>, new()
	{
		Transform selection = currentData.chatListType == ChatListType.None ? dataView.Selection : null;

		if (selection == null)
		{
			int index = chatListManager.keys.FindIndex(
				            x => { return chatListManager[x].chatListType == tabData.chatListType; }
			            );

			if (index == -1)
			{
				// No entry of that list type exists, so the arrow is left where it is.
				Singleton<LogManager>.instance.DebugLogError("RepositionViewArrow ERROR");
				yield break;
			}
			
			if (chatListManager.LockedIndex != index)
			{
				chatListManager.LockedIndex = index;
				chatListManager.AcceptChanges();
			}
			
			while (dataView[index] == null)
			{
				yield return 1;
			}

			selection = dataView[index];
		}
		else if (chatListManager.LockedIndex != dataView.SelectIndex)
		{
			chatListManager.LockedIndex = dataView.SelectIndex;
			chatListManager.AcceptChanges();
		}

		UIPanel panel = dataView.DraggablePanel.panel;
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(panel.cachedTransform, selection);
		// The constrain offset shifts the bounds as if the cell were clamped inside the panel, so
		// the arrow points at where the cell will rest.
		Vector3 constraint = panel.CalculateConstrainOffset(bounds.min, bounds.max);

		Vector3 center = selection.TransformPoint(bounds.center - selection.localPosition + constraint);
		arrow.position += new Vector3(0, center.y - arrow.position.y);
	}

	/// <summary>
	/// Completes a Friend tab switch started in OnTabChanging; later list updates while on Friend
	/// change nothing.
	/// </summary>
	private void HandleFriendListChanged()
	{
		if (currentData.tab != Tab.Friend)
		{
			OnTabChanged(changeData);
		}
	}

	/// <summary>
	/// Only a reply for the pending nickname opens the view.
	/// </summary>
	private void HandleUserInfoChanged(string nickname)
	{
		if (nickname == changeData.nickname)
		{
			OnDataViewChanged(changeData);
		}
	}

	/// <summary>
	/// Pressing empty list background unlocks the row and slides an open panel out.
	/// </summary>
	private void HandleDataViewBackgroundPressed()
	{
		if (currentData.chatListType != ChatListType.None)
		{
			switch (currentData.tab)
			{
				case Tab.Chat:
					Singleton<ChatUserListManager>.instance.LockedIndex = -1;
					Singleton<ChatUserListManager>.instance.AcceptChanges();
					OnDataViewClosing();
					break;

				case Tab.Flower:
					Singleton<SendFlowerListManager>.instance.LockedIndex = -1;
					Singleton<SendFlowerListManager>.instance.AcceptChanges();
					OnDataViewClosing();
					break;
			}
		}
	}

	private void HandleChatUserListItemClicked(int cellIndex, int dataIndex, string message)
	{
		ChatListItemHasClicked(Singleton<ChatUserListManager>.instance, dataIndex);
	}

	private void HandleSendFlowerListItemClicked(int cellIndex, int dataIndex, string message)
	{
		ChatListItemHasClicked(Singleton<SendFlowerListManager>.instance, dataIndex);
	}
	
	/// <summary>
	/// Clicks are ignored mid-transition. With nothing open, an empty node switches to the Friend
	/// tab and any other node is locked and opened; with a panel open, any click closes it.
	/// AcceptChanges pushes the lock state to the view.
	/// </summary>
	private void ChatListItemHasClicked<T>(T chatListManager, int index) where T : ChatListManager<T>, new()
	{
		if (!currentData.IsEquals(changingData)) { return; }

		if (currentData.chatListType == ChatListType.None)
		{
			ChatListNode chatListNode = chatListManager.GetDataValueAt(index);

			if (chatListNode.IsEmpty)
			{
				radioGroup[2].SetState(true);
			}
			else
			{
				chatListManager.LockedIndex = index;

				changeData.chatListType = chatListNode.chatListType;
				changeData.nickname = chatListNode.nickname;

				OnDataViewChanging(changeData);
			}
		}
		else
		{
			chatListManager.LockedIndex = -1;

			OnDataViewClosing();
		}

		chatListManager.AcceptChanges();
	}

	private void HandleFriendItemClicked(int cellIndex, int dataIndex, string message)
	{
        ChatPlayerListHasClicked(Singleton<ChatFriendListManager>.instance, dataIndex);
    }

    private void HandlePlaymateItemClicked(int cellIndex, int dataIndex, string message)
    {
        ChatPlayerListHasClicked( Singleton<ChatPlaymateListManager>.instance, dataIndex );
    }

    private void ChatPlayerListHasClicked<T>(T chatPlayerListManager, int index) where T : ChatPlayerListManager<T>, new()
	{
		ChatPlayerNode chatPlayerNode = chatPlayerListManager.GetDataValueAt(index);
		// Opens details at a fixed world x of -0.8 and the touch's y.
		OnDetailsPopup(chatPlayerNode.nickname, -0.8f);
	}
	#endregion

	#region Chat Info Actions
	private void HandleChatInfoItemClicked(ChatInfo chatInfo, string message)
	{
		// A "role" click opens player details; other clicks on an entry with a record id above
		// zero download the voice record if not yet fetched or play it once downloaded, and any
		// other record state is ignored.
		if (message == "role")
		{
			OnChatInfoViewItemClick(chatInfo);
		}
		else
		{
			if (chatInfo.recordID > 0)
			{
				ChatRecord record = chatInfo.chatRecord;

				switch (record.chatRecordState)
				{
					case ChatRecordState.None:
						Singleton<ChatManager>.instance.OnRecordDownload(record.id);
						break;

					case ChatRecordState.Success:
						AudioClip audioClip = Singleton<ChatRecordManager>.instance.CreateAudioClip(record.id);
						Singleton<ChatManager>.instance.OnRecordPlay(audioClip);
						break;
				}
			}
		}
	}

	private void HandleSendFlowerItemClicked(ChatInfo chatInfo, string message)
	{
		OnChatInfoViewItemClick(chatInfo);
	}

	/// <summary>
	/// No details for the player's own messages: the sender is compared with the own nickname, and
	/// the entry's nickname is what gets opened.
	/// </summary>
	private void OnChatInfoViewItemClick(ChatInfo chatInfo)
	{
		if (chatInfo.sender != DataShortcut.GetMyDatail().M_NickName)
		{
			OnDetailsPopup(chatInfo.nickname);
		}
	}
	#endregion

	#region Record Actions
	/// <summary>
	/// Press starts recording; release sends it as private for User or Couple and as room chat for
	/// Room, while other list types do not call OnRecordEnd.
	/// </summary>
	private void OnPress(bool pressed)
	{
		if (pressed)
		{
			Singleton<ChatManager>.instance.OnRecordStart();
		}
		else
		{
			switch (currentData.chatListType)
			{
				case ChatListType.User:
				case ChatListType.Couple:
					Singleton<ChatManager>.instance.OnRecordEnd(ChatInfoType.PRIVATE, currentData.nickname);
					break;

                case ChatListType.Room:
                    Singleton<ChatManager>.instance.OnRecordEnd(ChatInfoType.ROOM);
                    break;
			}
		}
	}
	#endregion

	#region Flower Actions
	/// <summary>
	/// The trigger's index gives the item code, e.g. index 3 gives 800004; with none owned the shop
	/// opens if the item has a normal product, else a prompt, otherwise the send dialog gets item
	/// code, current nickname and owned count as JSON.
	/// </summary>
	private void OnFlowerClicked(UIButtonMessage flowerTrigger)
	{
		int flowerType = System.Array.IndexOf(flowerTriggerGroup, flowerTrigger);

		if (flowerType != -1)
		{
            int itemCode = 800001 + flowerType;
            int count = flowerCountGroup[flowerType];

			if (count == 0)
			{
			    ItemInformationManager.ItemInformation itemInformation = Singleton<ItemInformationManager>.instance[itemCode];

			    if (itemInformation.productIDNormals.Count > 0)
			    {
                    SingletonBehaviour<GameMainControl>
                        .instance
                        .GetPanelBuySystem()
                        .ShowPanelBuy(itemCode, ShopType.Normal, PanelBuySystem.PanelBuyType.BuyOnly, "Dialog1");
                }
			    else
			    {
                    PromptDlg.getInstance.initSimple(LanguageKey.CHAT_FLOWER_ERR_1, -250f);
				}
				
				return;
			}

			LitJson.JsonData what = new LitJson.JsonData();
            what["itemCode"] = itemCode;
			what["nickname"] = currentData.nickname;
			what["count"] = count;

			OnDialogPopup(popupSendFlowerDialog, what.ToJson());
		}
	}

	private void OnDialogPopup(Popup popupDialog, string what)
	{
		popupDialog.Open(what);
	}

	/// <summary>
	/// Shared by the purchase and send flower dialogs to move the popup mask to their depth.
	/// </summary>
	private void OnDialogPopupFinished(GameObject popup)
	{
		PopupMask.instance.depth = popupNode.position.z;
	}
	#endregion

	#region Details Actions
	/// <summary>
	/// Places details at the touch point; the overload below fixes x and keeps the touch's y.
	/// </summary>
	private void OnDetailsPopup(string nickname)
	{
		Vector3 point = UICamera.currentTouch.pressedCam.ScreenToWorldPoint(UICamera.currentTouch.pos);
		OnDetailsPopup(nickname, new Vector2(point.x, point.y));
	}

	private void OnDetailsPopup(string nickname, float anchorLeft)
	{
		Vector3 point = UICamera.currentTouch.pressedCam.ScreenToWorldPoint(UICamera.currentTouch.pos);
		OnDetailsPopup(nickname, new Vector2(anchorLeft, point.y));
	}

	private void OnDetailsPopup(string nickname, Vector2 point)
	{
		popupDetails.transform.position = new Vector3(point.x, point.y, popupDetails.transform.position.z);
		popupDetails.Open(nickname);
	}

	/// <summary>
	/// Subscribes the detail actions each time the details popup finishes opening.
	/// </summary>
	private void OnDetailsOpen(GameObject popup)
	{
		ChatDetails chatDetails = popup.GetComponent<ChatDetails>();
		chatDetails.onPrivateChat += OnPrivateChat;
		chatDetails.onFlowerSend += OnFlowerSend;
		chatDetails.onPlayerWatch += OnPlayerWatch;
	}

	/// <summary>
	/// On the Chat tab the private view opens directly; elsewhere checking the Chat radio starts a
	/// tab change that picks up changeData.
	/// </summary>
	private void OnPrivateChat(string nickname)
	{
		changeData.chatListType = nickname == Singleton<ChatUserListManager>.instance.CoupleName ? ChatListType.Couple : ChatListType.User;
		changeData.nickname = nickname;

		if (currentData.tab == Tab.Chat)
		{
			OnDataViewChanging(changeData);
		}
		else
		{
			radioGroup[(int)Tab.Chat].SetState(true);
		}
	}

	/// <summary>
	/// Only switches to the Flower tab with the player as target; already on that tab it does
	/// nothing.
	/// </summary>
	private void OnFlowerSend(string nickname)
	{
		if (currentData.tab != Tab.Flower)
		{
			changeData.chatListType = ChatListType.User;
			changeData.nickname = nickname;

			radioGroup[(int)Tab.Flower].SetState(true);
		}
	}

	/// <summary>
	/// Raises the player info event with the nickname before opening the player info popup.
	/// </summary>
	private void OnPlayerWatch(string nickname)
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_BASE_OPEN, CommonData.ShowPanelType.Player, nickname);
		popupPlayerInfo.Open();
	}
	#endregion

	/// <summary>
	/// Closes the dialog through its PopupClose child when the chase room closes.
	/// </summary>
	private void ChaseRoomClose(params object[] obj)
	{
		m_popupCloseDlg.Close();
	}
}
