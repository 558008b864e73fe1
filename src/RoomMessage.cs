/// <summary>
/// Room requests and replies: entering and leaving (RM_BASE), creating, renaming and inviting
/// (XG_BASE), the settings, ready and start (GX_BASE) and the battle teams (DW_MODE_BASE). Replies
/// are stored in RoomData, which raises the room events; the rest are raised here.
///
/// A room is written as: byte roomType, byte roomNum, cstring roomName, byte mode, byte masterSlot,
/// int mapID, byte mapRand, int songID, byte songRand, byte songStarLevel, byte roomLimit, then
/// roomLimit times a slot: byte slotState (SLOT_STATE), and for SLOT_USER a member.
/// A member is written as: byte ready, int blessing, byte team (255 none), byte revertDiff, the user
/// detail and the baby as UserMessage writes them.
/// </summary>
public static class RoomMessage
{
    private static void TriggerEvent(GameEvent gameEvent, params object[] args)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gameEvent, args);
    }

    private static void Send(Major major, int minor, params object[] args)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)major, minor, args);
    }

    #region requests
    public static void RM_INTO_REQ(int roomNum, string pwd)
    {
        Send(Major.RM_BASE, (int)RM_BASE.RM_INTO_REQ, roomNum, pwd);
    }

    public static void RM_OUTOF_REQ()
    {
        Send(Major.RM_BASE, (int)RM_BASE.RM_OUTOF_REQ);
    }

    public static void RM_ALLINFO_REQ()
    {
        Send(Major.RM_BASE, (int)RM_BASE.RM_ALLINFO_REQ);
    }

    public static void RM_SLOTCTRL_REQ(byte slot, SLOT_EVENT slotEvent)
    {
        Send(Major.RM_BASE, (int)RM_BASE.RM_SLOTCTRL_REQ, slot, (byte)slotEvent);
    }

    public static void RM_TALK_PATH_REQ()
    {
        Send(Major.RM_BASE, (int)RM_BASE.RM_TALK_PATH_REQ);
    }

    /// <summary>
    /// Switches between a seat and the watchers.
    /// </summary>
    public static void RM_CHANGE_STATE_REQ()
    {
        Send(Major.RM_BASE, (int)RM_BASE.RM_CHANGE_STATE_REQ);
    }

    public static void RM_INTO_REVERTMODE_REQ()
    {
        Send(Major.RM_BASE, (int)RM_BASE.RM_INTO_REVERTMODE_REQ);
    }

    public static void RM_CHANGE_REVERTMODE_REQ(int revertDiff)
    {
        Send(Major.RM_BASE, (int)RM_BASE.RM_CHANGE_REVERTMODE_REQ, (byte)revertDiff);
    }

    public static void RM_ONEYEAR_REWARD_REQ()
    {
        Send(Major.RM_BASE, (int)RM_BASE.RM_ONEYEAR_REWARD_REQ);
    }

    public static void RM_ONEYEAR_GET_REWARD_REQ()
    {
        Send(Major.RM_BASE, (int)RM_BASE.RM_ONEYEAR_GET_REWARD_REQ);
    }

    public static void XG_ROOMCREATE_REQ(string roomName, string pwd, ROOM_TYPE roomType)
    {
        Send(Major.XG_BASE, (int)XG_BASE.XG_ROOMCREATE_REQ, roomName, pwd, (byte)roomType);
    }

    public static void XG_ROOM_RENAME_REQ(string roomName, string pwd)
    {
        Send(Major.XG_BASE, (int)XG_BASE.XG_ROOM_RENAME_REQ, roomName, pwd);
    }

    public static void XG_INVITE_REQ(string nickName)
    {
        Send(Major.XG_BASE, (int)XG_BASE.XG_INVITE_REQ, nickName);
    }

    public static void GX_READY_REQ()
    {
        Send(Major.GX_BASE, (int)GX_BASE.GX_READY_REQ);
    }

    public static void GX_START_REQ()
    {
        Send(Major.GX_BASE, (int)GX_BASE.GX_START_REQ);
    }

    public static void GX_SELMAP_REQ(int mapID, byte isRand)
    {
        Send(Major.GX_BASE, (int)GX_BASE.GX_SELMAP_REQ, mapID, isRand);
    }

    public static void GX_SELMODE_REQ(byte mode)
    {
        Send(Major.GX_BASE, (int)GX_BASE.GX_SELMODE_REQ, mode);
    }

    public static void GX_SELMUSIC_REQ(int songID, byte randType)
    {
        Send(Major.GX_BASE, (int)GX_BASE.GX_SELMUSIC_REQ, songID, randType);
    }

    public static void GX_SONG_STAR_INFO_REQ()
    {
        Send(Major.GX_BASE, (int)GX_BASE.GX_SONG_STAR_INFO_REQ);
    }

    public static void GX_SONG_STAR_PRIZE_REQ(byte star)
    {
        Send(Major.GX_BASE, (int)GX_BASE.GX_SONG_STAR_PRIZE_REQ, star);
    }

    public static void DW_CHANGE_TEAM_REQ(int team)
    {
        Send(Major.DW_MODE_BASE, (int)DW_MODE_BASE.DW_CHANGE_TEAM_REQ, (byte)team);
    }
    #endregion

    #region entering and leaving
    /// <summary>
    /// The server has taken the join request; the room itself follows in RM_INTO_ACK.
    /// </summary>
    public static void RM_INTO_BEFORE_ACK(Message msg)
    {
        TriggerEvent(GameEvent.ROOM_INTO_BEFORE_ACK);
    }

    /// <summary>
    /// int result. 0: the room is created and RM_INTO_ACK follows; 1: only members may create this
    /// room; 2: the partner has already opened the wedding room, followed by int channel,
    /// int planet, int room, which the player then follows into.
    /// </summary>
    public static void MSG_ROOMCREATEOK_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 1)
        {
            TriggerEvent(GameEvent.ROOM_CREATE_ROOM_ONLY_MENBER);
        }
        else if (result == 2)
        {
            int channel = 0, planet = 0, room = 0;
            msg.Pop(ref channel).Pop(ref planet).Pop(ref room);
            // LoversControl reads planet, channel, room.
            TriggerEvent(GameEvent.WEDDING_ROOM_HAS_CREATED, planet, channel, room);
        }
    }

    /// <summary>
    /// int result, then on 0 the room. A wedding room opens the wedding scene, any other the room
    /// scene; a refusal shows STATE_LOBBY_RM_INTO_ACK_TIP&lt;result&gt;.
    /// </summary>
    public static void RM_INTO_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result != 0)
        {
            TriggerEvent(GameEvent.ROOM_INTO_BEFORE_ACK);
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["STATE_LOBBY_RM_INTO_ACK_TIP" + result]);
            return;
        }
        PopRoom(msg);
        GotoRoomScene();
    }

    /// <summary>
    /// The whole room again (asked for on the way back from a dance): int result, then on 0 the
    /// room.
    /// </summary>
    public static void RM_ALLINFO_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result != 0)
        {
            Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateLobby);
            return;
        }
        PopRoom(msg);
        GotoRoomScene();
    }

    private static void GotoRoomScene()
    {
        State state = DataShortcut.M_RoomData.M_RoomType == ROOM_TYPE.WEDDING ? State.StateWedding : State.StateRoom;
        if (Singleton<SwitchSceneManager>.instance.GetCurState() != state)
        {
            Singleton<SwitchSceneManager>.instance.GotoNextScene(state);
        }
    }

    private static void PopRoom(Message msg)
    {
        byte roomType = 0, roomNum = 0, mode = 0, masterSlot = 0, mapRand = 0, songRand = 0, songStarLevel = 0, roomLimit = 0;
        int mapID = 0, songID = 0;
        string roomName = string.Empty;
        msg.Pop(ref roomType).Pop(ref roomNum).Pop(ref roomName).Pop(ref mode).Pop(ref masterSlot)
           .Pop(ref mapID).Pop(ref mapRand).Pop(ref songID).Pop(ref songRand).Pop(ref songStarLevel).Pop(ref roomLimit);

        RoomData roomData = DataShortcut.M_RoomData;
        roomData.Reset();
        roomData.SetRoomBaseInfo(roomType, roomNum, roomName, mode);
        roomData.InitMyRoomCreateLimit();
        if (roomData.M_RoomType == ROOM_TYPE.WEDDING)
        {
            roomData.SetCurrentRoomLimit(roomLimit);
        }
        else
        {
            roomData.DefaultWacthList();
        }
        roomData.SetMasterSlot(masterSlot);
        roomData.SetMapInfo(mapID, mapRand);
        roomData.SetSongInfo(songID, songRand, songStarLevel);
        for (byte slot = 0; slot < roomLimit; slot++)
        {
            byte slotState = 0;
            msg.Pop(ref slotState);
            if (slotState == (byte)SLOT_STATE.SLOT_USER)
            {
                PopMember(msg, slot);
            }
            else
            {
                roomData.UpdateSlotState(slot, (SLOT_STATE)slotState);
            }
        }
        roomData.SetRoomMode(mode);
        Singleton<WacthDataCollection>.instance.AcceptChanges();
    }

    private static void PopMember(Message msg, byte slot)
    {
        byte ready = 0, team = 0, revertDiff = 0;
        int blessing = 0;
        msg.Pop(ref ready).Pop(ref blessing).Pop(ref team).Pop(ref revertDiff);
        UserDetail userDetail = UserMessage.PopUserDetail(msg);
        BabyDetail babyDetail = UserMessage.PopBabyDetail(msg);

        RoomData roomData = DataShortcut.M_RoomData;
        roomData.AddRoomUserData(slot, userDetail, ready, blessing);
        roomData.SetTeamData(userDetail.M_NickName, team == byte.MaxValue ? -1 : team);
        roomData.SetRevertData(userDetail.M_NickName, revertDiff);
        roomData.AddBabyDetail(babyDetail);
    }

    /// <summary>
    /// Another player came in: byte slot, then the member.
    /// </summary>
    public static void RM_INTO_BROADCAST_ACK(Message msg)
    {
        msg.Clear();
        byte slot = 0;
        msg.Pop(ref slot);
        PopMember(msg, slot);
        Singleton<WacthDataCollection>.instance.AcceptChanges();
        TriggerEvent(GameEvent.ROOM_REFRESH_WACTH_DATA);
        TriggerEvent(GameEvent.WEDDING_PLAYER_IN_OUT_TIPS, slot, (byte)0);
    }

    /// <summary>
    /// A player left: byte slot, byte masterSlot (the master after the leave).
    /// </summary>
    public static void RM_OUTOF_BROADCAST_ACK(Message msg)
    {
        msg.Clear();
        byte slot = 0, masterSlot = 0;
        msg.Pop(ref slot).Pop(ref masterSlot);
        RoomData roomData = DataShortcut.M_RoomData;
        // The tip reads the nickname, so it goes before the player is removed.
        TriggerEvent(GameEvent.WEDDING_PLAYER_IN_OUT_TIPS, slot, (byte)1);
        roomData.RemoveRole(slot);
        roomData.SetMasterSlot(masterSlot);
        Singleton<WacthDataCollection>.instance.AcceptChanges();
        TriggerEvent(GameEvent.ROOM_REFRESH_WACTH_DATA);
    }

    public static void RM_OUTOF_ACK(Message msg)
    {
        TriggerEvent(GameEvent.ROOM_OUTOF_ACK);
    }

    /// <summary>
    /// The master removed this player from the room.
    /// </summary>
    public static void RM_BAN_ACK(Message msg)
    {
        DataShortcut.M_RoomData.SetBan();
        TriggerEvent(GameEvent.ROOM_KICKOUT);
    }

    /// <summary>
    /// A slot was opened or closed: byte slot, byte slotState.
    /// </summary>
    public static void RM_SLOTCTRL_ACK(Message msg)
    {
        msg.Clear();
        byte slot = 0, slotState = 0;
        msg.Pop(ref slot).Pop(ref slotState);
        DataShortcut.M_RoomData.UpdateSlotState(slot, (SLOT_STATE)slotState);
        Singleton<WacthDataCollection>.instance.AcceptChanges();
        TriggerEvent(GameEvent.ROOM_REFRESH_WACTH_DATA);
    }

    /// <summary>
    /// A player moved between a seat and the watchers: int result, then on 0 byte oldSlot,
    /// byte newSlot.
    /// </summary>
    public static void RM_CHANGE_STATE_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        byte oldSlot = 0, newSlot = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            msg.Pop(ref oldSlot).Pop(ref newSlot);
            DataShortcut.M_RoomData.ChangeSlot(oldSlot, newSlot);
            Singleton<WacthDataCollection>.instance.AcceptChanges();
            TriggerEvent(GameEvent.ROOM_REFRESH_WACTH_DATA);
        }
    }

    /// <summary>
    /// cstring upload path of the room's voice messages.
    /// </summary>
    public static void RM_TALK_PATH_ACK(Message msg)
    {
        msg.Clear();
        string path = string.Empty;
        msg.Pop(ref path);
        UserMgr.getInstance.strUploadPath = path;
    }
    #endregion

    #region players
    /// <summary>
    /// A player changed clothes: byte slot, byte itemCount, itemCount times (int itemCode,
    /// int quality).
    /// </summary>
    public static void MSG_RM_AVATARCHANGE_ACK(Message msg)
    {
        msg.Clear();
        byte slot = 0, itemCount = 0;
        msg.Pop(ref slot).Pop(ref itemCount);
        UserDetail userDetail = DataShortcut.M_RoomData.GetUserDetailBySlot(slot);
        AvatarInfo avatarInfo = userDetail == null ? null : userDetail.GetAvatarInfo();
        if (avatarInfo != null)
        {
            avatarInfo.ClearItemList();
        }
        for (int i = 0; i < itemCount; i++)
        {
            int itemCode = 0, quality = 0;
            msg.Pop(ref itemCode).Pop(ref quality);
            if (avatarInfo != null)
            {
                avatarInfo.EquipItem(itemCode, quality);
            }
        }
        if (userDetail != null)
        {
            avatarInfo.Refresh();
            TriggerEvent(GameEvent.ROOM_UPDATEROOMUSERINFO, slot, userDetail);
        }
    }

    /// <summary>
    /// byte oldCharmLevel, byte newCharmLevel, short oldLevel, short newLevel of this player.
    /// </summary>
    public static void RM_LEVEL_UP_INFO_ACK(Message msg)
    {
        msg.Clear();
        byte oldCharm = 0, newCharm = 0;
        short oldLevel = 0, newLevel = 0;
        msg.Pop(ref oldCharm).Pop(ref newCharm).Pop(ref oldLevel).Pop(ref newLevel);
        DataShortcut.GetMyDatail().byCharmLv = newCharm;
        UserMgr.getInstance._byCharmLevel = newCharm;
        RoomData roomData = DataShortcut.M_RoomData;
        roomData.SetCharmInfo(oldCharm, newCharm);
        roomData.SetLevelInfo(oldLevel, newLevel);
    }

    /// <summary>
    /// byte slot, byte isReady.
    /// </summary>
    public static void GX_READY_ACK(Message msg)
    {
        msg.Clear();
        byte slot = 0, isReady = 0;
        msg.Pop(ref slot).Pop(ref isReady);
        DataShortcut.M_RoomData.SetUserReadyState(slot, isReady);
    }

    /// <summary>
    /// int result: 0 starts the dance for everyone in the room, then the song (DanceData.PopSong).
    /// </summary>
    public static void MSG_GX_START_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            DataShortcut.M_DanceData.PopSong(msg);
            DataShortcut.M_RoomData.StartGame();
        }
        TriggerEvent(GameEvent.ROOM_X_START_ACK, result);
    }

    /// <summary>
    /// A baby changed clothes: cstring userName, int itemCode, byte isEquip.
    /// </summary>
    public static void MSG_BB_RM_AVATAR_CHANGER_ACK(Message msg)
    {
        msg.Clear();
        string userName = string.Empty;
        int itemCode = 0;
        byte isEquip = 0;
        msg.Pop(ref userName).Pop(ref itemCode).Pop(ref isEquip);
        DataShortcut.M_RoomData.ChangeBabyDetail(userName, itemCode, isEquip == 1);
    }

    /// <summary>
    /// One player's baby, as UserMessage writes it.
    /// </summary>
    public static void MSG_BB_RM_AVATAR_INFO_ACK(Message msg)
    {
        msg.Clear();
        DataShortcut.M_RoomData.AddBabyDetail(UserMessage.PopBabyDetail(msg));
    }

    /// <summary>
    /// The babies of the room: byte count, then count times byte slot and the baby. Each seat is
    /// redrawn whole.
    /// </summary>
    public static void MSG_BB_RM_AVATAR_INFO_ACK_S(Message msg)
    {
        msg.Clear();
        byte count = 0;
        msg.Pop(ref count);
        for (int i = 0; i < count; i++)
        {
            byte slot = 0;
            msg.Pop(ref slot);
            DataShortcut.M_RoomData.AddBabyDetail(UserMessage.PopBabyDetail(msg));
            TriggerEvent(GameEvent.ROOM_BABY_AVATAR_INFO_ACK, slot);
        }
    }

    /// <summary>
    /// The badges of the players already in the room: byte count, then count times one player.
    /// </summary>
    public static void BADGE_ROOMMSG_TOCHAR_ACK(Message msg)
    {
        msg.Clear();
        byte count = 0;
        msg.Pop(ref count);
        for (int i = 0; i < count; i++)
        {
            PopBadges(msg);
        }
    }

    /// <summary>
    /// One player's badges, sent to the room: byte slot, byte badgeCount, badgeCount times int
    /// badge id.
    /// </summary>
    public static void OnBadgeCharMsgRoomCharAck(Message msg)
    {
        msg.Clear();
        PopBadges(msg);
    }

    private static void PopBadges(Message msg)
    {
        byte slot = 0, badgeCount = 0;
        msg.Pop(ref slot).Pop(ref badgeCount);
        BadgeDetail badgeDetail = new BadgeDetail();
        for (int i = 0; i < badgeCount; i++)
        {
            int badgeID = 0;
            msg.Pop(ref badgeID);
            badgeDetail.Add(badgeID);
        }
        DataShortcut.M_RoomData.AddBadgeDetail(slot, badgeDetail);
    }

    /// <summary>
    /// An invitation: int result, then on 0 (as the lobby reads it) cstring inviter, byte room,
    /// byte roomType, cstring pwd, byte mode. A wedding room's invitation fills MarryData and shows
    /// the marriage invitation.
    /// </summary>
    public static void XG_INVITE_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        TriggerEvent(GameEvent.ROOM_CLICKINVITE_MSG_INVITE, result);
        if (result == 0)
        {
            string inviter = string.Empty, pwd = string.Empty;
            byte room = 0, roomType = 0;
            msg.Pop(ref inviter).Pop(ref room).Pop(ref roomType).Pop(ref pwd);
            if (roomType == (byte)ROOM_TYPE.WEDDING)
            {
                DataShortcut.M_MarryData.SetInvitationInfo(inviter, room, string.IsNullOrEmpty(pwd) ? 0 : 1, pwd);
                TriggerEvent(GameEvent.MARRIAGE_SHOWINVITE);
            }
        }
    }
    #endregion

    #region settings
    /// <summary>
    /// int result, then on 0 cstring roomName.
    /// </summary>
    public static void XG_ROOM_RENAME_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            string roomName = string.Empty;
            msg.Pop(ref roomName);
            DataShortcut.M_RoomData.SetRoomName(roomName);
        }
        TriggerEvent(GameEvent.ROOM_XG_ROOM_RENAME_ACK, result);
    }

    /// <summary>
    /// int mapID, byte isRand.
    /// </summary>
    public static void GX_SELMAP_ACK(Message msg)
    {
        msg.Clear();
        int mapID = 0;
        byte isRand = 0;
        msg.Pop(ref mapID).Pop(ref isRand);
        DataShortcut.M_RoomData.SetMapInfo(mapID, isRand);
        TriggerEvent(GameEvent.ROOM_SEL_MAP_ACK);
    }

    /// <summary>
    /// byte mode.
    /// </summary>
    public static void GX_SELMODE_ACK(Message msg)
    {
        msg.Clear();
        byte mode = 0;
        msg.Pop(ref mode);
        DataShortcut.M_RoomData.SetRoomMode(mode);
        TriggerEvent(GameEvent.ROOM_MSG_SEL_MODE_ACK);
    }

    /// <summary>
    /// int songID, byte randType, byte starLevel.
    /// </summary>
    public static void GX_SELMUSIC_ACK(Message msg)
    {
        msg.Clear();
        int songID = 0;
        byte randType = 0, starLevel = 0;
        msg.Pop(ref songID).Pop(ref randType).Pop(ref starLevel);
        DataShortcut.M_RoomData.SetSongInfo(songID, randType, starLevel);
        TriggerEvent(GameEvent.ROOM_SEL_MUSIC_ACK);
    }

    /// <summary>
    /// The player's song stars for the settings: int totalStars, short songCount, songCount times
    /// (int songID, byte stars, int playCount), byte rewardCount, rewardCount times (int reward,
    /// byte received).
    /// </summary>
    public static void GX_SONG_STAR_INFO_ACK(Message msg)
    {
        msg.Clear();
        int total = 0;
        short songCount = 0;
        byte rewardCount = 0;
        RoomData roomData = DataShortcut.M_RoomData;
        roomData.OnSongInfoInit();
        msg.Pop(ref total).Pop(ref songCount);
        roomData.SetSongStarTotalNum(total);
        for (int i = 0; i < songCount; i++)
        {
            int songID = 0, playCount = 0;
            byte stars = 0;
            msg.Pop(ref songID).Pop(ref stars).Pop(ref playCount);
            roomData.AddSongStarInfo(songID, stars, playCount);
        }
        msg.Pop(ref rewardCount);
        for (int i = 0; i < rewardCount; i++)
        {
            int reward = 0;
            byte received = 0;
            msg.Pop(ref reward).Pop(ref received);
            roomData.AddSongRewardInfo(reward, received);
        }
        roomData.SortSongStarInfo();
        TriggerEvent(GameEvent.ROOM_OPEN_SETTING_VIEW);
    }

    /// <summary>
    /// int result, byte star (the reward asked for).
    /// </summary>
    public static void MSG_GX_SONG_STAR_PRIZE_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        byte star = 0;
        msg.Pop(ref result).Pop(ref star);
        TriggerEvent(GameEvent.ROOM_SONG_STAR_GET_REWARD_ACK, result, star);
    }

    /// <summary>
    /// int rewardID of the one-year reward waiting (0 none).
    /// </summary>
    public static void RM_ONEYEAR_REWARD_ACK(Message msg)
    {
        msg.Clear();
        int rewardID = 0;
        msg.Pop(ref rewardID);
        TriggerEvent(GameEvent.ONE_YEAR_REWARD_OPEN, rewardID);
    }

    /// <summary>
    /// cstring message, int nextRewardID.
    /// </summary>
    public static void RM_ONEYEAR_GET_REWARD_ACK(Message msg)
    {
        msg.Clear();
        string message = string.Empty;
        int nextRewardID = 0;
        msg.Pop(ref message).Pop(ref nextRewardID);
        TriggerEvent(GameEvent.ONE_YEAR_GET_REWARD, message, nextRewardID);
    }
    #endregion

    #region revert mode and teams
    /// <summary>
    /// Everyone's revert difficulty: byte count, count times (cstring nickName, byte revertDiff).
    /// </summary>
    public static void RM_INTO_REVERTMODE_ACK(Message msg)
    {
        msg.Clear();
        byte count = 0;
        msg.Pop(ref count);
        for (int i = 0; i < count; i++)
        {
            string nickName = string.Empty;
            byte revertDiff = 0;
            msg.Pop(ref nickName).Pop(ref revertDiff);
            DataShortcut.M_RoomData.SetRevertData(nickName, revertDiff);
        }
        TriggerEvent(GameEvent.ROOM_REVERT_INTO);
    }

    /// <summary>
    /// cstring nickName, byte revertDiff.
    /// </summary>
    public static void RM_CHANGE_REVERTMODE_ACK(Message msg)
    {
        msg.Clear();
        string nickName = string.Empty;
        byte revertDiff = 0;
        msg.Pop(ref nickName).Pop(ref revertDiff);
        DataShortcut.M_RoomData.SetRevertData(nickName, revertDiff);
        TriggerEvent(GameEvent.ROOM_REVERT_CHANGE, nickName, (int)revertDiff);
    }

    /// <summary>
    /// cstring nickName, byte team.
    /// </summary>
    public static void DW_CHANGE_TEAM_ACK(Message msg)
    {
        string nickName;
        byte team;
        PopTeam(msg, out nickName, out team);
        TriggerEvent(GameEvent.ROOM_MSG_BATTLE_CHANGE_TEAM, nickName, team);
    }

    /// <summary>
    /// cstring nickName, byte team.
    /// </summary>
    public static void DW_ONE_TEAM_INFO_ACK(Message msg)
    {
        string nickName;
        byte team;
        PopTeam(msg, out nickName, out team);
        TriggerEvent(GameEvent.ROOM_MSG_BATTLE_ONE_TEAM, nickName, team);
    }

    /// <summary>
    /// byte count, count times (cstring nickName, byte team).
    /// </summary>
    public static void DW_ALL_TEAM_INFO_ACK(Message msg)
    {
        msg.Clear();
        byte count = 0;
        msg.Pop(ref count);
        for (int i = 0; i < count; i++)
        {
            string nickName = string.Empty;
            byte team = 0;
            msg.Pop(ref nickName).Pop(ref team);
            DataShortcut.M_RoomData.SetTeamData(nickName, team);
        }
        TriggerEvent(GameEvent.ROOM_MSG_BATTLE_ALL_TEAM);
    }

    private static void PopTeam(Message msg, out string nickName, out byte team)
    {
        msg.Clear();
        nickName = string.Empty;
        team = 0;
        msg.Pop(ref nickName).Pop(ref team);
        DataShortcut.M_RoomData.SetTeamData(nickName, team);
    }
    #endregion
}
