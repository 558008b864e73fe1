using System.Collections.Generic;

/// <summary>
/// The profile's social messages (OTHER_BASE): city, zodiac and signature edits, tease, and the
/// photo wall. Each reply raises its PLAYERINFO_* event with the result code.
/// </summary>
public static class PlayerInfoMessage
{
	private static void Send(OTHER_BASE minor, params object[] objects)
	{
		Singleton<ClientSocket>.instance.SendMessage((int)Major.OTHER_BASE, (int)minor, objects);
	}

	private static void Trigger(GameEvent gameEvent, params object[] objs)
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gameEvent, objs);
	}

	/// <summary>Photo names come joined by '/'.</summary>
	private static List<string> SplitPhotos(string photos)
	{
		var list = new List<string>();
		foreach (string photo in photos.Split('/'))
		{
			if (!string.IsNullOrEmpty(photo)) list.Add(photo);
		}
		return list;
	}

	#region 请求
	//拉取社交信息 [cstring: nickname]
	public static void OnUserSocialInfoReq(string nickname)
	{
		Send(OTHER_BASE.USER_SOCIAL_INFO_REQ, nickname);
	}

	//撩拨 [int: userIndex]
	public static void OnTeaseReq(int userIndex)
	{
		Send(OTHER_BASE.TEASE_REQ, userIndex);
	}

	//设置星座 [cstring: zodiac]
	public static void OnUserSetZodiacReq(string zodiac)
	{
		Send(OTHER_BASE.XG_USER_SET_ZODIAC_REQ, zodiac);
	}

	//设置所在地 [cstring: province] [cstring: city]
	public static void OnUserSetCityReq(string province, string city)
	{
		Send(OTHER_BASE.XG_USER_SET_CITY_REQ, province, city);
	}

	//设置个性签名 [cstring: sign]
	public static void OnUserSetSignReq(string sign)
	{
		Send(OTHER_BASE.XG_USER_SET_SIGN_REQ, sign);
	}

	//删除照片 [cstring: photo]
	public static void OnDeletePhotoReq(string photo)
	{
		Send(OTHER_BASE.DELETE_PHOTO_REQ, photo);
	}

	//更新照片墙 [cstring: nickname]
	public static void OnUpdateSocialPhotoReq(string nickname)
	{
		Send(OTHER_BASE.UPDATE_SOCIAL_PHOTO_REQ, nickname);
	}

	//添加照片 [cstring: photo]
	public static void OnAddPhotoReq(string photo)
	{
		Send(OTHER_BASE.ADD_PHOTO_REQ, photo);
	}
	#endregion

	#region 回复
	/// <summary>[int: result]; the view applies the value only on 0.</summary>
	public static void OnUserSetZodiacAck(Message msg)
	{
		OnSetAck(msg, GameEvent.PLAYERINFO_SET_ZODIAC_ACK);
	}

	public static void OnUserSetCityAck(Message msg)
	{
		OnSetAck(msg, GameEvent.PLAYERINFO_SET_CITY_ACK);
	}

	public static void OnUserSetSignAck(Message msg)
	{
		OnSetAck(msg, GameEvent.PLAYERINFO_SER_SIGN_ACK);
	}

	private static void OnSetAck(Message msg, GameEvent gameEvent)
	{
		msg.Clear();
		int result = 0;
		msg.Pop(ref result);
		if (result == 0)
		{
			Trigger(gameEvent, result);
		}
		else
		{
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.DATE_ERROR], -250f);
		}
	}

	/// <summary>[int: result] [int: reward]</summary>
	public static void OnTeaseAck(Message msg)
	{
		msg.Clear();
		int result = 0;
		int reward = 0;
		msg.Pop(ref result).Pop(ref reward);
		Trigger(GameEvent.PLAYERINFO_TEASE_ACK, reward, result);
	}

	/// <summary>
	/// [int: result] [cstring: nickname] [cstring: userID] [byte: vip] [cstring: province]
	/// [cstring: city] [cstring: voice] [cstring: photos joined by '/']. Your own wall has the slots
	/// of your VIP level, another player's only his photos.
	/// </summary>
	public static void OnUserSocialInfoAck(Message msg)
	{
		msg.Clear();
		int result = 0;
		msg.Pop(ref result);
		if (result != 0) return;

		string nickname = string.Empty;
		string userID = string.Empty;
		byte vip = 0;
		string province = string.Empty;
		string city = string.Empty;
		string voice = string.Empty;
		string photos = string.Empty;
		msg.Pop(ref nickname).Pop(ref userID).Pop(ref vip).Pop(ref province).Pop(ref city).Pop(ref voice).Pop(ref photos);

		SocialInfoManager social = Singleton<SocialInfoManager>.instance;
		social.TargetUserID = userID;
		social.isPlayerIsMine = nickname == DataShortcut.GetMyDatail().M_NickName;
		social.PlayerVIPLevel = vip;
		social.PlayerProvince = province;
		social.PlayerCity = city;
		social.PlayerVoice = voice;
		social.PlayerPhotoUrl = SplitPhotos(photos);
		social.PlayerPhotoCount = social.PlayerPhotoUrl.Count;
		social.initSocialPhoto();

		Trigger(GameEvent.PLAYERINFO_USER_SOCIALINFO_ACK);
	}

	/// <summary>[int: result]</summary>
	public static void OnDeletePhotoAck(Message msg)
	{
		Trigger(GameEvent.PLAYERINFO_DEL_PHOTO_ACK, PopResult(msg));
	}

	/// <summary>[int: result]</summary>
	public static void OnAddPhotoAck(Message msg)
	{
		Trigger(GameEvent.PLAYERINFO_ADD_PHOTO_ACK, PopResult(msg));
	}

	/// <summary>[int: result] [cstring: photos joined by '/']</summary>
	public static void OnUpdateSocialPhotoAck(Message msg)
	{
		int result = PopResult(msg);
		if (result == 0)
		{
			string photos = string.Empty;
			msg.Pop(ref photos);
			SocialInfoManager social = Singleton<SocialInfoManager>.instance;
			social.PlayerPhotoUrl = SplitPhotos(photos);
			social.PlayerPhotoCount = social.PlayerPhotoUrl.Count;
			social.initSocialPhoto();
		}
		Trigger(GameEvent.PLAYERINFO_UPDATE_PHOTO, result);
	}

	/// <summary>[int: result]</summary>
	public static void OnUploadPhotoFinishAck(Message msg)
	{
		Trigger(GameEvent.PLAYERINFO_UPDATE_PHOTO_FINISH, PopResult(msg));
	}

	private static int PopResult(Message msg)
	{
		msg.Clear();
		int result = 0;
		msg.Pop(ref result);
		return result;
	}
	#endregion
}
