/// <summary>
/// Requests and replies about players: the own role (700/XG_CHARINFO), another player's detail
/// (700/XG_USERDETAIL), babies (16000/BB_BABY_INFO, BB_AVATAR_INFO), couple value and head picture
/// notices. Replies are stored in GameUserData and announced with the events the controls wait on.
///
/// A user detail is written as: cstring userId, int userIndex, cstring nickname, byte sex,
/// ushort level, int lvExp, int goldCash, int diamondCash, int memberLevel, int vipLevel,
/// cstring headTime, cstring signature, cstring constellation, int charmGB, int charmMB,
/// int allStar, int avatarStar, int avatarStarRank, byte charmLv, byte coupleState,
/// ushort coupleLevel, byte ringLevel, int coupleValue, cstring coupleName, byte hasFamily,
/// int familyId, cstring familyName, byte familyLevel, ushort planetId, ushort channelId,
/// byte itemCount, then itemCount times (int itemCode, int quality).
/// A baby is written as: byte hasBaby, and when 1: int type, cstring userName, byte gender,
/// int exp, cstring babyName, int changeNameTimes, byte isHide, byte itemCount, itemCount times
/// int itemCode.
/// </summary>
public static class UserMessage
{
    private static GameUserData UserData
    {
        get { return SingletonBehaviour<GameMainControl>.instance.GetGameData().GetUserData(); }
    }

    private static void TriggerEvent(GameEvent gameEvent, params object[] args)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gameEvent, args);
    }

    public static void XG_CHARINFO_REQ()
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.XG_BASE, (int)XG_BASE.XG_CHARINFO_REQ);
    }

    public static void XG_USERDETAIL_REQ(string nickName)
    {
        UserData.RequestUserDetail(nickName);
    }

    public static void BB_AVATAR_INFO_REQ(string nickName)
    {
        UserData.RequestBabyDetail(nickName);
    }

    public static void BabyInfoReq()
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.BABY_BASE, (int)BABY_BASE.BB_BABY_INFO_REQ);
    }

    /// <summary>
    /// The own role: byte hasRole, and when 1 the user detail, whose family FamilyManager takes.
    /// Raises MSG_CHARINFO_ACK(hasRole).
    /// </summary>
    public static void MSG_CHARINFO_ACK(Message msg)
    {
        msg.Clear();
        byte hasRole = 0;
        msg.Pop(ref hasRole);
        if (hasRole == 1)
        {
            UserDetail detail = PopUserDetail(msg);
            UserData.InitMyDetail(detail);
            Singleton<FamilyManager>.instance.hasFamily = detail.GetFamilyState();
            Singleton<FamilyManager>.instance.myFamily = detail.GetFamilyID();
            UserData.AddUserDetail(detail);
        }
        TriggerEvent(GameEvent.MSG_CHARINFO_ACK, hasRole);
    }

    /// <summary>
    /// Another player's detail. The selected player's (the profile's) nickname, planet and channel
    /// go to ChaseRoomData, where the profile shows them and its channel button goes from, room
    /// unknown (-1). Raises MSG_USERDETAIL_ACK(0).
    /// </summary>
    public static void MSG_XG_USERDETAIL_ACK(Message msg)
    {
        msg.Clear();
        UserDetail detail = PopUserDetail(msg);
        UserData.AddUserDetail(detail);
        if (detail.M_NickName == DataShortcut.M_CommonData.GetSelectNickName())
        {
            DataShortcut.M_ChaseRoomData.M_playerNickName = detail.M_NickName;
            DataShortcut.M_ChaseRoomData.UpdateChaseRoomAck(detail.GetChannelID(), detail.GetPlanetID(), -1, false);
        }
        TriggerEvent(GameEvent.MSG_USERDETAIL_ACK, 0);
    }

    /// <summary>
    /// The own baby. Raises MSG_BABYAVATARINFO_ACK(0), then BABY_MSG_BABYINFO_ACK for the baby entry.
    /// </summary>
    public static void BabyInfoAck(Message msg)
    {
        msg.Clear();
        BabyDetail baby = PopBabyDetail(msg);
        if (baby != null)
        {
            UserData.SetBabyDetail(baby);
        }
        UserData.AddBabyDetails(DataShortcut.GetMyDatail().M_NickName, baby);
        TriggerEvent(GameEvent.MSG_BABYAVATARINFO_ACK, 0);
        TriggerEvent(GameEvent.BABY_MSG_BABYINFO_ACK);
    }

    /// <summary>
    /// A player's baby: cstring nickname, then the baby. Raises MSG_BABYAVATARINFO_ACK(0).
    /// </summary>
    public static void BabyAvatarInfoAck(Message msg)
    {
        msg.Clear();
        string nickName = string.Empty;
        msg.Pop(ref nickName);
        UserData.AddBabyDetails(nickName, PopBabyDetail(msg));
        TriggerEvent(GameEvent.MSG_BABYAVATARINFO_ACK, 0);
    }

    /// <summary>
    /// The own couple value changed: ushort coupleLevel, int current, int previous level's,
    /// int next level's. Raises MARRIAGE_REFRESH_COUPLE_VALUE.
    /// </summary>
    public static void RefreshUserCoupleValue(Message msg)
    {
        msg.Clear();
        ushort coupleLevel = 0;
        int current = 0;
        int previous = 0;
        int next = 0;
        msg.Pop(ref coupleLevel).Pop(ref current).Pop(ref previous).Pop(ref next);
        DataShortcut.GetMyDatail().RefreshCoupleValue(coupleLevel, current, previous, next);
        TriggerEvent(GameEvent.MARRIAGE_REFRESH_COUPLE_VALUE);
    }

    /// <summary>
    /// A player set a new head picture: int userIndex, cstring headTime. The known detail takes
    /// it and the picture is fetched.
    /// </summary>
    public static void OnOtherSetHeadAck(Message msg)
    {
        msg.Clear();
        int userIndex = 0;
        string headTime = string.Empty;
        msg.Pop(ref userIndex).Pop(ref headTime);
        UserDetail detail = UserData.GetUserDetailByUserIndex(userIndex);
        if (detail != null)
        {
            detail.strHeadTime = headTime;
        }
        iconSpriteInit.onlyDown(headTime, userIndex);
    }

    internal static UserDetail PopUserDetail(Message msg)
    {
        UserDetail detail = new UserDetail();
        string nickName = string.Empty, signature = string.Empty, constellation = string.Empty, familyName = string.Empty;
        byte sex = 0, coupleState = 0, ringLevel = 0, hasFamily = 0, familyLevel = 0, itemCount = 0;
        ushort level = 0, coupleLevel = 0, planetId = 0, channelId = 0;
        int lvExp = 0, goldCash = 0, diamondCash = 0, memberLevel = 0, vipLevel = 0;
        int charmGB = 0, charmMB = 0, allStar = 0, avatarStar = 0, avatarStarRank = 0, coupleValue = 0, familyId = 0;

        msg.Pop(ref detail.strUserId).Pop(ref detail.userIndex).Pop(ref nickName).Pop(ref sex)
           .Pop(ref level).Pop(ref lvExp).Pop(ref goldCash).Pop(ref diamondCash).Pop(ref memberLevel).Pop(ref vipLevel)
           .Pop(ref detail.strHeadTime).Pop(ref signature).Pop(ref constellation)
           .Pop(ref charmGB).Pop(ref charmMB).Pop(ref allStar).Pop(ref avatarStar).Pop(ref avatarStarRank)
           .Pop(ref detail.byCharmLv).Pop(ref coupleState).Pop(ref coupleLevel).Pop(ref ringLevel).Pop(ref coupleValue)
           .Pop(ref detail.coupleName).Pop(ref hasFamily).Pop(ref familyId).Pop(ref familyName).Pop(ref familyLevel)
           .Pop(ref planetId).Pop(ref channelId).Pop(ref itemCount);

        detail.Init(sex, nickName);
        detail.SetLevel(level);
        detail.SetLvExp(lvExp);
        detail.SetGoldCash(goldCash);
        detail.SetDiamondCash(diamondCash);
        detail.SetMemberLevel(memberLevel);
        detail.SetVIPLevel(vipLevel);
        detail.SetBaseData(signature, constellation, lvExp, charmGB, charmMB, allStar, avatarStar, avatarStarRank);
        detail.SetCoupleData(coupleState, coupleLevel, ringLevel, coupleValue);
        detail.SetFamilyData(hasFamily == 1, familyId, familyName, familyLevel);
        detail.SetChannelInfo(planetId, channelId);
        for (int i = 0; i < itemCount; i++)
        {
            int itemCode = 0;
            int quality = 0;
            msg.Pop(ref itemCode).Pop(ref quality);
            detail.EquipItem(itemCode, quality);
        }
        return detail;
    }

    /// <summary>
    /// null when the player has no baby.
    /// </summary>
    internal static BabyDetail PopBabyDetail(Message msg)
    {
        byte hasBaby = 0;
        msg.Pop(ref hasBaby);
        if (hasBaby != 1)
        {
            return null;
        }

        BabyDetail baby = new BabyDetail();
        int type = 0, exp = 0, changeNameTimes = 0;
        string userName = string.Empty, babyName = string.Empty;
        byte gender = 0, isHide = 0, itemCount = 0;
        msg.Pop(ref type).Pop(ref userName).Pop(ref gender).Pop(ref exp).Pop(ref babyName).Pop(ref changeNameTimes).Pop(ref isHide).Pop(ref itemCount);
        baby.Init(type, userName, gender, exp, babyName, changeNameTimes, isHide);
        for (int i = 0; i < itemCount; i++)
        {
            int itemCode = 0;
            msg.Pop(ref itemCode);
            baby.AddItem(itemCode);
        }
        return baby;
    }
}
