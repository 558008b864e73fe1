/// <summary>
/// Sends social-list requests over ClientSocket and parses the matching replies into the shared
/// SocialData. Each reply handler reads fields from the Message in a fixed order with chained Pop
/// calls, builds a SocialInformation per entry and stores it under the nickname. It then raises a
/// GameEvent so listeners can read the data. The friend list is paged: the request resets the page
/// to 1 and clears stored entries, and the reply requests the next page while its flag is 1 and its
/// page matches. Add and remove replies show a localized prompt for the result codes they know.
/// </summary>
public class SocialMessage
{
	#region 好友列表请求
	public static void XG_FRIENDLIST_REQ()
	{
		// Order matters: the page is set to 1 and old entries are cleared before the first
		// request, so the paged replies add to an empty list.
		SocialData data = DataShortcut.M_SocialData;
		data.SetPage(1);
		data.ClearSocialInformation();
		data.SetSocialType(SocialData.SocialType.Friend);
		M_FriendLisReq(data.GetPage());
	}
	private static void M_FriendLisReq(int page)
	{
		// The page number is sent as the payload after the two fixed message codes.
		Singleton<ClientSocket>.instance.SendMessage(700, 21, page);
	}
	

	#endregion

	#region 好友列表响应
	public static void XG_FRIENDLIST_ACK(Message msg)
	{
		byte result = 0;
		// Any nonzero result skips everything below, so no entries are stored, no event is raised
		// and no further page is requested.
		msg.Pop(ref result);

		if (result == 0)
		{
			byte isNeckAck = 0;
			int page = 0;
			int friendCount = 0;
			// Header order is flag, page, count; the flag decides whether another page is
			// requested.
			msg.Pop(ref isNeckAck).Pop(ref page).Pop(ref friendCount);
			
			SocialData data = DataShortcut.M_SocialData;
			for (int i = 0; i != friendCount; i++)
			{
				int userIndex = 0;
				string nickName = string.Empty;
				byte sex = 0;
				ushort level = 0;
				// The initial 1 is always overwritten by the pop below.
				byte state = 1;
				byte byNumberVip = 0;
				byte byVip = 0;
				string familyName = string.Empty;
				string headString = string.Empty;
				string cityName = string.Empty;
				string xingzuo = string.Empty;
				byte couple=0;
				// Fields must be popped in exactly the order the reply is written in; a different
				// order or type misreads every later field.
				msg.Pop(ref userIndex).Pop(ref nickName).Pop(ref sex).Pop(ref level).Pop(ref state).Pop(ref byNumberVip).Pop(ref byVip).Pop(ref familyName).Pop(ref headString).Pop(ref cityName).Pop(ref xingzuo).Pop(ref couple);
				SocialInformation information = new SocialInformation();

				information.nickName = nickName;
				information.userIndex = userIndex;
				information.sex = sex;
				information.level = level;
				information.state = state;
				information.byNumberVip=byNumberVip;
				information.byVip=byVip;
				information.familyName = familyName;
				information.headString = headString;
				information.cityName = cityName;
				information.xingzuo = xingzuo;
				information.couple = couple;
				
				data.AddSocialInformation(nickName, information);
			}

			// A reply for a page other than the stored one requests nothing more. For example,
			// stored page 2 and reply page 2 with flag 1 sets page 3 and requests it.
			if(isNeckAck == 1 && data.GetPage() == page)
			{
					data.SetPage(++page);
					M_FriendLisReq(data.GetPage());
			}
			else
			{
				// Runs only on the last page: sorts, calls AcceptChanges, then raises
				// SOCIAL_FRIEND_ACK.
				data.GetSocialInformationFriendSort();
				Singleton<SocialDataCollection>.instance.AcceptChanges();
				Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_FRIEND_ACK);
			}

			
		}
	}
	#endregion

	#region 全部玩家列表请求
	public static void XG_USERLIST_REQ(int sex)
	{
		// Sends the sex value as the only payload.
		Singleton<ClientSocket>.instance.SendMessage(700, 12, sex);
	}
	#endregion

	#region 全部玩家列表响应
	public static void XG_USERLIST_ACK(Message msg)
	{
		msg.Clear();
		int iCount = 0;
		byte isNeckAck = 0;
		// This reply puts the count before the more-pages flag, the reverse of the friend-list
		// reply.
		msg.Pop(ref iCount).Pop(ref isNeckAck);

		SocialData data = DataShortcut.M_SocialData;
		UserDetail userDetail = DataShortcut.GetMyDatail();

		for (int i = 0; i < iCount; i++)
		{

			string nickName = string.Empty;
			byte sex = 0;
			ushort level = 0;
			byte byNumberVip = 0;
			byte byVip = 0;
			int userIndex = 0;
			string headString = string.Empty;
			string cityName = string.Empty;
			string xingzuo = string.Empty;
			byte couple = 0;
			msg.Pop(ref nickName).Pop(ref level).Pop(ref sex).Pop(ref byNumberVip).Pop(ref byVip).Pop(ref userIndex).Pop(ref headString).Pop(ref cityName).Pop(ref xingzuo).Pop(ref couple);

			// The player's own entry, matched by nickname against GetMyDatail, is skipped.
			if (userDetail.M_NickName!= nickName)
			{
				SocialInformation information = new SocialInformation();
				information.nickName = nickName;
				information.userIndex = userIndex;
				information.sex = sex;
				information.level = level;
				// This reply has no state field, so every entry is stored with state 1.
				information.state = 1;
				information.byNumberVip=byNumberVip;
				information.byVip=byVip;
				information.headString = headString;
				information.cityName = cityName;
				information.xingzuo = xingzuo;
				information.couple=couple;
				data.AddSocialInformation(nickName, information);
			}
		}

		// The event fires only when the flag is 0; with flag 1 the entries are added and this
		// handler sends no request of its own.
		if (isNeckAck == 0)
		{
			data.GetSocialInformationSortByNumberVip();
			// The event follows the social type stored in SocialData; any other type raises no
			// event.
			switch (data.GetSocialType())
			{
				case SocialData.SocialType.All:
					Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_ALL_ACK);
					break;
				case SocialData.SocialType.Male:
					Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_MALE_ACK);
					break;
				case SocialData.SocialType.Female:
					Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_FEMALE_ACK);
					break;
			}
		}
		
	}
	#endregion


	#region 推荐好友列表请求
	public static void RECOMMEND_FRIEND_LIST_REQ()
	{
		Singleton<ClientSocket>.instance.SendMessage(5000, 44);
	}
	#endregion

	#region 推荐好友列表响应
	public static void RECOMMEND_FRIEND_LIST_ACK(Message msg)
	{
		msg.Clear();
		int iCount = 0;
		msg.Pop(ref iCount);
		SocialData data = DataShortcut.M_SocialData;
		for (int i = 0; i != iCount; i++)
		{
			int userIndex = 0;
			string headString = string.Empty;
			string nickName = string.Empty;
			byte sex = 0;
			float latitude = 0.0f;
			float longitude = 0.0f;
			int vip = 0;
			int dujie = 0;
			string cityName = string.Empty;
			string xingzuo = string.Empty;
			byte couple=0;
			// Latitude and longitude are read only in this reply and are stored on the entry.
			msg.Pop(ref userIndex).Pop(ref headString).Pop(ref nickName).Pop(ref sex).Pop(ref latitude).Pop(ref longitude).Pop(ref vip).Pop(ref dujie).Pop(ref cityName).Pop(ref xingzuo).Pop(ref couple);
			SocialInformation information = new SocialInformation();
			information.nickName = nickName;
			information.userIndex = userIndex;
			information.sex = sex;
			information.state = 1;
			// The int vip and dujie values are narrowed to byte, so a value of 300 would be stored
			// as 44.
			information.byNumberVip = (byte)vip;
			information.byVip = (byte)dujie;
			information.headString = headString;
			information.cityName = cityName;
			information.xingzuo = xingzuo;
			information.couple = couple;
			information.latitude = latitude;
			information.longitude = longitude;
			data.AddSocialInformation(nickName, information);
		}
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_RECOMMEND_ACK);
	}
	#endregion


	#region 公会成员列表请求
	public static void FAMILY_GET_MEMBER_LIST_REQ()
	{
		// The family held by FamilyManager is sent as the payload.
		Singleton<ClientSocket>.instance.SendMessage(5500, 12, Singleton<FamilyManager>.instance.myFamily);
	}
	#endregion

	#region 公会成员列表响应
	public static void FAMILY_GET_MEMBER_LIST_ACK(Message msg)
	{
		msg.Clear();
		int family=0;
		msg.Pop(ref family);
		// Members are parsed only when the first value is zero; otherwise none are added, yet
		// SOCIAL_FAMILY_ACK still fires.
		if (family == 0)
		{
			int iFamilyID=0;
			byte byAuthority=0;
			byte byFunc=0;
			byte byDefend=0;
			int iLevel=0;
			string strName=string.Empty;
			int iFundTaday=0;
			byte byDissolveTime=0;
			int iNoticeCount=0;
			int iMemberCount=0;
			byte byState=0;
			int iPropertyCount=0;
			int iMemberListCount=0;

			// The family header fields are popped to move the read position to the member count;
			// none of them is stored.
			msg.Pop(ref iFamilyID).Pop(ref byAuthority).Pop(ref byFunc).Pop(ref byDefend).Pop(ref iLevel)
				.Pop(ref strName).Pop(ref iFundTaday).Pop(ref byDissolveTime).Pop(ref iNoticeCount).Pop(ref iMemberCount)
				.Pop(ref byState).Pop(ref iPropertyCount).Pop(ref iMemberListCount);
			SocialData data = DataShortcut.M_SocialData;
			for (int i = 0; i < iMemberListCount; i++)
			{
				byte byMemberAuthority = 0;
				byte byMemberStaff = 0;
				byte byMemberSex = 0;
				int iMemberIndex = 0; 
				string strMemberName = string.Empty;
				int iMemberOffer = 0;
				byte byMemberVip = 0;
				int dwMemberLastOnlineTime = 0;
				int dwMemberLastOptTime = 0;
				byte byMemberState = 0;
				int iPacketOffer = 0;
				// Member fields come in a different order from the other replies, with the vip
				// byte first.
				msg.Pop(ref byMemberVip).Pop(ref byMemberAuthority).Pop(ref byMemberStaff).Pop(ref iMemberIndex).Pop(ref strMemberName)
					.Pop(ref iMemberOffer).Pop(ref byMemberState).Pop(ref dwMemberLastOnlineTime).Pop(ref dwMemberLastOptTime)
					.Pop(ref byMemberSex).Pop(ref iPacketOffer);
				SocialInformation information = new SocialInformation();
				information.nickName = strMemberName;
				information.userIndex = iMemberIndex;
				information.sex = byMemberSex;
				information.state = 1;
				information.byNumberVip = byMemberVip;
				// For family members the authority byte is stored in byVip.
				information.byVip = byMemberAuthority;
				data.AddSocialInformation(strMemberName, information);
			}
		}
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_FAMILY_ACK);
	}
	#endregion


	#region 关注列表请求
	public static void XG_FRIEND_APPLY_LIST_REQ()
	{
		Singleton<ClientSocket>.instance.SendMessage(5000, 22);
	}
	#endregion

	#region 关注列表响应
	public static void XG_FRIEND_APPLY_LIST_ACK(Message msg)
	{
		msg.Clear();

		int result = 0;
		msg.Pop(ref result);
		// On a nonzero result the list is left untouched, yet SOCIAL_ATTENTION_ACK is still
		// raised.
		if (result == 0)
		{
			int iCount = 0;
			msg.Pop(ref iCount);
			SocialData data = DataShortcut.M_SocialData;
			for (int i = 0; i < iCount; i++)
			{
				int iIndex = 0;
				string strName = string.Empty;
				byte bySex = 0;
				int vipNumber = 0;
				byte byVip = 0;
				byte byAuthority = 0;
				string strHead = string.Empty;
				string cityName = string.Empty;
				string xingzuo = string.Empty;
				byte couple = 0;
				msg.Pop(ref iIndex).Pop(ref strName).Pop(ref bySex).Pop(ref vipNumber).Pop(ref byVip).Pop(ref byAuthority)
					.Pop(ref strHead).Pop(ref cityName).Pop(ref xingzuo).Pop(ref couple);
				SocialInformation information = new SocialInformation();
				information.nickName = strName;
				information.userIndex = iIndex;
				information.sex = bySex;
				information.state = 1;
				// byNumberVip takes the byVip byte and byVip takes the authority byte, mirroring
				// the family reply.
				information.byNumberVip = byVip;
				information.byVip = byAuthority;
				information.headString = strHead;
				information.cityName = cityName;
				information.xingzuo = xingzuo;
				information.couple = couple;
				data.AddSocialInformation(strName, information);
			}
		}
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_ATTENTION_ACK);
	}
	#endregion

	#region 添加好友请求
	public static void XG_FRIENDADD_REQ(string nickName)
	{
		// Targets the player by nickname, not by index.
		Singleton<ClientSocket>.instance.SendMessage(700, 23, nickName);
	}
	#endregion

	#region 添加好友响应
	public static void XG_FRIENDADD_ACK(Message msg)
	{
		msg.Clear();
		string strIndex = string.Empty;
		int result = 0;
		// The reply echoes the nickname first, then the result code.
		msg.Pop(ref strIndex).Pop(ref result);
        if (result == 0)
		{
			SocialData data = DataShortcut.M_SocialData;
			SocialInformation information = new SocialInformation();
			// On success an empty SocialInformation is stored; only its nickname key is set.
			data.AddSocialInformation(strIndex, information);
			// The prompt places the nickname between two localized strings.
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_286] + strIndex + UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_287], -250f);
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ADD_FRIEND_ACK, strIndex);
		}
		
		// A separate if chain: result 0 was handled above, and codes above 7 show no prompt.
		if(result == 1)
		{
			//您已经关注,不可重复添加。
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_288], -250f);
		}
		else if (result == 2)
		{
			//您已达关注上限.
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_289], -250f);
		}
		else if (result == 3)
		{
			//您已达好友上限.
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_290], -250f);
		}
		else if (result == 4)
		{
			//该玩家已达好友上限.
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_291], -250f);
		}
		else if (result == 5)
		{
			//该玩家在黑名单内,无法添加.
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_292], -250f);
		}
		else if (result == 6)
		{
			//您在他的黑名单内,无法添加.
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_293], -250f);
		}
		else if (result == 7)
		{
			//无此玩家
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_294], -250f);
		}
		
	}
	#endregion

	#region 删除好友请求
	public static void XG_FRIENDDEL_REQ(string nickName)
	{
		// Sent by nickname, like the add request.
		Singleton<ClientSocket>.instance.SendMessage(700, 25, nickName);
	}
	#endregion

	#region 删除好友响应
	public static void XG_FRIENDDEL_ACK(Message msg)
	{
		msg.Clear();
		string strIndex = string.Empty;
		int result = 0;
		msg.Pop(ref strIndex).Pop(ref result);
		if (result == 0)
		{
			SocialData data = DataShortcut.M_SocialData;
			// Removal is by nickname key; on success the removed name is passed with
			// DEL_FRIEND_ACK.
			data.RemoveSocialInformation(strIndex);
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_295] + strIndex + UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_296], -250f);
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.DEL_FRIEND_ACK, strIndex);
		}
		
		// Results 1 to 3 each show their own prompt; other nonzero codes show nothing.
		if(result == 1)
		{
			//他不是您的好友.
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_297], -250f);
		}
		else if (result == 2)
		{
			//时间未到.
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_298], -250f);
		}
		else if (result == 3)
		{
			//无此玩家
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_299], -250f);
		}
	}
	#endregion


}
