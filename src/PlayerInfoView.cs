/*
 * Drives the player profile screen for the nickname that common data marks as selected. The screen
 * covers identity, base stats, couple, family, super group, ranks, badges, a photo wall and a 3D
 * role preview. Nearly every click handler only raises a GameEvent through the event singleton,
 * and the public Refresh methods then repaint widgets from shared state, mainly m_userDetail.
 * RefreshPlayerInfo is the method that loads m_userDetail, so it must run before any method that
 * reads it. Photo wall images are loaded and uploaded by coroutines that share URLs, the selected
 * slot and flags on the social info manager singleton, and an Android photo picker returns new
 * pictures through OnTakePhotoSuccessHandler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class PlayerInfoView : BaseView {
	/// <summary>
	/// Sprite name prefixes: a level number is appended by string concatenation, so a membership of
	/// 3 gives the sprite name "vip3", and the reset state uses level 0.
	/// </summary>
	private const string CONST_MEMBER		= "vip";
	private const string CONST_VIP			= "vipnew";
	/// <summary>
	/// Text prefixes: ranks are shown as "No." plus the number, levels as "Lv." plus the number,
	/// and "/" joins a current and a maximum value, as in "60/150".
	/// </summary>
	private const string CONST_NO			= "No.";
	private const string CONST_LV			= "Lv.";
	private const string CONST_B			= "/";
	
	/// <summary>
	/// Filled by ShowChannelInfo with either the channel name plus an optional room line, or the
	/// localized not-in-a-channel tip.
	/// </summary>
	public UILabel				M_LabelChannelInfo;
	
	/// <summary>
	/// Collider and sprite that make the channel label clickable; ShowChannelInfo disables the
	/// collider and greys the sprite when the player is not in a channel or is the local player.
	/// </summary>
	[SerializeField] BoxCollider	m_channelBoxColl;
	[SerializeField] UISlicedSprite	m_channelSprite;
	
	/// <summary>
	/// Root of the interaction buttons; RefreshPlayerInfo shows it only when viewing another
	/// player, and Reset hides it.
	/// </summary>
	[SerializeField] GameObject	m_LeftBtn;
	[SerializeField] Popup		m_popupChatDialog;
	
	[SerializeField] UIPhoto	m_photo;
	/// <summary>
	/// Enabled only when the profile belongs to the local player, so only your own photo can be
	/// tapped.
	/// </summary>
	[SerializeField] BoxCollider m_PhotoBoxCollider;
	[SerializeField] UILabel	m_nickName;
	[SerializeField] UILabel	m_signature;
	[SerializeField] UILabel	m_distance;
	[SerializeField] UILabel	m_province;
	[SerializeField] UILabel	m_city;
	[SerializeField] UILabel	m_constellation;
	[SerializeField] UISprite	m_numberVip;
	[SerializeField] UISprite	m_vip;
	/// <summary>
	/// Tab panels indexed by the int value of CheckBoxPanel, so their order in the inspector must
	/// match the enum's order for RefreshCheckPanel to show the right one.
	/// </summary>
	[SerializeField] GameObject[] m_checkBoxPanel;
	/// <summary>
	/// Shared picker popup that RefreshShowThree fills with provinces, cities or zodiac signs.
	/// </summary>
	[SerializeField] GameObject	m_threePanel;	
	[SerializeField] GameObject	m_signatureEdit;
	[SerializeField] UIInput	m_signatureEditInput;
	
	[SerializeField] UILabel	m_baseLv;
	[SerializeField] UILabel	m_baseLvValue;
	[SerializeField] UISlider	m_baseLvSlider;	
	[SerializeField] UILabel	m_baseCharmLv;
	[SerializeField] UILabel	m_baseCharmValue;
	[SerializeField] UISlider	m_baseCharmSlider;	
	[SerializeField] UILabel	m_baseSkillLv;
	[SerializeField] UILabel	m_baseStarSkillLv;
	[SerializeField] UILabel	m_baseStarSkillRank;

	/// <summary>
	/// Label for the no-partner case; RefrshCouple shows it at alpha 1 when there is no couple, and
	/// ShowCouple hides it at alpha 0.
	/// </summary>
	[SerializeField] UILabel	m_baseCoupleNo;
	[SerializeField] GameObject	m_baseCoupleShow;
	[SerializeField] UIPhoto	m_baseCouplePhoto;
	[SerializeField] UILabel	m_baseCoupleNickName;
	[SerializeField] UISprite	m_baseCoupleNumberVip;
	[SerializeField] UISprite	m_baseCoupleVip;

	[SerializeField] UILabel 	m_baseCoupleLv;
	[SerializeField] UISlider 	m_baseCoupleSlider;
	[SerializeField] UILabel 	m_baseCoupleValue;
	
	[SerializeField] GameObject   m_baseFamilyShow;
	[SerializeField] UILabel   m_baseFamilyName;
	[SerializeField] UILabel   m_baseFamilyNo;
	[SerializeField] UILabel   m_baseFamilyLevel;
	
	[SerializeField] GameObject   m_HasSuperGroup;
	[SerializeField] GameObject   m_NoSuperGroup;
	[SerializeField] UILabel   m_SuperGroupName;
	[SerializeField] UILabel   m_SuperGroupRank;
	[SerializeField] UILabel   m_SuperGroupPraiseValue;
	[SerializeField] UILabel   m_SuperGroupAppell;
	[SerializeField] UILabel   m_SuperGroupSelfPraiseValue;
	[SerializeField] UILabel   m_SuperGroupSelfPraisedCnt;
	[SerializeField] UISprite   m_SuperGroupPraisedCnt1;
	[SerializeField] UISprite   m_SuperGroupPraisedCnt10;
	[SerializeField] UISprite   m_SuperGroupPraisedCnt100;
	[SerializeField] UILabel   m_SuperGroupPraisedCnt10Cost;
	[SerializeField] UILabel   m_SuperGroupPraisedCnt100Cost;
	
	[SerializeField] UILabel	m_rankMoney;
	[SerializeField] UILabel	m_rankLv;	
	[SerializeField] UILabel	m_rankCharm;
	[SerializeField] UILabel	m_rankCouple;
	[SerializeField] UILabel	m_rankSkill;
	[SerializeField] UILabel	m_RankWedding;
	[SerializeField] UILabel	m_RankSpeaker;
	
	/// <summary>
	/// Badge grid shared by RefreshBadge (own badges) and RefreshOtherBadge (the selected player's
	/// equipped badges).
	/// </summary>
	[SerializeField] GridIntContents	m_badgeIntContents;
	
	[SerializeField] GridStringContents	m_threeStringContents;
	/// <summary>
	/// Photo wall grid, rebuilt by RefreshPhoto from the social info manager's photo count and id
	/// list.
	/// </summary>
	[SerializeField] GridIntContents	m_photoIntContents;
	[SerializeField] UISprite m_UCVip;
	[SerializeField] UISprite m_coupleUCVip;
	
	/// <summary>
	/// Its ItemSelected event is subscribed to SelectPhoto in OnEnable and unsubscribed in
	/// OnDisable.
	/// </summary>
	[SerializeField] UIResourceGrid M_PhotoResGrid;
	//在照片墙添加照片
	[SerializeField] GameObject	m_fullPhotoPanel;
	/// <summary>
	/// Scaled by LoadFullScreenPhoto to fit the screen, then put back to unit scale by
	/// CloseFullScreenPhoto.
	/// </summary>
	[SerializeField] UITexture	m_fullPhotoTexture;
	[SerializeField] Popup		m_fullPhotoPopup;
	//相片墙checkbox
	[SerializeField] UICheckbox m_CheckBoxPhoto;
	
	[SerializeField] UITexture m_RenderTexture;
	/// <summary>
	/// Passed to the role factory by CreatePlayer to decide how the created roles are shown.
	/// </summary>
	[SerializeField] RoleShowRule m_RoleShowRule;
	[SerializeField] RenderShow m_RenderShow;
	/// <summary>
	/// UI node that RoleShowHelper.Link attaches the role group to, together with m_RenderShow.
	/// </summary>
	[SerializeField] Transform m_RenderShowUINode;
	/// <summary>
	/// Roles currently on show; CreatePlayer replaces them, and DestroyRole (also called from
	/// OnDisable) deletes them through the role factory.
	/// </summary>
	RoleGroup m_RoleGroup;

	
	//双人show相关
	[SerializeField] GameObject m_DetailCoupleShow;
	/// <summary>
	/// Shown instead of m_DetailCoupleShow when the couple state is 0.
	/// </summary>
	[SerializeField] GameObject m_NoCoupleShow;
	//bottom:
	[SerializeField] UILabel  	m_Couple_My_NickName;
	[SerializeField] UIPhoto	m_Couple_My_Photo;
	[SerializeField] UILabel  	m_Couple_My_Signature;
	//up:
	[SerializeField] UILabel  	m_Couple_Couple_NickName;
	[SerializeField] UIPhoto	m_Couple_Couple_Photo;
	[SerializeField] UILabel  	m_Couple_Couple_Signature;
	//middle:
	[SerializeField] UISprite  	m_Couple_LV_Photo;//对应"婚戒星级图片编号"
	[SerializeField] UILabel  	m_Couple_LV_Level;//对应"婚戒星级"
	[SerializeField] UISlider  	m_Couple_LV_Slider;
	[SerializeField] UILabel  	m_Couple_LV_Value;
	/// <summary>
	/// Holds the UIPhoto that updataIcon points at the local player's own head picture.
	/// </summary>
	[SerializeField] GameObject	m_HeadPic;
	/// <summary>
	/// Null until RefreshPlayerInfo loads it for the selected nickname; every Refresh method that
	/// reads it depends on that call having run first.
	/// </summary>
	private UserDetail m_userDetail;
	private bool m_bIsOpenImagePick;
	/// <summary>
	/// Base file name for the current upload, set by imageEvent from the clock; uploads add
	/// "_s.txt" for the thumbnail and ".txt" for the full picture.
	/// </summary>
	private string m_uploadPhotoName = string.Empty;
	#region MonoBehaviour Action
	/// <summary>
	/// Reset runs before the open event, so if any handler refreshes the view synchronously, the
	/// blanking does not overwrite that refresh. Each subscription made here is removed in
	/// OnDisable, which keeps a disabled view from receiving photo callbacks.
	/// </summary>
	void OnEnable() {
		Reset();
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_VIEW_OPEN, this);
		PlatformListener.OnTakePhotoSuccessHandler += OnTakePhotoSuccessHandler;
		M_PhotoResGrid.ItemSelected += SelectPhoto;
	}
	/// <summary>
	/// Tears down in the reverse role of OnEnable: deletes the 3D roles, raises the close event and
	/// drops both subscriptions.
	/// </summary>
	void OnDisable() {
		DestroyRole();
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_VIEW_CLOSE, this);
		PlatformListener.OnTakePhotoSuccessHandler -= OnTakePhotoSuccessHandler;
		M_PhotoResGrid.ItemSelected -= SelectPhoto;
		m_CheckBoxPhoto.startsChecked = false;
	}
	


	#endregion
	
	/// <summary>
	/// Blanks every identity widget, hides the interaction buttons, resets both VIP sprites to
	/// level 0, hides the official badge and clears the avatar, so no data from the previously
	/// viewed player stays on screen.
	/// </summary>
	void Reset() {
		RefreshBtnActive(false);
		m_PhotoBoxCollider.enabled = false;
		m_photo.textureName = string.Empty;
		m_nickName.text = string.Empty; 
		m_numberVip.spriteName = CONST_MEMBER + 0;
		m_vip.spriteName = CONST_VIP + 0;
		m_distance.text = string.Empty;
		m_signature.text = string.Empty;
		m_constellation.text = string.Empty;
		m_city.text = string.Empty;
		m_province.text = string.Empty;
		m_UCVip.alpha = 0f;
		m_RenderShow.avatar = null;
	}
	
	/// <summary>
	/// Plain string comparison between the selected nickname and the local player's nickname; the
	/// edit handlers use it as a guard so that only your own profile can be edited.
	/// </summary>
	bool IsSelf() {
		return DataShortcut.M_CommonData.GetSelectNickName () == DataShortcut.GetMyDatail().M_NickName;
	}
	/// <summary>
	/// The target nickname comes from the chase-room data kept by the game data, not from the
	/// selected nickname.
	/// </summary>
	void OnClickChaseRoom() {
		///前往玩家所在房间
		var chaseData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetChaseRoomData();
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CHASEROOM_ONCLICK_GOROOM,
			chaseData.M_playerNickName);
	}
	/// <summary>
	/// 显示频道信息. -1不在房间
	/// </summary>
	/// <param name='wPlanetID'>
	/// W planet ID.
	/// </param>
	/// <param name='wChannelID'>
	/// W channel ID.
	/// </param>
	public void ShowChannelInfo( string nickName, ushort wPlanetID, ushort wChannelID, int roomID) {
		//255为不在房间,其他为在房间
		if (wChannelID == 255) {
			// A channel id of 255 means the player is not in any channel: the label shows a
			// localized tip and the channel cannot be clicked.
			M_LabelChannelInfo.text = UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_USERDETAIL_ACK_TIP2];
			m_channelBoxColl.enabled = false;
			m_channelSprite.color = Color.gray;
		} else {
			//不是同一个玩家的情况下可以点击(回到玩家所在频道)
			bool click = DataShortcut.GetMyDatail().M_NickName == nickName ? false : true; 
			// Clickable only when the nickname differs from the local player's, since there is no
			// point in chasing yourself.
			m_channelBoxColl.enabled = click ? true : false;
			m_channelSprite.color = click ? Color.white : Color.gray;
			
			string str = string.Empty;
			// A room id of -1 omits the room line; otherwise, for example, room 12 adds a newline
			// followed by the localized room text formatted with 12.
			if (roomID != -1) {
				str = "\n" + string.Format(UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_ROOMNUM], roomID);
			}
			ChannelData channelData = DataShortcut.M_ChannelData;
			M_LabelChannelInfo.text = channelData.GetChannelName(wPlanetID, wChannelID) + str;
		}
	}
	
	#region event
	
	//Left
	void OnClickPrivateChat() {
		// Only raises the event; RefreshPrivateChat is the public method that opens the chat
		// dialog for the nickname in m_userDetail.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_ONCLICK_PRIVATECHAT );
	}
	
	void OnClickSendFlower() {
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_ONCLICK_SENDFLOWER);
	}
	
	void OnClickTease() {
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_ONCLICK_TEASE);
	}
	
	void OnClickSendMarry() {
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_ONCLICK_SENDMARRY);
	}
	
	public void RefreshBtnActive( bool isShow ) {
		m_LeftBtn.SetActive( isShow );
	}
	
	/// <summary>
	/// Does nothing when viewing another player, because only your own signature can be edited.
	/// </summary>
	void OnClickSignature() {
		if(IsSelf()) {
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_ONCLICK_SIGNATURE );	
		}
	}
	
	void OnClickCloseSignature() {
		// The signature is run through the user manager's filter first, and only the filtered text
		// is checked and sent.
		string tempStr = UserMgr.getInstance.filterProcess(m_signatureEditInput.text);
		// Any "*" in the filtered text, or an NGUI style colour tag such as "[00ff00]", is
		// rejected with the colour error prompt. In that case nothing is sent and the editor stays
		// open.
		if(tempStr.Contains("*")) {
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.SIGN_COLOR_ERROR], -250f);
			return;
		} else if(Regex.IsMatch(tempStr, @"\[[a-fA-F0-9]{6}\]")) {
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.SIGN_COLOR_ERROR], -250f);
			return;
		}
		
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_ONCLICK_CLOSE_SIGNATURE, tempStr );	
	}
	#endregion

	/// <summary>
	/// Province, city and constellation edits are guarded by IsSelf in the same way as the
	/// signature.
	/// </summary>
	void OnClickProvince() {
		if(IsSelf()) {
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent( GameEvent.PLAYERINFO_ONCLICK_PROVINCE);		
		}
	}

	void OnClickCity() {
		if(IsSelf()) {
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_ONCLICK_CITY);		
		}
	}
	
	void OnClickConstellation() {
		if(IsSelf()) {
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_ONCLICK_CONSTELLATION);
		}
	}
	
	void OnClickThreeClose() {
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_ONCLICK_CLOSE_THREE);
	}
	
	/// <summary>
	/// Acts only when active is true, so a call with false does nothing; otherwise it switches the
	/// visible tab before raising the tab's event.
	/// </summary>
	void OnClickBaseInfo( bool active) {
		if(active) {
			RefreshCheckPanel( CheckBoxPanel.Base );
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent( GameEvent.PLAYERINFO_ONCLICK_BASE );
		}
	}
	
	void OnClickCoupleInfo( bool active ) {
		if(active) {
			RefreshCheckPanel( CheckBoxPanel.Couple );
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent( GameEvent.PLAYERINFO_ONCLICK_COUPLE );			
		}
	}
	
	void OnClickPhoto( bool active ) {
		if(active){
			RefreshCheckPanel( CheckBoxPanel.Photo );
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent( GameEvent.PLAYERINFO_ONCLICK_PHOTO );			
		}
	}
	
	void OnClickRank( bool active ) {
		if(active) {
			RefreshCheckPanel( CheckBoxPanel.Rank );
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent( GameEvent.PLAYERINFO_ONCLICK_RANK );			
		}
	}
	
	void OnClickBadge( bool active ) {
		if(active) {
			RefreshCheckPanel( CheckBoxPanel.Badge );
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent( GameEvent.PLAYERINFO_ONCLICK_BADGE );			
		}
	}
	
	void OnClickSuperGroup( bool active ) {
		if(active) {
			RefreshCheckPanel( CheckBoxPanel.SuperGroup );
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent( GameEvent.PLAYERINFO_SUPER_GROUP_DETAIL_CLICK );
		}
	}

	void OnClickReturn() {
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent( GameEvent.PLAYERINFO_ONCLICK_RETURN );		
	}
	
	/// <summary>
	/// Uses m_userDetail, so RefreshPlayerInfo must have loaded it first.
	/// </summary>
	public void RefreshPrivateChat(){
		Singleton<ChatManager>.instance.OpenChatDialog(m_popupChatDialog, m_userDetail.M_NickName);
	}

	public void RefreshSendFlower() {
		Singleton<ChatManager>.instance.OpenChatFlowerDialog(m_popupChatDialog, m_userDetail.M_NickName);
	}

	public void RefreshCheckPanel( CheckBoxPanel checkBoxPanel ) {
		// Exactly one panel is active, the one whose index equals the enum value; a value outside
		// the array's range hides every panel.
		for(int i=0;i<m_checkBoxPanel.Length;i++){
			m_checkBoxPanel[i].SetActive(i == (int)checkBoxPanel ? true : false);
		}
	}
	
	public void RefreshTeaseAck(int reward, int nRet) {
		// Code 0 with a positive reward shows the reward formatted into the success text, and code
		// 0 with zero or less shows the try-again text. Codes 1 and 2 share the busy message, code
		// 3 shows the no-such-player message, and any other code shows nothing.
		switch(nRet) {
		case 0://无错误码
			if(reward>0)		//获得奖励
			{
				string congratulation = UserMgr.getInstance.languageReader[LanguageKey.TEASE_SUC_0];
				congratulation = string.Format(congratulation, reward);
				PromptDlg.getInstance.initSimple(congratulation,-250f);		//"恭喜您获得"+reward+"点声名！"
			}
			else			//撩拨失败
			{
				PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.TEASE_SUC_1],-250f);		//"不要灰心，再次撩拨试试吧~~"
			}
			break;
		case 1://自己跟自己互动
		case 2: //玩家在非游戏界面
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.TEASE_ERR_1],-250f);		// "其他玩家正忙，请稍后再试吧~~"
			break;
		case 3: //没有这个玩家
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.TEASE_ERR_3],-250f);		//"本星球暂无此玩家~~"
			break;
		}
	}
	
	public void RefreshPlayerInfo() {
		//是否自己
		bool isSelf = IsSelf();
		//右边btn是否显示
		RefreshBtnActive(!isSelf);
		// Only the owner can tap the head photo.
		m_PhotoBoxCollider.enabled = IsSelf();
		// Loads the detail for the selected nickname; RefreshSign, RefreshConstellation and
		// RefreshCity below read m_userDetail, so this assignment has to come before them.
		m_userDetail = DataShortcut.M_UserData.GetUserDetail (DataShortcut.M_CommonData.GetSelectNickName ());
		m_photo.textureName = m_userDetail.strHeadTime;
		m_nickName.text = m_userDetail.M_NickName;
		m_numberVip.spriteName = CONST_MEMBER + m_userDetail.GetAvatarInfo().Membership;
		m_vip.spriteName = CONST_VIP + m_userDetail.GetAvatarInfo().VIPLevel;
		m_distance.text = m_userDetail.GetDistance();
		RefreshSign();
		//星座和城市
		RefreshConstellation();
		RefreshCity();
		
		//UC官方信息
		switch (m_userDetail.GetUCVip())
		{
			// Values 1 and 2 each show the official badge with their own sprite; any other value
			// hides it through alpha 0.
			case 1:
				m_UCVip.alpha = 1f;
				m_UCVip.spriteName = "9";
				break;
			case 2:
				m_UCVip.alpha = 1f;
				m_UCVip.spriteName = "360";
				break;
			default:
				m_UCVip.alpha = 0f;
				break;
		}
		//默认选中为照片墙
		m_CheckBoxPhoto.isChecked = true;
		OnClickPhoto(true);//此时收到数据时Layer已经被部分销毁，避免收到属性面板数据，强制进入照片墙
	}
	
	/// <summary>
	/// 刷新个性签名
	/// </summary>
	public void RefreshSign() {
		// Also public so the signature alone can be repainted after an edit without reloading the
		// whole profile.
		m_signature.text = m_userDetail.GetSignature();
	}
	/// <summary>
	/// 刷新城市
	/// </summary>
	public void RefreshCity() {
		// Writes both city and province together, since a city pick can change what the province
		// label should read.
		m_city.text = m_userDetail.city;
		m_province.text = m_userDetail.province;
	}
	/// <summary>
	/// 刷新星座
	/// </summary>
	public void RefreshConstellation() {
		m_constellation.text = m_userDetail.GetConstellation();
	}
	
	/// <summary>
	/// 刷新照片
	/// </summary>
	public void RefreshPhoto() {
		// The grid is cleared and given its cell count from PlayerPhotoCount before the photo id
		// list is assigned.
		m_photoIntContents.resourceGrid.Reset();
		m_photoIntContents.resourceGrid.refreshCount = Singleton<SocialInfoManager>.instance.PlayerPhotoCount;
		m_photoIntContents.intContents = Singleton<SocialInfoManager>.instance.photoListID;
	}
	/// <summary>
	/// 刷新基础
	/// </summary>
	public void RefreshBaseInfo() {
		
		m_baseLv.text = CONST_LV + m_userDetail.M_Level;
		// Experience needed inside the current level is the gap between the cumulative totals of
		// this level and the one below. For example, if GetExp(5) is 500 and GetExp(4) is 350, the
		// gap is 150.
		int lvClamp = Singleton<ExpMangager>.instance.GetExp(m_userDetail.M_Level) - Singleton<ExpMangager>.instance.GetExp(m_userDetail.M_Level - 1);
		m_baseLvValue.text = m_userDetail.GetLvExp() + CONST_B + lvClamp;
		// Continuing the example, 60 experience into level 5 shows "60/150" and fills the slider
		// to 0.4.
		m_baseLvSlider.sliderValue = m_userDetail.GetLvExp() / (float)lvClamp;
		
		m_baseCharmLv.text = CONST_LV + m_userDetail.byCharmLv;
		// Charm threshold of the current charm level, which is the upper bound of the progress
		// bar.
		int cur = Singleton<CharmTableData>.instance.GetCharm(m_userDetail.byCharmLv);
		// At the maximum charm level the bar is drawn full and the label reads the threshold over
		// itself.
		if(m_userDetail.byCharmLv == Singleton<CharmTableData>.instance.M_MaxCharmLv) {
			m_baseCharmSlider.sliderValue = 1;
			m_baseCharmValue.text = cur + CONST_B + cur;
		} else {
			int other = Singleton<CharmTableData>.instance.GetCharm((byte)(m_userDetail.byCharmLv - 1));
			// Progress is the combined charm from both sources minus the previous level's
			// threshold. For example, thresholds of 600 and 1000 with a combined charm of 750 give
			// 150 out of 400, shown as "150/400" with the slider at 0.375.
			int characm = m_userDetail.GetCharmGB() + m_userDetail.GetCharmMB() - other;
			m_baseCharmSlider.sliderValue = characm*1.0f/(cur - other);
			m_baseCharmValue.text = (characm*1.0f) + CONST_B + (cur-other);
		}
		
		m_baseSkillLv.text = m_userDetail.GetAllStar().ToString();
		m_baseStarSkillLv.text = m_userDetail.GetAvatarStar().ToString();
		// A display rank of -1 shows the localized unranked text; any other value is shown as
		// "No." plus the rank.
		m_baseStarSkillRank.text = m_userDetail.GetAvatarStarRankDisplay() == -1 ? UserMgr.getInstance.languageReader[LanguageKey.STAR_UP_5] : CONST_NO + m_userDetail.GetAvatarStarRankDisplay();
		// The couple and family sections live on the base tab, so they are refreshed along with
		// it.
		RefrshCouple();
		RefreshFamily();
	}
	
	/// <summary>
	/// State 0 shows the no-couple panel, and states 1 and 2 show the detailed couple panel. Any
	/// other state leaves both panels as they were.
	/// </summary>
	public void RefreshCouplePanel() {
		switch(m_userDetail.GetCoupleState()) {
		case 0:
			m_DetailCoupleShow.SetActive(false);
			m_NoCoupleShow.SetActive(true);
			break;
		case 1:
		case 2:
			m_DetailCoupleShow.SetActive(true);
			m_NoCoupleShow.SetActive(false);
			ShowCouplePanelInfo();
			// A next-level value of 0 marks the top level: the slider is full and the label shows
			// the localized max-level text.
			if(m_userDetail.GetNextLvCoupleValue() == 0) {
				m_Couple_LV_Slider.sliderValue = 1f;
				m_Couple_LV_Value.text = UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_USERDETAIL_ACK_TIP3];	//满级
			} else {
				// Progress within the current level. For example, if the previous threshold is
				// 200, the next is 500 and the couple value is 350, the label reads "150/300" and
				// the slider sits at 0.5.
				float nextExp = m_userDetail.GetCoupleValue() - m_userDetail.GetPreviousLvCoupleValue();
				float totalExp = m_userDetail.GetNextLvCoupleValue() - m_userDetail.GetPreviousLvCoupleValue();
				
				m_Couple_LV_Value.text = nextExp + CONST_B + totalExp;
				m_Couple_LV_Slider.sliderValue = nextExp/totalExp;			
			}
			break;
		}
	}
	
	/// <summary>
	/// The partner's detail may not be loaded; the partner's photo and signature then stay empty,
	/// but the partner's name still comes from m_userDetail.
	/// </summary>
	private void ShowCouplePanelInfo() {
		
		m_Couple_My_NickName.text = m_userDetail.M_NickName;
		m_Couple_My_Photo.textureName = m_userDetail.strHeadTime;
		m_Couple_My_Signature.text = m_userDetail.GetSignature();
		
		UserDetail coupleUserDetail = DataShortcut.M_UserData.GetUserDetail(m_userDetail.coupleName);
		
		m_Couple_Couple_NickName.text = m_userDetail.coupleName;
		m_Couple_Couple_Photo.textureName = coupleUserDetail == null ? string.Empty : coupleUserDetail.strHeadTime;
		m_Couple_LV_Level.text = CONST_LV + m_userDetail.GetCoupleLevel();
		m_Couple_Couple_Signature.text = coupleUserDetail == null ? string.Empty : coupleUserDetail.GetSignature();
		
		string photoIndex = string.Empty;
		// The ring level is zero-padded to two digits to form the sprite name, so level 7 becomes
		// "07" and level 12 stays "12".
		if(m_userDetail.ringLevel < 10) {
			photoIndex = "0" + m_userDetail.ringLevel;
		} else {
			photoIndex = m_userDetail.ringLevel.ToString();	
		}
		m_Couple_LV_Photo.spriteName = photoIndex;
	}
	
	public void RefrshCouple() {
		// Same state rule as RefreshCouplePanel, but it fills the compact couple block on the base
		// tab; state 0 hides the block and shows the no-partner label.
		switch(m_userDetail.GetCoupleState()) {
		case 0:
			m_baseCoupleShow.SetActive(false);
			m_baseCoupleNo.alpha = 1f;
			break;
		case 1:
		case 2:
			ShowCouple();
			GlobalManager.GlobalData data = Singleton<GlobalManager>.instance["present_concentric_lvup"];
			int exp = data == null ? 70 : int.Parse(data.value);
			// The same max-level rule and progress formula as RefreshCouplePanel, applied to the
			// base tab's slider and label.
			if(m_userDetail.GetNextLvCoupleValue() == 0) {
				m_baseCoupleSlider.sliderValue = 1f;
				m_baseCoupleValue.text = UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_USERDETAIL_ACK_TIP3];	//满级
			} else {
				float nextExp = m_userDetail.GetCoupleValue() - m_userDetail.GetPreviousLvCoupleValue();
				float totalExp = m_userDetail.GetNextLvCoupleValue() - m_userDetail.GetPreviousLvCoupleValue();
				
				m_baseCoupleValue.text = nextExp + CONST_B + totalExp;
				m_baseCoupleSlider.sliderValue = nextExp/totalExp;			
			}
			UserDetail coupleUserDetail = DataShortcut.M_UserData.GetUserDetail(m_userDetail.coupleName);
			// The partner's detail may not be loaded yet. The partner badge is then hidden.
			switch (coupleUserDetail == null ? 0 : coupleUserDetail.GetUCVip())
			{
				case 1:
					m_coupleUCVip.alpha = 1f;
					m_coupleUCVip.spriteName = "9";
					break;
				case 2:
					m_coupleUCVip.alpha = 1f;
					m_coupleUCVip.spriteName = "360";
					break;
				default:
					m_coupleUCVip.alpha = 0f;
					break;
			}
			break;
		}
	}
	
	public void RefreshFamily()
	{
		// The family block and the no-family label are complementary: exactly one of them is
		// visible.
		m_baseFamilyShow.SetActive(m_userDetail.GetFamilyState());
		m_baseFamilyNo.alpha = m_userDetail.GetFamilyState() ? 0 : 1;
		// The name and level are written only for a member, so the hidden labels keep whatever
		// text they held before.
		if(m_userDetail.GetFamilyState() == true)
		{
			m_baseFamilyName.text = m_userDetail.GetFamilyName();
			m_baseFamilyLevel.text = CONST_LV + m_userDetail.GetFamilyLevel();
		}
	}
	
	private void GotoSuperGroup()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_NOTICE_VIEW_CLICK);
	}
	
	#region superGroup
	/// <summary>
	/// Each praise button passes its PraiseBtnType, cast to int, as the argument of the same praise
	/// event.
	/// </summary>
	private void OnPraiseOneClick()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPDETAIL_PRAISE_CLICK, (int)PraiseBtnType.Cnt1);
	}
	private void OnPraiseTenClick()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPDETAIL_PRAISE_CLICK, (int)PraiseBtnType.Cnt10);
	}
	private void OnPraiseHunClick()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPDETAIL_PRAISE_CLICK, (int)PraiseBtnType.Cnt100);
	}
	
	/// <summary>
	/// Toggles between the group and no-group views. When there is no group, none of the group
	/// labels are written, so they keep their previous text.
	/// </summary>
	public void OnRefreshSuperGroup(bool hasGroup, string groupName, int groupRank, int groupPraiseValue, string appell, int selfPraiseValue, int selfPraisedCnt)
	{
		m_HasSuperGroup.SetActive(hasGroup);
		m_NoSuperGroup.SetActive(!hasGroup);
		
		if(hasGroup) {
			m_SuperGroupName.text = groupName;
			// A rank of 0 or below shows the localized unranked text instead of a number.
			m_SuperGroupRank.text = groupRank > 0 ? CONST_NO + groupRank : UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_USERDETAIL_ACK_TIP1];
			// A null or empty appellation falls back to a localized default.
			if(string.IsNullOrEmpty(appell)) {
				appell = UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_APPELL_VALUE2];
			}
			m_SuperGroupAppell.text = appell;
			
			// Both cost labels format the diamond prices stored in the global manager into
			// localized text.
			m_SuperGroupPraisedCnt10Cost.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_PRAISE_CNT10_COST], Singleton<GlobalManager>.instance.M_SuperGroupPraiseSDiamond);
			m_SuperGroupPraisedCnt100Cost.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_PRAISE_CNT100_COST], Singleton<GlobalManager>.instance.M_SuperGroupPraiseBDiamond);
			
			OnRefreshSelfPraiseValue(selfPraisedCnt);
			OnRefreshPraiseValue(groupPraiseValue, selfPraiseValue);
		}
	}
	
	/// <summary>
	/// Public so the remaining praise count can be updated on its own after a praise, without
	/// repainting the whole group.
	/// </summary>
	public void OnRefreshSelfPraiseValue(int praiseValue)
	{
		m_SuperGroupSelfPraisedCnt.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_LAST_PRAISE], praiseValue);
	}
	
	public void OnRefreshPraiseValue(int groupPraiseValue, int selfPraiseValue)
	{
		m_SuperGroupPraiseValue.text = groupPraiseValue.ToString();
		m_SuperGroupSelfPraiseValue.text = selfPraiseValue.ToString();
	}
	
	/// <summary>
	/// Alpha 1 shows the matching button sprite and alpha 0 hides it; other button types are
	/// ignored.
	/// </summary>
	public void RefreshSuperGroupBtnState( PraiseBtnType praiseBtnType, bool active)
	{
		switch(praiseBtnType) {
		case PraiseBtnType.Cnt1:
			m_SuperGroupPraisedCnt1.alpha = active ? 1f : 0f;
			break;
		case PraiseBtnType.Cnt10:
			m_SuperGroupPraisedCnt10.alpha = active ? 1f : 0f;
			break;
		case PraiseBtnType.Cnt100:
			m_SuperGroupPraisedCnt100.alpha = active ? 1f : 0f;
			break;
		default:
			break;
		}
	}
	#endregion
	
	private void ShowCouple() {
		m_baseCoupleShow.SetActive(true);
		m_baseCoupleNickName.text = m_userDetail.coupleName;
		UserDetail coupleUserDetail = DataShortcut.M_UserData.GetUserDetail(m_userDetail.coupleName);
		// Without the partner's detail, the photo is blanked and both VIP sprites fall back to
		// level 0; the nickname and couple level still come from m_userDetail.
		if (coupleUserDetail == null) {
			m_baseCouplePhoto.textureName = string.Empty;
			m_baseCoupleNumberVip.spriteName = CONST_MEMBER + 0;
			m_baseCoupleVip.spriteName = CONST_VIP + 0;
		} else {
			m_baseCouplePhoto.textureName = coupleUserDetail.strHeadTime;
			
			m_baseCoupleNumberVip.spriteName = CONST_MEMBER + coupleUserDetail.GetAvatarInfo().Membership;
			m_baseCoupleVip.spriteName = CONST_VIP + coupleUserDetail.GetAvatarInfo().VIPLevel;
		}
		m_baseCoupleLv.text = CONST_LV + m_userDetail.GetCoupleLevel();
		m_baseCoupleNo.alpha = 0f;
	}
	
	/// <summary>
	/// 刷新排行榜
	/// </summary>
	public void RefreshRank() {
		// A rank of 0 means unranked and shows the localized tip, so 0 shows the tip text and 17
		// shows "No.17"; the same rule applies to every board below.
		m_rankLv.text = m_userDetail.GetRankLevel() == 0 ? UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_USERDETAIL_ACK_TIP1] : CONST_NO + m_userDetail.GetRankLevel();
		m_rankMoney.text = m_userDetail.GetRankConsume() == 0 ? UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_USERDETAIL_ACK_TIP1] : CONST_NO + m_userDetail.GetRankConsume();
		m_rankCharm.text = m_userDetail.GetRankCharm() == 0 ? UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_USERDETAIL_ACK_TIP1] : CONST_NO + m_userDetail.GetRankCharm();
		m_rankCouple.text = m_userDetail.GetRankCouple() == 0 ? UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_USERDETAIL_ACK_TIP1] : CONST_NO + m_userDetail.GetRankCouple();
		m_rankSkill.text = m_userDetail.GetRankSongStar() == 0 ? UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_USERDETAIL_ACK_TIP1] : CONST_NO + m_userDetail.GetRankSongStar();
		m_RankWedding.text = m_userDetail.GetRankWedding() == 0 ? UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_USERDETAIL_ACK_TIP1] : CONST_NO + m_userDetail.GetRankWedding();
		m_RankSpeaker.text = m_userDetail.GetSpeakerRank() == 0 ? UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_USERDETAIL_ACK_TIP1] : CONST_NO + m_userDetail.GetSpeakerRank();
			
	}
	
	/// <summary>
	/// 刷新徽章
	/// </summary>
	public void RefreshBadge() {
		// Own badges are read from the badge system manager's adorned list, and the grid count is
		// that list's length.
		m_badgeIntContents.resourceGrid.Reset();
		m_badgeIntContents.resourceGrid.refreshCount = Singleton<BadgeSystemManager>.instance.badgeAdornOwnList.Count;
		m_badgeIntContents.intContents = Singleton<BadgeSystemManager>.instance.badgeAdornOwnList;
	}
	
	public void RefreshOtherBadge()		//查看他人属性界面
	{
		m_badgeIntContents.resourceGrid.Reset();
		// For another player, the equipped badges come from the badge detail stored for the
		// selected nickname.
		BadgeDetail badgeDetail = DataShortcut.M_UserData.GetBadgeDetail(DataShortcut.M_CommonData.GetSelectNickName());
		m_badgeIntContents.resourceGrid.refreshCount = badgeDetail.GetEquipCount();
		m_badgeIntContents.intContents = badgeDetail.GetBadgesEquiped();
	}
	
	/// <summary>
	/// Called from OnDisable and reused by CreatePlayer, so the role group on show never outlives
	/// the view.
	/// </summary>
	public void DestroyRole()
	{
		SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);
	}
	
	public void RefreshShield(bool b) {
		
		
	}
	
	//刷新回复信息
	public void RefreshUserSocialInfo( int nRet ) {
		// Only code 1 shows a prompt; every other code is silent.
		switch(nRet) {
		case 1://该玩家今日互动的次数已达上限
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.TEASE_ERR_1],-250f);		// "其他玩家正忙，请稍后再试吧~~"
			break;
		}
	}
	
	public void RefreshShowSignature() {
		m_signatureEdit.SetActive(true);
		// Moves the popup mask to the editor's world z so that the mask sits at the editor's
		// depth; RefreshCloseSignature sets it back to 0.
		PopupMask.instance.depth = m_signatureEdit.transform.position.z;
	}
	
	/// <summary>
	/// Clears the input so the next edit starts empty, then hides the editor and resets the mask
	/// depth.
	/// </summary>
	public void RefreshCloseSignature() {
		m_signatureEditInput.text = string.Empty;
		m_signatureEdit.SetActive(false);
		PopupMask.instance.depth = 0;
	}
	
	public void RefreshShowThree( int type ) {
		m_threePanel.SetActive (true);
		PopupMask.instance.depth = m_threePanel.transform.position.z;
		m_threeStringContents.resourceGrid.Reset();
		m_threeStringContents.resourceGrid.refreshCount = Singleton<PlayerInfoManger>.instance.nDesCount;
		// Type 0 lists provinces, 1 the chosen province's cities and 2 the zodiac signs; each list
		// is copied into a new List, and any other type keeps the previous contents. The row count
		// comes from nDesCount, not from the list itself.
		switch(type) {
		case 0:
			m_threeStringContents.stringContents = new List<string>(Singleton<PlayerInfoManger>.instance.strProvince);
			break;
		case 1:
			m_threeStringContents.stringContents = new List<string>(Singleton<PlayerInfoManger>.instance.chooseCity);
			break;
		case 2:
			m_threeStringContents.stringContents = new List<string>(Singleton<PlayerInfoManger>.instance.strZodiac);
			break;
		}
	}
	
	public void RefreshCloseThree() {
		m_threeStringContents.resourceGrid.Reset();
		m_threePanel.SetActive(false);
		// Resets the mask's localDepth after the picker is hidden and its grid cleared.
		PopupMask.instance.localDepth = 0;
	}
	
	/// <summary>
	/// Returns the view to a neutral state: photo tab checked, photo grid cleared, every tab panel
	/// hidden and no avatar shown.
	/// </summary>
	public void ResetInfo() {
		m_CheckBoxPhoto.isChecked = true;//默认选中为照片墙
		m_photoIntContents.resourceGrid.Reset();
		for(int i=0;i<m_checkBoxPanel.Length;i++){
			m_checkBoxPanel[i].SetActive(false);
		}
		m_RenderShow.avatar = null;
	}
	
	
	public void CreatePlayer(string selectName, string coupleName) {
		//1.先销毁旧的人物
		SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);
		// The main role is looked up by the nickname that common data marks as selected, not by
		// the selectName argument.
		string nickName = DataShortcut.M_CommonData.GetSelectNickName();
		//2.创建人物(创建两人时就不能是选中的人物了)
		RoleInfo roleInfo = DataShortcut.M_UserData.GetRoleInfoByNickName(nickName);
		RoleInfo coupleInfo = DataShortcut.M_UserData.GetRoleInfoByNickName(coupleName);
		// The old group is deleted before this, so only one role group exists at a time; the
		// couple role is created in the same call.
		m_RoleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRoles(roleInfo, coupleInfo, m_RoleShowRule, true);
		//3.挂接坐标系
		RoleShowHelper.Link(m_RoleGroup, m_RenderShow, m_RenderShowUINode);
	}
	



		




	#region 支持
	private void SelectPhoto( object content, Transform trans) {
		// The grid item's content is an int slot index; it is stored before branching because
		// AddPhoto and the delete path both read selectedItem.
		Singleton<SocialInfoManager>.instance.selectedItem = (int)content;
		// The tapped child's name picks the action: "AddButton" opens or adds a photo,
		// "CloseButton" raises a delete with that slot's URL, and any other child only updates the
		// selection.
		if(trans.name.Equals("AddButton")) {
			AddPhoto();
		} else if(trans.name.Equals("CloseButton")) {
			string serverURL = Singleton<SocialInfoManager>.instance[Singleton<SocialInfoManager>.instance.selectedItem].showPhotoURl;
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_ONCLICK_DEL_PHOTO, serverURL);
		}
	}
	//添加相片：选中的item有相片则全屏显示，否则调用拍照添加相片
	private void AddPhoto() {
		// A filled slot is shown full screen, loaded from the photo catalog prefix plus the slot's
		// URL; an empty slot starts the Android photo picker.
		if (Singleton<SocialInfoManager>.instance.isSelectItemHavePhoto ()) {
				SetGameObjectActive (m_fullPhotoPanel, true, string.Empty);
				StartCoroutine (LoadFullScreenPhoto (Singleton<SocialInfoManager>.instance.GetPhotoCatalog () + Singleton<SocialInfoManager>.instance [Singleton<SocialInfoManager>.instance.selectedItem].showPhotoURl));
		} else {

			// Marks that a social photo is being picked; OnTakePhotoSuccessHandler and imageEvent
			// do nothing unless this flag is set.
			Singleton<SocialInfoManager>.instance.isSelectSocialPhoto = true;
			// Gets the current Android activity through Unity's UnityPlayer class so the Java
			// helper can start from it.
			AndroidJavaObject himself = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
			// The static TakePhoto call receives the activity, a string argument, the temporary
			// photo path from the config and two values of 256.
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.takephoto.TakePhotoActivity");
			// 调用静态方法，传入图片保存到的绝对路径
			jc.CallStatic("TakePhoto", himself, "takeGet", Singleton<Config>.instance.photoTempPath, 256, 256);
			// Flags the client socket to keep running in the background while the picker is in
			// front, as the log line records.
			Singleton<ClientSocket>.instance.background = true;
			Singleton<LogManager>.instance.DebugLog("Socket Run in Background");

		}
	}
	private IEnumerator LoadFullScreenPhoto(string path) {
		// The using block disposes the request once the coroutine ends; if the load fails, nothing
		// is drawn and the full-screen panel stays open but empty.
		using (WWW www = new WWW(path)){
			yield return www;
			if(www.error == null) {
				Texture2D targetTxt = www.texture;
				int targetW = targetTxt.width;
				int targetH = targetTxt.height;
				
				// Walks up from the texture to the first ancestor with a UIRoot, or to the topmost
				// transform if none has one, to get the space in which the size is measured.
				Transform photo = m_fullPhotoTexture.transform;
				Transform root = photo;
				while(root.parent != null) {
					root = root.parent;
					if(root.GetComponent<UIRoot>() != null) {
						break;
					}
				}
				//确保UI计算后按照NGUITexture的size大小填充
				photo.localScale = new Vector3(targetW, targetH, photo.localScale.z);
				// The texture is first scaled to the picture's pixel size so that the measured
				// bounds reflect its real layout size under the root.
				Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(root, photo, true);
				// The smaller of the two screen-to-bounds ratios fits the whole picture on screen.
				// For example, a 1280x720 screen and 800x600 bounds give min(1.6, 1.2) = 1.2, so
				// the photo is scaled to 960x720.
				float zoom = Mathf.Min(Screen.width / bounds.size.x, Screen.height / bounds.size.y);
				photo.localScale = new Vector3(targetW*zoom, targetH*zoom, photo.localScale.z);
				m_fullPhotoTexture.mainTexture = targetTxt;
			}
		}
	}
	//读取照片墙的缩略图并刷新
	public void UpdatePhotoInfo() {
		// Starts one thumbnail load for each slot that has a URL; each load refreshes the grid
		// again when it finishes.
		for(int i = 0; i< Singleton<SocialInfoManager>.instance.PlayerPhotoCount; i++) {
			if(Singleton<SocialInfoManager>.instance[i].showPhotoURl != null) {
				string URL = Singleton<SocialInfoManager>.instance[i].showPhotoURl;
				// Thumbnails sit next to the full files with "_s" before the extension, so
				// "abc.txt" is read as "abc_s.txt"; every ".txt" in the URL is replaced, not only
				// the last one.
				URL = URL.Replace(".txt", "_s.txt");
				StartCoroutine(LoadSocialPhoto(Singleton<SocialInfoManager>.instance.GetPhotoCatalog()+URL, false, true, i));
			}
		}
		// Refreshes at once so the grid shows its slots before any texture arrives.
		RefreshPhoto();
	}
	//照片墙图片读取完毕，获取texture
	private IEnumerator LoadSocialPhoto(string path, bool isAddPhoto, bool isSmall, int index) {
		// Three modes. When isAddPhoto is false, the texture is stored at index. When it is true
		// with isSmall, the picked thumbnail is shown, uploaded and followed by the full image.
		// When it is true without isSmall, the full image is only uploaded.
		using (WWW www = new WWW(path)){
			
			yield return www;
			if(www.error == null) {
				// In add mode, index is not used; the slot is always selectedItem.
				if(isAddPhoto) {
					if(isSmall) {
						Singleton<SocialInfoManager>.instance[Singleton<SocialInfoManager>.instance.selectedItem].photoTexture = www.texture;
						//这行代码，避免打开流程顺序的情况下，不会刷新定义的头像
						Singleton<SocialInfoManager>.instance.ShowPhoto(Singleton<SocialInfoManager>.instance.selectedItem, m_uploadPhotoName+".txt");
						RefreshPhoto();
					}
				} else {
					// Refresh mode stores the texture in slot index and redraws the grid.
					Singleton<SocialInfoManager>.instance[index].photoTexture = www.texture;
					RefreshPhoto();
				}
				// Any successful load, including a plain thumbnail refresh, clears the picking
				// flag; a failed load leaves it set.
				Singleton<SocialInfoManager>.instance.isSelectSocialPhoto = false;
				if(isAddPhoto) {
					if(isSmall) {
						// The thumbnail bytes are uploaded as m_uploadPhotoName plus "_s.txt", and
						// the full image is then loaded from TargetPhotoURL plus ".jpg" in the
						// non-small add mode, which uploads it as m_uploadPhotoName plus ".txt".
						Singleton<SocialInfoManager>.instance.Upload_Request(www.bytes, Singleton<SocialInfoManager>.instance.GetPhotoCatalogWithOutSlash(), m_uploadPhotoName+"_s.txt");
						StartCoroutine(LoadSocialPhoto(Singleton<SocialInfoManager>.instance.TargetPhotoURL+".jpg", true, false, Singleton<SocialInfoManager>.instance.selectedItem));
					} else {
						//添加大图片
						Singleton<SocialInfoManager>.instance.Upload_Request(www.bytes, Singleton<SocialInfoManager>.instance.GetPhotoCatalogWithOutSlash(), m_uploadPhotoName+".txt");						
					}
				}
			} else {
				// On failure, both the path and the error are logged, and no texture is stored or
				// uploaded.
				Singleton<LogManager>.instance.DebugLogError( "add photo path ===  " + path );
				Singleton<LogManager>.instance.DebugLogError("add photo error ===  "+www.error);
			}
		}
	}
	/// <summary>
	/// Acts only while a social photo is being picked. It names the upload from the local clock to
	/// the second and raises the photo-change event with that name plus ".txt"; the name has to be
	/// set here before LoadSocialPhoto() uploads anything under it.
	/// </summary>
	public void imageEvent() {
		// android处理图片完成，安卓发消息到UNITY，触发UNITY上传图片
		if (Singleton<SocialInfoManager>.instance.isSelectSocialPhoto) {
			//如果是选择图片，这里上传图片
			m_uploadPhotoName = System.DateTime.Now.ToString("yyyyMMddHHmmss");
			//添加UNITY端的图片临时存储地址和命名逻辑
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_PHOTO_CHANGE, m_uploadPhotoName+".txt");
		}
	}
	/// <summary>
	/// Hides the panel, drops the texture reference and restores unit scale on the texture.
	/// </summary>
	private void CloseFullScreenPhoto() {
		SetGameObjectActive(m_fullPhotoPanel, false, string.Empty);
		m_fullPhotoTexture.mainTexture = null;
		m_fullPhotoTexture.transform.localScale = new Vector3(1, 1, 1);
	}
	//弹出框
	public void RefreshPromptDialog( LanguageKey key ) {
		// Passes the language key straight to the prompt, unlike the other prompts here, which
		// look the text up first.
		PromptDlg.getInstance.initSimple(key, -250f);
	}
	
	//选择图片成功接受的消息
	private void OnTakePhotoSuccessHandler(string json) {
		// The JSON argument is not read; the picked picture is expected at a fixed file under
		// persistentDataPath.
		if (Singleton<SocialInfoManager>.instance.isSelectSocialPhoto) {
			// The base has no extension: LoadSocialPhoto() appends "_s.jpg" for the thumbnail, and
			// the chained load appends ".jpg", so the files read are targetPhoto_s.jpg and
			// targetPhoto.jpg.
			Singleton<SocialInfoManager>.instance.TargetPhotoURL = "file:///" + Application.persistentDataPath + "/" + "targetPhoto";
			imageEvent();
		}
	}

	/// <summary>
	/// Resets the manager's upload counter and starts the add chain with the thumbnail for the
	/// selected slot.
	/// </summary>
	public void LoadSocialPhoto() {
		Singleton<SocialInfoManager>.instance.uploadPhotoCount = 0;
		StartCoroutine(LoadSocialPhoto(Singleton<SocialInfoManager>.instance.TargetPhotoURL + "_s.jpg", true, true, Singleton<SocialInfoManager>.instance.selectedItem));
	}

	//上传头像或者语音个性签名失败
	public void UploadDataFail(int uploadType) {
		// Type 1 only shows the voice-signature error. Type 2 first resets the selected photo slot
		// and then shows the photo error. Other types do nothing.
		if( uploadType == 1) {
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.SOCIAL_INFO_VOICE_SIGN_ERR1],-250f);
		} else if(uploadType == 2) {
			Singleton<SocialInfoManager>.instance.ResetPhoto(Singleton<SocialInfoManager>.instance.selectedItem);
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.SOCIAL_INFO_PHOTO_ERR1],-250f);
		}
	}
	//刷新我的头像，右上角头像
	public void updataIcon() {
		// Always shows the local player's head, whoever's profile is open.
		UserDetail myDetail = DataShortcut.GetMyDatail();
			UIPhoto photo = m_HeadPic.GetComponent<UIPhoto>();
			photo.textureName = myDetail.strHeadTime;
	}
	//关闭裁切头像窗口
	public void CutWindowsClose()
	{
		// Closing is delegated entirely to the crop controller.
		PicCutController.getSenglen().OnPopupClose();
	}
	//关闭拍照窗口
	public void CameraClose()
	{
		// The file browser closes at once, while the camera teardown waits in CameraClose2.
		FileBrowser.GetInstance().OnPopupClose();
		StartCoroutine(CameraClose2());
	}
	IEnumerator CameraClose2()
	{
		// Yielding an int waits one frame before the camera controller is destroyed and closed,
		// and only if an instance exists.
		yield return 1;
		if(CamController.GetInstance()!=null)
		{
			CamController.GetInstance().myDestroy();
			CamController.GetInstance().OnPopupClose();
		}
	}
	#endregion
}
