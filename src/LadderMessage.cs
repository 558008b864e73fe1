/*
 * Sends the ladder's requests to the server and decodes its replies. Each REQ method sends the
 * ladder message sort, a label and any arguments through ClientSocket. Each ACK or NTF handler
 * pops fields in the exact wire order and stores them in shared data: DataShortcut's ladder, room
 * and user data, or the rank model singleton. It then triggers a GameEvent so that views can
 * redraw from that stored state. Handlers that read a result code only decode the payload when the
 * code is zero. Any other code goes to MSGErrorCodeDialog, except in the battle start reply, which
 * passes the code on with its event.
 */
using LadderMSGLabel = LM_BASE;
public class LadderMessage
{
    public LadderMessage()
    {

    }
    // 20000 系统消息
    public static void LM_STARTVIEW_REQ()
    {
        // The request carries no payload, only the sort and the label. The answer comes back
        // through LM_STARTVIEW_ACK.
        ClientSocket.instance.SendMessage((int)MSGSort.MSGLadder, (int)LadderMSGLabel.LM_STARTVIEW_REQ);
    }
    // 20000 系统消息
    public static void LM_STARTVIEW_ACK(Message msg)
    {
        msg.Clear();
        int nRet = 0;
        byte checkState = 0;

        byte curSeasonState = 0;
        int curSeasonScore = 0;
        int curSeasonRank = 0;
        byte curSeasonLevel = 0;
        int nextSeasonScore = 0;
        byte nextSeasonLevel = 0;

        int curCoupleSeasonScore = 0;
        byte curCoupleSeasonState = 0;
        byte curCoupleSeasonLevel = 0;
        byte nextCoupleSeasonLevel = 0;
        byte nextSeasonState = 0;
        int nSeasonID = 0;
        // The result code always comes first. The season fields are popped only when it is zero,
        // so on failure only the code is consumed and a dialog shows it.
        msg.Pop(ref nRet);
        if (nRet == 0)
        {
            // This pop order is the wire layout, and each local's type (byte or int) sets how many
            // bytes it reads. Reordering a pop or changing a local's type would shift every later
            // field.
            msg.Pop(ref checkState).Pop(ref curSeasonState).Pop(ref curSeasonScore).Pop(ref curSeasonRank).Pop(ref curSeasonLevel)
                .Pop(ref nextSeasonScore).Pop(ref nextSeasonLevel)
                .Pop(ref curCoupleSeasonScore).Pop(ref curCoupleSeasonState).Pop(ref curCoupleSeasonLevel)
                .Pop(ref nextCoupleSeasonLevel).Pop(ref nextSeasonState).Pop(ref nSeasonID);

            LadderData ladderData = DataShortcut.M_LadderData;
            // The data is stored before the event fires, so listeners of
            // LADDER_INTRO_MSG_STARTVIEW read the new season state.
            ladderData.UpdateCurSeasonInfo(nRet, checkState, 
                curSeasonState, curSeasonScore, curSeasonRank, curSeasonLevel, nextSeasonScore, nextSeasonLevel,
                curCoupleSeasonScore, curCoupleSeasonState, curCoupleSeasonLevel,
                nextCoupleSeasonLevel, nextSeasonState, nSeasonID);

            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_INTRO_MSG_STARTVIEW);
        }
        else
        {
            MSGErrorCodeDialog(nRet);
        }
    }
    // 20000 系统消息
    public static void LM_CREATEM_TEAM_REQ()
    {
        ClientSocket.instance.SendMessage((int)MSGSort.MSGLadder, (int)LadderMSGLabel.LM_CREATEM_TEAM_REQ);
    }
    // 20000 系统消息
    public static void LM_CREATEM_TEAM_ACK(Message msg)
    {
        msg.Clear();
        int nRet = 0;
        msg.Pop(ref nRet);
        if ( nRet == 0 )
        {
            LadderData ladderData = DataShortcut.M_LadderData;
            // On success the ladder data is filled with default values built from the player's own
            // role info.
            RoleInfo roleInfo = DataShortcut.M_UserData.GetMyRoleInfo(false);
            ladderData.CreateDefalutValue(roleInfo);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_INTRO_MSG_CREATETEAM);
        }
        else if (nRet == (int)(GameMessageErrorCode.ERRORCODE_LADDERTEAM_3V3_EMBER_COUNT_IS_MAX))
        {
            int nTeamID = 0;
            msg.Pop(ref nTeamID);
            LM_TEAM_ENTER_REQ(nTeamID);
        }
        else
        {
            MSGErrorCodeDialog(nRet);
        }
    }
    // 20000 系统消息
    public static void LM_INVITE_TEAM_MEM_REQ()
    {
        ClientSocket.instance.SendMessage((int)MSGSort.MSGLadder, (int)LadderMSGLabel.LM_INVITE_TEAM_MEM_REQ);
    }
    // 20000 系统消息
    public static void LM_INVITE_TEAM_MEM_ACK(Message msg)
    {
        msg.Clear();
        int nRet = 0;
        byte idType = 0;
        msg.Pop(ref nRet).Pop(ref idType);

        if (nRet == 0)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.Ladder_Invite_Success, -250f);
        }
        else
        {
            MSGErrorCodeDialog(nRet);
        }
    }
    // NTF
    public static void LM_INVITE_TEAM_ADD_NTF(Message msg)
    {
        msg.Clear();
        int nTeamID = 0;
        byte idType = 0;
        string nickName = string.Empty;
        // Notifications have no result code. The inviter's team ID, ID type and nickname are
        // stored in the ladder data, and the nickname also travels with the event.
        msg.Pop(ref nTeamID).Pop(ref idType).Pop(ref nickName);
        LadderData ladderData = DataShortcut.M_LadderData;
        ladderData.SetInviterInfo(nTeamID, idType, nickName);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_INVITE_MSG_TEAM_ADD, nickName);
    }
    // 20000 系统消息
    public static void LM_INVITE_TEAM_ACCEPT_REQ(byte chooseResult, int teamID)
    {
        // The payload is the byte choice followed by the int team ID, in that order.
        ClientSocket.instance.SendMessage((int)MSGSort.MSGLadder, (int)LadderMSGLabel.LM_INVITE_TEAM_ACCEPT_REQ, chooseResult, teamID);
    }
    // 20000 系统消息
    public static void LM_INVITE_TEAM_ACCEPT_ACK(Message msg)
    {
        msg.Clear();
        int nRet = 0;
        msg.Pop(ref nRet);
        if (nRet == 0)
        {
            // After the result code, the rest of an accepted reply has the same team layout as an
            // entered team's, so both replies share MSG_Enter_StateLadder.
            MSG_Enter_StateLadder(msg);
        }
        else
        {
            MSGErrorCodeDialog(nRet);
        }
    }
    // 20000 系统消息
    public static void LM_TEAM_EMBER_ADD_NTF(Message msg)
    {
        msg.Clear();
        int Uid = 0;
        int slot = 0;
        byte type = 0;
        string nickName = string.Empty;
        byte nSex = 0;
        // Layout: uid, slot, a type byte, nickname and sex, then five default appearance parts and
        // a count of equipped parts.
        msg.Pop(ref Uid).Pop(ref slot).Pop(ref type).Pop(ref nickName).Pop(ref nSex);
        int hairType = 0;
        int headType = 0;
        int suitType = 0;
        int neckType = 0;
        int shoes = 0;
        int partCount = 0;
        msg.Pop(ref hairType).Pop(ref headType).Pop(ref suitType).Pop(ref neckType).Pop(ref shoes).Pop(ref partCount);
        RoleInfo roleInfo = new RoleInfo();                                                                     
        roleInfo.InitMainRoleInfo(nSex, nickName);
        roleInfo.M_MainAvatar.SetDefaultParts(hairType, headType, suitType, neckType, shoes);
        // partCount pairs of (equip type, equip ID) follow. Each pair is equipped on top of the
        // default parts.
        for (int i = 0; i < partCount; i++)
        {
            int equipType = 0;
            int equipID = 0;
            msg.Pop(ref equipType).Pop(ref equipID);
            roleInfo.EquipMainRolePart(equipType, equipID);
        }
        LadderData ladderData = DataShortcut.M_LadderData;
        // A type of 1 marks the new member as the team's master.
        if (type == 1)
        {
            ladderData.SetMasterSlot(slot);
        }
        ladderData.AddPlayerInfo(slot, roleInfo);
        // The slot goes with the event, so only that player's display needs refreshing.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_MSG_PLAYER_REFRESH, slot);
    }
    // 20000 系统消息
    public static void LM_TEAM_LEAVE_REQ()
    {
        ClientSocket.instance.SendMessage((int)MSGSort.MSGLadder, (int)LadderMSGLabel.LM_TEAM_LEAVE_REQ);
    }
    // 20000 系统消息
    public static void LM_TEAM_LEAVE_ACK(Message msg)
    {
        msg.Clear();
        int nRet = 0;
        int idType = 0;
        string nickName = string.Empty;
        msg.Pop(ref nRet);
        if (nRet == 0)
        {
            // On success the leaver's ID type and nickname follow the result code, and the
            // nickname is passed with the event.
            msg.Pop(ref idType).Pop(ref nickName);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_SCENCE_LEAVE_TEAM, nickName);
        }
        else
        {
            MSGErrorCodeDialog(nRet);
        }
    }
    // 20000 系统消息
    public static void LM_START_MATCH_REQ()
    {
        ClientSocket.instance.SendMessage((int)MSGSort.MSGLadder, (int)LadderMSGLabel.LM_START_MATCH_REQ);
    }
    // 20000 系统消息
    public static void LM_START_MATC_ACK(Message msg)
    {
        msg.Clear();
        int nRet = 0;
        msg.Pop(ref nRet);
        if (nRet == 0)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LM_START_MSG_MATCH_BEGIN);
        }
        else
        {
            MSGErrorCodeDialog(nRet);
        }
    }
    // 20000 系统消息
    public static void LM_STOP_MATCH_REQ()
    {
        ClientSocket.instance.SendMessage((int)MSGSort.MSGLadder, (int)LadderMSGLabel.LM_STOP_MATCH_REQ);
    }
    // 20000 系统消息
    public static void LM_STOP_MATCH_ACK(Message msg)
    {
        msg.Clear();
        int nRet = 0;
        msg.Pop(ref nRet);
        if (nRet == 0)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LM_START_MSG_MATCH_CANCLE);
        }
        else
        {
            MSGErrorCodeDialog(nRet);
        }
    }
    // 20000 系统消息
    public static void LM_RANKLIST_REQ(int season)
    {
        // The rank control asks for season 0 from its up button and season 1 from its down button.
        ClientSocket.instance.SendMessage((int)MSGSort.MSGLadder, (int)LadderMSGLabel.LM_RANKLIST_REQ, season);
    }
    // 20000 系统消息
    public static void LM_RANKLIST_ACK(Message msg)
    {
        msg.Clear();
        int nRet = 0;
        msg.Pop(ref nRet);
        if (nRet == 0)
        {
            // The model is cleared before the list is decoded, so each reply replaces the previous
            // list. A type other than 0 or 1 leaves it empty and still fires the change event.
            Singleton<LadderRankModel>.instance.Clear();
            byte type = 0;
            msg.Pop(ref type);
            if (type == 0)
            {
                int count = 0;
                msg.Pop(ref count);
                for (int i = 0; i < count; i++)
                {
                    string nickname = string.Empty;
                    int score = 0;
                    string country = string.Empty;
                    msg.Pop(ref nickname).Pop(ref score);
                    msg.Pop(ref country);
                    LadderRankModelNode rankNode = new LadderRankModelNode();
                    rankNode.nick = nickname;
                    rankNode.score = score;
                    // Rank comes from position in the reply: the first entry is rank 1, the fifth
                    // is rank 5.
                    rankNode.rank = i + 1;
                    // A country that PlayerInfoManger does not know is shown as "Private".
                    if (Singleton<PlayerInfoManger>.instance.containsCountray(country))
                        rankNode.country = country;
                    else
                        rankNode.country = "Private";
                    // Level and star are derived from the score through the ladder level table,
                    // not sent by the server.
                    Singleton<LadderCSVLevel>.instance.GetLevelStarByScore(score, out rankNode.level, out rankNode.star);
                    rankNode.ladderType = LadderData.LadderState.singleGame;
                    Singleton<LadderRankModel>.instance.AddInformation(i + 1, rankNode);
                }
            }
            else if (type == 1)
            {
                int count = 0;
                msg.Pop(ref count);
                for (int i = 0; i < count; i++)
                {
                    string nickname1 = string.Empty;
                    string nickName2 = string.Empty;
                    int score = 0;
                    string country1 = string.Empty;
                    string country2 = string.Empty;
                    // Couple entries carry both nicknames and one shared score, then both
                    // countries.
                    msg.Pop(ref nickname1).Pop(ref nickName2).Pop(ref score);
                    msg.Pop(ref country1).Pop(ref country2);
                    LadderRankModelNode rankNode = new LadderRankModelNode();
                    rankNode.nick = nickname1;
                    rankNode.coupleNick = nickName2;
                    rankNode.score = score;
                    rankNode.rank = i + 1;
                    if (Singleton<PlayerInfoManger>.instance.containsCountray(country1))
                        rankNode.country = country1;
                    else
                        rankNode.country = "Private";
                    if(Singleton<PlayerInfoManger>.instance.containsCountray(country2))
                        rankNode.coupleCountry = country2;
                    else
                        rankNode.coupleCountry = "Private";
                    Singleton<LadderCSVLevel>.instance.GetLevelStarByScore(score, out rankNode.level, out rankNode.star);
                    rankNode.ladderType = LadderData.LadderState.coupleGame;
                    Singleton<LadderRankModel>.instance.AddInformation(i + 1, rankNode);
                }
            }
            else if (type == 100)
            {
                
            }
            // AcceptChanges runs once after all nodes are added.
            Singleton<LadderRankModel>.instance.AcceptChanges();
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_RANK_LIST_CHANGE);
        }
        else
        {
            MSGErrorCodeDialog(nRet);
        }
    }
    // 20000 系统消息
    public static void LM_REWARD_REQ()
    {
        ClientSocket.instance.SendMessage((int)MSGSort.MSGLadder, (int)LadderMSGLabel.LM_REWARD_REQ);
    }
    // 20000 系统消息
    public static void LM_REWARD_ACK(Message msg)
    {
        msg.Clear();
        int nRet = 0;
        int count = 0;
        // Count is popped together with the result. RewardUtil is reset before the check, so
        // earlier rewards are dropped even when the request fails.
        msg.Pop(ref nRet).Pop(ref count);
        Singleton<RewardUtil>.instance.Init();
        if (nRet == 0)
        {
            for (int i = 0; i < count; i++)
            {
                int type = 0;
                int itemID = 0;
                int itemCount = 0;
                // The wire order is type, item, count, while AddReward takes item, count, type.
                msg.Pop(ref type).Pop(ref itemID).Pop(ref itemCount);
                Singleton<RewardUtil>.instance.AddReward(itemID, itemCount, type);
            }
            // The prompt shows one string that RewardUtil builds from every reward just added.
            PromptDlg.getInstance.initSimple(Singleton<RewardUtil>.instance.GetRewardString(), -250f);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_INTRO_MSG_REWARD_SUCCESS);
        }
        else
        {
            MSGErrorCodeDialog(nRet);
        }
    }
    // 20000 系统消息
    public static void LM_TEAM_ENTER_REQ(int teamID)
    {
        ClientSocket.instance.SendMessage((int)MSGSort.MSGLadder, (int)LadderMSGLabel.LM_TEAM_ENTER_REQ, teamID);
    }
    // 20000 系统消息
    public static void LM_TEAM_ENTER_ACK(Message msg)
    {
        msg.Clear();
        int nRet = 0;
        msg.Pop(ref nRet);
        if (nRet == 0)
        {
            MSG_Enter_StateLadder(msg);
        }
        else
        {
            MSGErrorCodeDialog(nRet);
        }
    }
    // 20000 系统消息
    public static void MSGErrorCodeDialog(int nRet)
    {
        // The guard makes a zero code a no-op, so callers may pass any result.
        if (nRet != 0)
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(nRet), -250f);
    }
    // 20000 系统消息
    public static void MSG_Enter_StateLadder(Message msg)
    {
        // Expects msg to be positioned just after a zero result code, as both the accept reply and
        // the enter reply leave it.
        int teamID = 0;
        byte ownerState = 0;
        byte memberCount = 0;

        SwitchSceneManager.instance.GotoNextScene(State.StateLadder);              //场景转到天梯

        // The member count is a byte, so a reply lists at most 255 members.
        msg.Pop(ref teamID).Pop(ref ownerState).Pop(ref memberCount);
        DataShortcut.M_LadderData.SetTeamID(teamID);

        for (int i = 0; i < memberCount; ++i)
        {
            int slot = 0;
            string memberName = string.Empty;
            byte memberSex = 0;
            byte memberState = 0;
            int hairType = 0;
            int headType = 0;
            int suitType = 0;
            int neckType = 0;
            int shoes = 0;
            int partCount = 0;

            // Unlike LM_TEAM_EMBER_ADD_NTF, this layout has no uid, and its state byte comes
            // before the name.
            msg.Pop(ref slot).Pop(ref memberState).Pop(ref memberName).Pop(ref memberSex).Pop(ref hairType).Pop(ref headType).Pop(ref suitType)
                    .Pop(ref neckType).Pop(ref shoes).Pop(ref partCount);
            RoleInfo roleInfo = new RoleInfo();
            roleInfo.InitMainRoleInfo(memberSex, memberName);
            roleInfo.M_MainAvatar.SetDefaultParts(hairType, headType, suitType, neckType, shoes);

            for (int j = 0; j < partCount; j++)
            {
                int equipType = 0;
                int equipID = 0;
                msg.Pop(ref equipType).Pop(ref equipID);
                roleInfo.EquipMainRolePart(equipType, equipID);
            }

            LadderData ladderData = DataShortcut.M_LadderData;
            ladderData.AddPlayerInfo(slot, roleInfo);
            // A member state of 1 marks the team's master slot.
            if (memberState == 1)
            {
                ladderData.SetMasterSlot(slot);
            }
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDERMSGRefreshAllPlayer);
        }
    }
    // 20000  系统消息
    public static void OnLMBattleStartACK(Message msg)
    {
        msg.Clear();
        int nRet = 0;
        byte side = 0;
        // Side is popped alongside the result code, before the check.
        msg.Pop(ref nRet).Pop(ref side);
        if (nRet == 0)
        {
            string ip = string.Empty;
            int port = 0;
            int roomID = 0;
            byte gameType = 0;
            byte songDif = 0;     //难度
            byte coupleFriendly = 0;
            int mapId = 0;
            // The wire order puts coupleFriendly before songDif. The battle server's address and
            // the room settings follow.
            msg.Pop(ref ip).Pop(ref port).Pop(ref roomID).Pop(ref gameType).Pop(ref coupleFriendly).Pop(ref songDif).Pop(ref mapId);
            // The round's song, as the room's and the rift's start replies bring it.
            DataShortcut.M_DanceData.PopSong(msg);

            //开始游戏
            // A fresh room of the battle's own: its dancers come in from the battle server as a
            // room's members do (RM_INTO_BROADCAST_ACK) before it answers FINISHLOADING.
            RoomData roomData = DataShortcut.M_RoomData;
            // The room data is reset first, so nothing from an earlier room remains in the
            // battle's room.
            roomData.Reset();
            roomData.SetSongInfo(roomID, gameType, songDif);
            roomData.SetMapInfo(mapId, 1);
            roomData.SetRoomBaseInfo(0, 0, string.Empty, 3);
            roomData.InitMyRoomCreateLimit();
            roomData.SetMegaServerData(ip, port);

            LadderData ladderData = DataShortcut.M_LadderData;
            // Match info is cleared so that the list holds only this battle's players.
            ladderData.ResetMatchInfo();

            int count = 0;
            msg.Pop(ref count);
            // Each entry is one player's name, single ranking, current and old single score, and
            // couple level.
            for (int i = 0; i != count; ++i)
            {
                //阵营信息
                string userName = string.Empty;
                int singRanking = 0;
                int singScore = 0;
                int singOldScore = 0;
                int coupleLvl = 0;
                msg.Pop(ref userName).Pop(ref singRanking).Pop(ref singScore).Pop(ref singOldScore).Pop(ref coupleLvl);
                ladderData.AddMatchInfo(userName, singRanking, singScore, singOldScore, coupleLvl);
            }
        }
        // The event fires on success and on failure and carries nRet, so listeners must check it.
        // No error dialog is shown here.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_START_ACK, nRet);
    }
    // The ladder's side of the battle's end, after the round's own END: the player's score and rank
    // before and after, for the ladder result (LadderStatis).
    public static void LM_BATTLE_END_NTF_ACK(Message msg)
    {
        msg.Clear();
        int lastScore = 0;
        int lastRank = 0;
        int curScore = 0;
        int curRank = 0;
        msg.Pop(ref lastScore).Pop(ref lastRank).Pop(ref curScore).Pop(ref curRank);
        // The four values are packed into a JSON string for the StatisDance event. For example,
        // scores 1200 to 1250 and ranks 30 to 25 give last_score 1200, last_rank 30, cur_score
        // 1250, cur_rank 25.
        LitJson.JsonData data = new LitJson.JsonData();
        data["last_score"] = lastScore;
        data["last_rank"] = lastRank;
        data["cur_score"] = curScore;
        data["cur_rank"] = curRank;
        EventControl<DanceControl, int>.instance.TriggerEvent(Ladder.LadderStatisEvent.StatisDance, data.ToJson());
    }
}
