/*
 * Drives the player info view for the currently selected nickname. Opening the view triggers
 * GET_USER_DETAIL with this control as the requester, and the matching GET_USER_DETAIL_ACK fills
 * the view. Most click events send a request through a message class and remember the chosen value
 * in a field, and the matching ack handler then writes that value into the cached UserDetail and
 * redraws. The province, city and constellation picker shares PlayerInfoManger.nSelect with the
 * ack handlers, so the index set when the picker opens decides which value an ack applies.
 */
using System;
using System.Collections.Generic;

public class UserControl : BaseViewControl<PlayerInfoView>
{
	/// <summary>
	/// These fields hold the user's pending edits. Each is set when its request is sent and read
	/// back by its ack handler: m_zodiac by OnSetZodiacAck, m_city and m_province by OnSetCityAck,
	/// and m_sign by OnSetSignAck. Those handlers do not take the new value from the ack arguments.
	/// </summary>
	private string m_city = string.Empty;

	private string m_province = string.Empty;

	private string m_zodiac = string.Empty;

	private string m_sign = string.Empty;

	protected override void OnInit()
	{
	}

	/// <summary>
	/// Open and close go through the base helpers, and every other event maps to one handler here.
	/// Pairs such as PLAYERINFO_ONCLICK_CLOSE_SIGNATURE and PLAYERINFO_SER_SIGN_ACK share state
	/// through the fields above.
	/// </summary>
	protected override void AddEvent()
	{
		base.AddOpenViewEvent(GameEvent.PLAYERINFO_VIEW_OPEN);
		base.AddCloseViewEvent(GameEvent.PLAYERINFO_VIEW_CLOSE);
		base.AddSingleViewEvent(GameEvent.PLAYERINFO_DESTROYROLE, new EventHandler(this.DestroyRole));
		base.AddSingleViewEvent(GameEvent.FAMILY_BASE_INFO, new EventHandler(this.RefreshBaseInfo));
		base.AddSingleViewEvent(GameEvent.PLAYERINFO_ONCLICK_SIGNATURE, new EventHandler(this.OnClickSignature));
		base.AddSingleViewEvent(GameEvent.PLAYERINFO_ONCLICK_PROVINCE, new EventHandler(this.OnClickProvince));
		base.AddSingleViewEvent(GameEvent.PLAYERINFO_ONCLICK_CITY, new EventHandler(this.OnClickCity));
		base.AddSingleViewEvent(GameEvent.PLAYERINFO_ONCLICK_CONSTELLATION, new EventHandler(this.OnClickConstellation));
		base.AddSingleViewEvent(GameEvent.PLAYERINFO_ONCLICK_CLOSE_THREE, new EventHandler(this.OnClickCloseThree));
		base.AddSingleViewEvent(GameEvent.PLAYERINFO_ONCLICK_PHOTO, new EventHandler(this.OnClickPhoto));
		base.AddSingleViewEvent(GameEvent.PLAYERINFO_ONCLICK_BASE, new EventHandler(this.OnClickBase));
		base.AddSingleViewEvent(GameEvent.PLAYERINFO_ONCLICK_COUPLE, new EventHandler(this.OnClickCouple));
		base.AddSingleViewEvent(GameEvent.PLAYERINFO_SUPER_GROUP_DETAIL_CLICK, new EventHandler(this.OnSuperGroupDetailClick));
		base.AddSingleViewEvent(GameEvent.PLAYERINFO_ONCLICK_RANK, new EventHandler(this.OnClickRank));
		base.AddSingleViewEvent(GameEvent.PLAYERINFO_ONCLICK_BADGE, new EventHandler(this.OnClickBadge));
		base.AddSingleViewEvent(GameEvent.PLAYERINFO_ONCLICK_PRIVATECHAT, new EventHandler(this.OnClickPrivateChat));
		base.AddSingleViewEvent(GameEvent.PLAYERINFO_ONCLICK_SENDFLOWER, new EventHandler(this.OnClickSendFlower));
		base.AddSingleViewEvent(GameEvent.PLAYERINFO_ONCLICK_TEASE, new EventHandler(this.OnClickTease));
		base.AddSingleViewEvent(GameEvent.PLAYERINFO_ONCLICK_SENDMARRY, new EventHandler(this.OnClickSendMarry));
		base.AddSingleViewEvent(GameEvent.PLAYERINFO_ONCLICK_SELECTCONTENT, new EventHandler(this.OnClickSelectContent));
		base.AddSingleViewEvent(GameEvent.PLAYERINFO_ONCLICK_CLOSE_SIGNATURE, new EventHandler(this.OnClickCloseSignature));
		base.AddSingleViewEvent(GameEvent.PLAYERINFO_ONCLICK_DEL_PHOTO, new EventHandler(this.OnDelPhoto));
		base.AddSingleViewEvent(GameEvent.PLAYERINFO_TEASE_ACK, new EventHandler(this.OnTeaseAck));
		base.AddSingleViewEvent(GameEvent.PLAYERINFO_SET_ZODIAC_ACK, new EventHandler(this.OnSetZodiacAck));
		base.AddSingleViewEvent(GameEvent.PLAYERINFO_SET_CITY_ACK, new EventHandler(this.OnSetCityAck));
		base.AddSingleViewEvent(GameEvent.PLAYERINFO_SER_SIGN_ACK, new EventHandler(this.OnSetSignAck));
		base.AddSingleViewEvent(GameEvent.PLAYERINFO_USER_SOCIALINFO_ACK, new EventHandler(this.OnUserSocialInfoAck));
		base.AddSingleViewEvent(GameEvent.GET_USER_DETAIL_ACK, new EventHandler(this.OnRefreshInfo));
		base.AddSingleViewEvent(GameEvent.PLAYERINFO_ADD_PHOTO_ACK, new EventHandler(this.OnAddPhotoAck));
		base.AddSingleViewEvent(GameEvent.PLAYERINFO_DEL_PHOTO_ACK, new EventHandler(this.OnDelPhotoAck));
		base.AddSingleViewEvent(GameEvent.PLAYERINFO_UPDATE_PHOTO, new EventHandler(this.OnUpdatePhoto));
		base.AddSingleViewEvent(GameEvent.PLAYERINFO_UPDATE_PHOTO_FINISH, new EventHandler(this.OnUpdatePhotoFinish));
		base.AddSingleViewEvent(GameEvent.PLAYERINFO_PHOTO_CHANGE, new EventHandler(this.OnPhotoChange));
		base.AddSingleViewEvent(GameEvent.PLAYERINFO_CUT_WINDOWS_CLOSE, new EventHandler(this.CutWindowsClose));
		base.AddSingleViewEvent(GameEvent.PLAYERINFO_UPDATE_ICON, new EventHandler(this.UpdateIcon));
		base.AddSingleViewEvent(GameEvent.PLAYERINFO_UPLOAD_DATA_FAIL, new EventHandler(this.UpdateLoadFail));
		base.AddSingleViewEvent(GameEvent.PLAYERINFO_IMAGE_EVENT, new EventHandler(this.ImageEvent));
		base.AddSingleViewEvent(GameEvent.PLAYERINFO_FILE_BROWSER_CLOSE, new EventHandler(this.FileBrowserClose));
		base.AddSingleViewEvent(GameEvent.SUPERGROUPINFO_USERDETAIL_ACK, new EventHandler(this.OnSuperGroupDetailAck));
		base.AddSingleViewEvent(GameEvent.SUPERGROUPDETAIL_PRAISE_ACK, new EventHandler(this.OnSuperGroupPraiseAck));
		base.AddSingleViewEvent(GameEvent.SUPERGROUP_NOTICE_VIEW_CLICK, new EventHandler(this.OnSuperGroupNoticeViewClick));
		base.AddSingleViewEvent(GameEvent.BADGE_CHECK_ACK, new EventHandler(this.OnBadgeSystemACK));
	}

	public override void Reset()
	{
		this.m_View.ResetInfo();
	}

	protected override void OnInitView(params object[] objs)
	{
		if (this.m_View != null)
		{
			// Skipped when no view is bound. The request list holds only the selected nickname,
			// and its cached detail, baby and badge entries are purged first. The trailing true
			// asks UserDetailControl to also fetch the partner, whose name can come back as
			// list[1] in OnRefreshInfo.
			List<string> list = new List<string>();
			list.Add(DataShortcut.M_CommonData.GetSelectNickName());
			DataShortcut.M_UserData.PurgeUserDetail(list[0]);
			DataShortcut.M_UserData.PurgeBabyDetail(list[0]);
			DataShortcut.M_UserData.PurgeBadgeDetail(list[0]);
			// Passing this as the second argument lets OnRefreshInfo tell its own ack apart from
			// acks requested by other controls.
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GET_USER_DETAIL, new object[]
			{
				list,
				this,
				true
			});
		}
	}

	protected override void OnUpdate()
	{
	}

	/// <summary>
	/// Reads the chased player's room location from ChaseRoomData; the pan ID and channel are
	/// narrowed to ushort for the view call.
	/// </summary>
	private void ShowChannelInfo(params object[] objs)
	{
		ChaseRoomData m_ChaseRoomData = DataShortcut.M_ChaseRoomData;
		this.m_View.ShowChannelInfo(m_ChaseRoomData.M_playerNickName, (ushort)m_ChaseRoomData.M_playerPanID, (ushort)m_ChaseRoomData.M_playerChannel, m_ChaseRoomData.M_playerRoomID);
	}

	private void DestroyRole(params object[] objs)
	{
		this.m_View.DestroyRole();
	}

	/// <summary>
	/// Requests the selected player's social info; PLAYERINFO_USER_SOCIALINFO_ACK is handled by
	/// OnUserSocialInfoAck, which refreshes the photo parts.
	/// </summary>
	private void OnClickPhoto(params object[] objs)
	{
		PlayerInfoMessage.OnUserSocialInfoReq(DataShortcut.M_CommonData.GetSelectNickName());
	}

	/// <summary>
	/// Sends the family info request and redraws the base panel at once from cached data; the
	/// FAMILY_BASE_INFO event is handled by RefreshBaseInfo.
	/// </summary>
	private void OnClickBase(params object[] objs)
	{
		UserDetail userDetail = DataShortcut.M_UserData.GetUserDetail(DataShortcut.M_CommonData.GetSelectNickName());
		FamilyMessage.FAMILY_BASE_INFO_REQ(userDetail.GetFamilyID());
		this.m_View.RefreshBaseInfo();
	}

	private void OnClickCouple(params object[] objs)
	{
		this.m_View.RefreshCouplePanel();
	}

	/// <summary>
	/// Uses the selected player's userIndex for the super group request;
	/// SUPERGROUPINFO_USERDETAIL_ACK is handled by OnSuperGroupDetailAck.
	/// </summary>
	private void OnSuperGroupDetailClick(params object[] objs)
	{
		UserDetail userDetail = DataShortcut.M_UserData.GetUserDetail(DataShortcut.M_CommonData.GetSelectNickName());
		SuperGroupMessage.OnSuperGroupUserDetailReq(userDetail.userIndex);
	}

	private void OnClickRank(params object[] objs)
	{
		this.m_View.RefreshRank();
	}

	/// <summary>
	/// Compares nicknames against my own detail. For my own badges it sends a badge check, whose
	/// BADGE_CHECK_ACK is handled by OnBadgeSystemACK. Another player's badges are drawn by the
	/// view without a request.
	/// </summary>
	private void OnClickBadge(params object[] objs)
	{
		if (DataShortcut.M_CommonData.GetSelectNickName() == DataShortcut.M_UserData.M_MyDetail.M_NickName)
		{
			BadgeMessage.BadgeCheckReq();
		}
		else
		{
			this.m_View.RefreshOtherBadge();
		}
	}

	private void OnBadgeSystemACK(params object[] objs)
	{
		this.m_View.RefreshBadge();
	}

	private void OnClickPrivateChat(params object[] objs)
	{
		this.m_View.RefreshPrivateChat();
	}

	private void OnClickSendFlower(params object[] objs)
	{
		this.m_View.RefreshSendFlower();
	}

	/// <summary>
	/// The tease targets the selected player by userIndex; OnTeaseAck passes the two integer
	/// results straight to the view.
	/// </summary>
	private void OnClickTease(params object[] objs)
	{
		UserDetail userDetail = DataShortcut.M_UserData.GetUserDetail(DataShortcut.M_CommonData.GetSelectNickName());
		PlayerInfoMessage.OnTeaseReq(userDetail.userIndex);
	}

	private void OnClickSendMarry(params object[] objs)
	{
		UserDetail userDetail = DataShortcut.M_UserData.GetUserDetail(DataShortcut.M_CommonData.GetSelectNickName());
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MARRIAGE_ON_MARRYBUTTONCLICK, new object[]
		{
			userDetail.M_NickName
		});
	}

	private void OnTeaseAck(params object[] objs)
	{
		this.m_View.RefreshTeaseAck((int)objs[0], (int)objs[1]);
	}

	/// <summary>
	/// Acts only on acks for requests this control made (objs[1] == this) and only when the list is
	/// non-empty. list[0] is the selected player, and list[1], when present, is the partner name
	/// added by the detail task. For example, ["A","B"] creates A with partner B, while ["A"]
	/// passes an empty string.
	/// </summary>
	private void OnRefreshInfo(params object[] objs)
	{
		List<string> list = (List<string>)objs[0];
		if (objs[1] == this)
		{
			if (list.Count != 0)
			{
				this.ShowChannelInfo(new object[0]);
				this.m_View.RefreshPlayerInfo();
				this.m_View.CreatePlayer(list[0], (list.Count <= 1) ? string.Empty : list[1]);
			}
		}
	}

	/// <summary>
	/// An objs[0] of 0 resets the selected user's family data (flag false, ID -1, empty name, 0)
	/// before redrawing; any other value leaves the cached family data unchanged.
	/// </summary>
	private void RefreshBaseInfo(params object[] objs)
	{
		UserDetail userDetail = DataShortcut.M_UserData.GetUserDetail(DataShortcut.M_CommonData.GetSelectNickName());
		int num = (int)objs[0];
		if (num == 0)
		{
			userDetail.SetFamilyData(false, -1, string.Empty, 0);
		}
		this.m_View.RefreshFamily();
	}

	private void OnClickSignature(params object[] objs)
	{
		this.m_View.RefreshShowSignature();
	}

	private void OnClickProvince(params object[] objs)
	{
		// nSelect 0, 1 and 2 mark province, city and constellation. OnClickSelectContent and
		// OnSetCityAck read this index later, so it must be set before the picker content is
		// chosen.
		Singleton<PlayerInfoManger>.instance.nSelect = 0;
		this.m_View.RefreshShowThree(0);
	}

	private void OnClickCity(params object[] objs)
	{
		Singleton<PlayerInfoManger>.instance.nSelect = 1;
		this.m_View.RefreshShowThree(1);
	}

	private void OnClickConstellation(params object[] objs)
	{
		Singleton<PlayerInfoManger>.instance.nSelect = 2;
		this.m_View.RefreshShowThree(2);
	}

	/// <summary>
	/// Stores the picked text for the active index and sends the matching request. Province and
	/// city share one request, so the untouched half comes from the cached detail: choosing
	/// province P sends (P, current city), and choosing city C sends (current province, C). An
	/// index outside 0 to 2 sends nothing.
	/// </summary>
	private void OnClickSelectContent(params object[] objs)
	{
		UserDetail userDetail = DataShortcut.M_UserData.GetUserDetail(DataShortcut.M_CommonData.GetSelectNickName());
		string text = (string)objs[0];
		int nSelect = Singleton<PlayerInfoManger>.instance.nSelect;
		if (nSelect != 0)
		{
			if (nSelect != 1)
			{
				if (nSelect == 2)
				{
					this.m_zodiac = text;
					PlayerInfoMessage.OnUserSetZodiacReq(text);
				}
			}
			else
			{
				this.m_city = text;
				PlayerInfoMessage.OnUserSetCityReq(userDetail.province, text);
			}
		}
		else
		{
			this.m_province = text;
			PlayerInfoMessage.OnUserSetCityReq(text, userDetail.city);
		}
	}

	/// <summary>
	/// The ack arguments are not read; m_zodiac, saved when the request was sent, is written into
	/// the detail before the picker closes.
	/// </summary>
	private void OnSetZodiacAck(params object[] objs)
	{
		UserDetail userDetail = DataShortcut.M_UserData.GetUserDetail(DataShortcut.M_CommonData.GetSelectNickName());
		userDetail.SetBaseDataByConstellation(this.m_zodiac);
		this.m_View.RefreshCloseThree();
		this.m_View.RefreshConstellation();
	}

	/// <summary>
	/// Reads nSelect again to decide what to apply, so it relies on the index not having changed
	/// since the request. A new province also replaces the city with the
	/// PLAYER_INFO_MANGER_PROVINCE_TIP1 text, and a city is written only when it differs. Any other
	/// index changes nothing but still closes the picker.
	/// </summary>
	private void OnSetCityAck(params object[] objs)
	{
		UserDetail userDetail = DataShortcut.M_UserData.GetUserDetail(DataShortcut.M_CommonData.GetSelectNickName());
		int nSelect = Singleton<PlayerInfoManger>.instance.nSelect;
		if (nSelect != 0)
		{
			if (nSelect == 1)
			{
				if (userDetail.city != this.m_city)
				{
					userDetail.city = this.m_city;
				}
			}
		}
		else if (userDetail.province != this.m_province)
		{
			userDetail.province = this.m_province;
			userDetail.city = UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_MANGER_PROVINCE_TIP1];
		}
		this.m_View.RefreshCloseThree();
		this.m_View.RefreshCity();
	}

	private void OnClickCloseSignature(params object[] objs)
	{
		// The typed signature from objs[0] is kept in m_sign so OnSetSignAck can store it once the
		// ack arrives.
		this.m_sign = (string)objs[0];
		PlayerInfoMessage.OnUserSetSignReq(this.m_sign);
	}

	private void OnSetSignAck(params object[] objs)
	{
		UserDetail userDetail = DataShortcut.M_UserData.GetUserDetail(DataShortcut.M_CommonData.GetSelectNickName());
		userDetail.SetBaseSignature(this.m_sign);
		this.m_View.RefreshSign();
		this.m_View.RefreshCloseSignature();
	}

	private void OnClickCloseThree(params object[] objs)
	{
		this.m_View.RefreshCloseThree();
	}

	private void OnUserSocialInfoAck(params object[] objs)
	{
		this.m_View.UpdatePhotoInfo();
		this.m_View.RefreshPhoto();
	}

	/// <summary>
	/// Result 0 loads the new social photo, 1 and 2 show their own error prompts, and other codes
	/// are ignored. The add request comes from OnPhotoChange, which sends the string in objs[0].
	/// </summary>
	private void OnAddPhotoAck(params object[] objs)
	{
		int num = (int)objs[0];
		switch (num)
		{
		case 0:
			this.m_View.LoadSocialPhoto();
			break;
		case 1:
			this.m_View.RefreshPromptDialog(LanguageKey.SOCIAL_INFO_PHOTO_ERR1);
			break;
		case 2:
			this.m_View.RefreshPromptDialog(LanguageKey.SOCIAL_INFO_PHOTO_ERR2);
			break;
		}
	}

	private void OnDelPhoto(params object[] objs)
	{
		string picName = (string)objs[0];
		PlayerInfoMessage.OnDeletePhotoReq(picName);
	}

	/// <summary>
	/// On 0 the photo list is re-requested for my own nickname, not the selected one; 1 shows an
	/// error and other codes are ignored.
	/// </summary>
	private void OnDelPhotoAck(params object[] objs)
	{
		int num = (int)objs[0];
		if (num != 0)
		{
			if (num == 1)
			{
				this.m_View.RefreshPromptDialog(LanguageKey.SOCIAL_INFO_PHOTO_ERR3);
			}
		}
		else
		{
			PlayerInfoMessage.OnUpdateSocialPhotoReq(DataShortcut.GetMyDatail().M_NickName);
		}
	}

	/// <summary>
	/// Codes 1 and 2 both show the TEASE_ERR_1 prompt, 0 refreshes photo info, and other codes are
	/// ignored.
	/// </summary>
	private void OnUpdatePhoto(params object[] objs)
	{
		int num = (int)objs[0];
		if (num != 0)
		{
			switch (num)
			{
			case 1:
			case 2:
				this.m_View.RefreshPromptDialog(LanguageKey.TEASE_ERR_1);
				break;
			}
		}
		else
		{
			this.m_View.UpdatePhotoInfo();
		}
	}

	/// <summary>
	/// On 0 SocialInfoManager updates its photo and a success tip is shown; 1 shows an error and
	/// other codes are ignored.
	/// </summary>
	private void OnUpdatePhotoFinish(params object[] objs)
	{
		int num = (int)objs[0];
		if (num != 0)
		{
			if (num == 1)
			{
				this.m_View.RefreshPromptDialog(LanguageKey.SOCIAL_INFO_VOICE_SIGN_ERR1);
			}
		}
		else
		{
			Singleton<SocialInfoManager>.instance.UpdateSocialPhoto();
			this.m_View.RefreshPromptDialog(LanguageKey.SOCIAL_INFO_PHOTO_TIP1);
		}
	}

	private void OnPhotoChange(params object[] objs)
	{
		PlayerInfoMessage.OnAddPhotoReq((string)objs[0]);
	}

	private void CutWindowsClose(params object[] objs)
	{
		this.m_View.CutWindowsClose();
	}

	private void UpdateLoadFail(params object[] objs)
	{
		this.m_View.UploadDataFail((int)objs[0]);
	}

	private void UpdateIcon(params object[] objs)
	{
		this.m_View.updataIcon();
	}

	private void FileBrowserClose(params object[] objs)
	{
		this.m_View.CameraClose();
	}

	private void ImageEvent(params object[] objs)
	{
		this.m_View.imageEvent();
	}

	/// <summary>
	/// The dialog's button callback is OnSuperGroupNotice, which triggers SUPERGROUP_VIEW_CREATE
	/// with false as its one argument.
	/// </summary>
	private void OnSuperGroupNoticeViewClick(params object[] objs)
	{
		SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_NOTICE_VIEW], new NoticeDlgControl.NoticeBtnClick(this.OnSuperGroupNotice), null, false);
	}

	private void OnSuperGroupNotice()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_VIEW_CREATE, new object[]
		{
			false
		});
	}

	/// <summary>
	/// A negative first value clears the super group section with empty and zero arguments.
	/// Otherwise it shows the name from objs[1] and the level from objs[2], displayed one higher (2
	/// becomes 3), along with the selected group's praise data and my own praise value. All three
	/// praise buttons are then re-evaluated.
	/// </summary>
	private void OnSuperGroupDetailAck(params object[] objs)
	{
		int num = (int)objs[0];
		string text = (string)objs[1];
		int level = (int)objs[2];
		if (num < 0)
		{
			this.m_View.OnRefreshSuperGroup(false, string.Empty, 0, 0, string.Empty, 0, 0);
		}
		else
		{
			SuperGroupData m_SuperGroupData = DataShortcut.M_SuperGroupData;
			this.m_View.OnRefreshSuperGroup(true, text, level + 1, m_SuperGroupData.GetSelectGroupPraiseValue(), m_SuperGroupData.GetSelectAppellation(), m_SuperGroupData.GetSelectPraiseCount(), DataShortcut.M_UserData.GetSuperGroupPraiseValue());
			this.OnRefreshPraiseCtn1();
			this.OnRefreshPraiseCtn10();
			this.OnRefreshPraiseCtn100();
		}
	}

	/// <summary>
	/// The ack carries the button type as a byte, a value and the selected group's praise count.
	/// Only the button that was used is re-evaluated, and Cnt1 also refreshes my own praise value.
	/// The view receives the third value before the second.
	/// </summary>
	private void OnSuperGroupPraiseAck(params object[] objs)
	{
		byte b = (byte)objs[0];
		int num = (int)objs[1];
		int selectPraiseCount = (int)objs[2];
		PraiseBtnType praiseBtnType = (PraiseBtnType)b;
		if (praiseBtnType != PraiseBtnType.Cnt1)
		{
			if (praiseBtnType != PraiseBtnType.Cnt10)
			{
				if (praiseBtnType == PraiseBtnType.Cnt100)
				{
					this.OnRefreshPraiseCtn100();
				}
			}
			else
			{
				this.OnRefreshPraiseCtn10();
			}
		}
		else
		{
			this.OnRefreshPraiseCtn1();
			this.m_View.OnRefreshSelfPraiseValue(DataShortcut.M_UserData.GetSuperGroupPraiseValue());
		}
		this.m_View.OnRefreshPraiseValue(selectPraiseCount, num);
		// The prompt key is built from the byte's decimal value, so a type of 1 reads
		// SUPER_GROUP_PRAISE_CNT1.
		PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["SUPER_GROUP_PRAISE_CNT" + b], -250f);
	}

	/// <summary>
	/// Enabled only when the group has free times, my data has a free praise, and the group can be
	/// praised.
	/// </summary>
	private void OnRefreshPraiseCtn1()
	{
		this.m_View.RefreshSuperGroupBtnState(PraiseBtnType.Cnt1, DataShortcut.M_SuperGroupData.HasFreeTimes() && DataShortcut.M_UserData.HasSuperGroupFreePraise() && DataShortcut.M_SuperGroupData.CanPraise());
	}

	/// <summary>
	/// Cnt10 needs diamonds at least equal to M_SuperGroupPraiseSDiamond plus remaining diamond
	/// times; with a price of 50, exactly 50 diamonds is enough.
	/// </summary>
	private void OnRefreshPraiseCtn10()
	{
		this.m_View.RefreshSuperGroupBtnState(PraiseBtnType.Cnt10, DataShortcut.GetMyDetail().M_DiamondCash >= Singleton<GlobalManager>.instance.M_SuperGroupPraiseSDiamond && DataShortcut.M_SuperGroupData.HasDiamondTimes());
	}

	/// <summary>
	/// Cnt100 checks only diamonds against M_SuperGroupPraiseBDiamond and has no times limit.
	/// </summary>
	private void OnRefreshPraiseCtn100()
	{
		this.m_View.RefreshSuperGroupBtnState(PraiseBtnType.Cnt100, DataShortcut.GetMyDetail().M_DiamondCash >= Singleton<GlobalManager>.instance.M_SuperGroupPraiseBDiamond);
	}
}
