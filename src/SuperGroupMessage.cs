/// <summary>
/// Builds the client's super-group requests, sends them over the shared ClientSocket, and decodes
/// the server's replies into the shared super-group, rank and user data stores. Every request goes
/// out under the one major ID m_Major, with its own sub-ID and an object array of arguments in the
/// order the server reads them. Each Ack handler calls Clear and pops a result code. On zero it
/// pops the payload fields in a fixed order, updates DataShortcut stores and fires a GameEvent for
/// listeners; on any other code it hands the code to MSGErrorCodeDialog. The two rank-list handlers
/// also pass their matching request methods into the rank data calls.
/// </summary>
public class SuperGroupMessage
{
    /// <summary>
    /// Major protocol ID shared by all requests here; only the sub-ID passed alongside it tells the
    /// operations apart.
    /// </summary>
    private const int m_Major = 23000;

    #region********** 请求 **********
    /// <summary>
    /// Takes no arguments, so it sends an empty parameter array; OnSuperGroupInitAck decodes the
    /// reply into the own and last group IDs.
    /// </summary>
    public static void OnSuperGroupInitReq()
    {
        ClientSocket socket = Singleton<ClientSocket>.instance;
        object[] parameter = new object[0];
        socket.SendMessage(m_Major, 0, parameter);
    }

    /// <summary>
    /// Parameterless; the reply handled by OnSuperGroupLastWeekAck carries last week's group and
    /// its member list only when that group ID is zero or more.
    /// </summary>
    public static void OnSuperGroupLastWeekReq()
    {
        ClientSocket socket = Singleton<ClientSocket>.instance;
        object[] parameter = new object[0];
        socket.SendMessage(m_Major, 0x22, parameter);
    }

    /// <summary>
    /// Parameterless; OnSuperGroupSelfInitAck rebuilds the player's own group roster from the
    /// reply.
    /// </summary>
    public static void OnSuperGroupSelfInitReq()
    {
        ClientSocket socket = Singleton<ClientSocket>.instance;
        object[] parameter = new object[0];
        socket.SendMessage(m_Major, 0x20, parameter);
    }

    /// <summary>
    /// The name is the only parameter; on success OnSuperGroupCreateAck receives it back along with
    /// the new group ID, slot and master index.
    /// </summary>
    public static void OnSuperGroupCreateReq(string groupName)
    {
        ClientSocket socket = Singleton<ClientSocket>.instance;
        object[] parameter = new object[] { groupName };
        socket.SendMessage(m_Major, 4, parameter);
    }

    /// <summary>
    /// Asks for one group's details by ID; OnSuperGroupInfoAck stores them as the selected group,
    /// not as the player's own group.
    /// </summary>
    public static void OnSuperGroupInfoReq(int groupID)
    {
        ClientSocket socket = Singleton<ClientSocket>.instance;
        object[] parameter = new object[] { groupID };
        socket.SendMessage(m_Major, 2, parameter);
    }

    /// <summary>
    /// Parameterless; OnSuperGroupApplyListAck adds each pending applicant from the reply and sets
    /// the applicant dot state.
    /// </summary>
    public static void OnSuperGroupApplyListReq()
    {
        ClientSocket socket = Singleton<ClientSocket>.instance;
        object[] parameter = new object[0];
        socket.SendMessage(m_Major, 8, parameter);
    }

    /// <summary>
    /// Its reply, OnSuperGroupApplyAck, passes on a timestamp and shows a prompt but changes no
    /// stored group data.
    /// </summary>
    public static void OnSuperGroupApplyReq(int groupID)
    {
        ClientSocket socket = Singleton<ClientSocket>.instance;
        object[] parameter = new object[] { groupID };
        socket.SendMessage(m_Major, 6, parameter);
    }

    /// <summary>
    /// The byte oper is sent before userIndex, the same order OnSuperGroupApplyOperAck pops them
    /// back; that handler treats 0 as accepting the applicant into the own group and 1 as removing
    /// the application.
    /// </summary>
    public static void OnSuperGroupApplyOperReq(byte oper, int userIndex)
    {
        ClientSocket socket = Singleton<ClientSocket>.instance;
        object[] parameter = new object[] { oper, userIndex };
        socket.SendMessage(m_Major, 10, parameter);
    }

    /// <summary>
    /// Applies one operation to every pending applicant, so no user index is sent; for oper 0 the
    /// reply lists each accepted user.
    /// </summary>
    public static void OnSuperGroupApplyOperAllReq(byte oper)
    {
        ClientSocket socket = Singleton<ClientSocket>.instance;
        object[] parameter = new object[] { oper };
        socket.SendMessage(m_Major, 12, parameter);
    }

    /// <summary>
    /// The byte type decides which extra fields OnSuperGroupPraiseAck pops: 0 and 1 each bring two
    /// more ints, any other value brings one.
    /// </summary>
    public static void OnSuperGroupPraiseReq(int groupID, int userIndex, byte type)
    {
        ClientSocket socket = Singleton<ClientSocket>.instance;
        object[] parameter = new object[] { groupID, userIndex, type };
        socket.SendMessage(m_Major, 14, parameter);
    }

    /// <summary>
    /// Requests one page of the total ranking; this method is also passed as a method group in
    /// OnSuperGroupRankListAck, so its single int parameter must keep matching the delegate those
    /// calls take.
    /// </summary>
    public static void OnSuperGroupRankListReq(int page)
    {
        ClientSocket socket = Singleton<ClientSocket>.instance;
        object[] parameter = new object[] { page };
        socket.SendMessage(m_Major, 0x10, parameter);
    }

    /// <summary>
    /// Weekly counterpart of OnSuperGroupRankListReq, passed as a method group in the same way by
    /// OnSuperGroupWeekRankListAck.
    /// </summary>
    public static void OnSuperGroupWeekRankListReq(int page)
    {
        ClientSocket socket = Singleton<ClientSocket>.instance;
        object[] parameter = new object[] { page };
        socket.SendMessage(m_Major, 0x12, parameter);
    }

    /// <summary>
    /// The reply carries the full detail only when the returned user index is zero or more;
    /// otherwise OnSuperGroupUserDetailAck stores default values.
    /// </summary>
    public static void OnSuperGroupUserDetailReq(int userIndex)
    {
        ClientSocket socket = Singleton<ClientSocket>.instance;
        object[] parameter = new object[] { userIndex };
        socket.SendMessage(m_Major, 20, parameter);
    }

    /// <summary>
    /// Parameterless; on success OnSuperGroupExistAck clears the player's own group and the cached
    /// super-team rank data.
    /// </summary>
    public static void OnSuperGroupExistReq()
    {
        ClientSocket socket = Singleton<ClientSocket>.instance;
        object[] parameter = new object[0];
        socket.SendMessage(m_Major, 0x16, parameter);
    }

    /// <summary>
    /// On success OnSuperGroupRemoveAck drops the user index returned by the server from the
    /// own-group roster.
    /// </summary>
    public static void OnSuperGroupRemoveReq(int userIndex)
    {
        ClientSocket socket = Singleton<ClientSocket>.instance;
        object[] parameter = new object[] { userIndex };
        socket.SendMessage(m_Major, 0x18, parameter);
    }

    /// <summary>
    /// Both slots go out as bytes, current slot first; OnSuperGroupMoveAck pops them back in that
    /// order before calling Move.
    /// </summary>
    public static void OnSuperGroupMoveReq(byte curSlot, byte moveSlot)
    {
        ClientSocket socket = Singleton<ClientSocket>.instance;
        object[] parameter = new object[] { curSlot, moveSlot };
        socket.SendMessage(m_Major, 0x1c, parameter);
    }

    /// <summary>
    /// On success OnSuperGroupTransferAck hands the master role to the user index the server
    /// returns.
    /// </summary>
    public static void OnSuperGroupTransferReq(int userIndex)
    {
        ClientSocket socket = Singleton<ClientSocket>.instance;
        object[] parameter = new object[] { userIndex };
        socket.SendMessage(m_Major, 30, parameter);
    }

    /// <summary>
    /// userIndex is sent before title, the order OnSuperGroupChangeTitleAck pops them back before
    /// calling ChangeAppellation.
    /// </summary>
    public static void OnSuperGroupChangeTitleReq(int userIndex, string title)
    {
        ClientSocket socket = Singleton<ClientSocket>.instance;
        object[] parameter = new object[] { userIndex, title };
        socket.SendMessage(m_Major, 0x1a, parameter);
    }
    #endregion

    #region********** 响应 **********
    /// <summary>
    /// Pops the player's own group ID first and the last group ID second, yet passes them to
    /// OnInitBaseGroupID the other way round, last group first. Both start at -1, and other
    /// handlers here skip a group's payload whenever its ID is negative.
    /// </summary>
    public static void OnSuperGroupInitAck(Message msg)
    {
        msg.Clear();

        int nRet = 0;
        msg.Pop(ref nRet);
        Singleton<LogManager>.instance.DebugLog("OnSuperGroupInitAck ret :" + nRet);
        // Zero is the only success code; for any other value nothing more is popped and the code
        // goes to MSGErrorCodeDialog, the same shape every Ack handler follows.
        if (nRet == 0)
        {
            int myGroupId = -1;
            int lastGroupId = -1;
            msg.Pop(ref myGroupId).Pop(ref lastGroupId);

            Singleton<LogManager>.instance.DebugLog("OnSuperGroupInitAck myGroupId :" + myGroupId + ",lastGroupId:" + lastGroupId);

            DataShortcut.M_SuperGroupData.OnInitBaseGroupID(lastGroupId, myGroupId);

            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_INIT_ACK);
        }
        else
        {
            MSGErrorCodeDialog(nRet);
        }
    }

    /// <summary>
    /// Name, scene ID, member count and member records are present only when lastGroupId is zero or
    /// more. With a negative ID nothing further is popped, no last-week data is set, and only
    /// SUPERGROUP_LAST_WEEK_ACK fires.
    /// </summary>
    public static void OnSuperGroupLastWeekAck(Message msg)
    {
        msg.Clear();

        int nRet = 0;
        msg.Pop(ref nRet);
        Singleton<LogManager>.instance.DebugLog("OnSuperGroupLastWeekAck ret :" + nRet);
        if (nRet == 0)
        {
            int lastGroupId = -1;
            msg.Pop(ref lastGroupId);
            Singleton<LogManager>.instance.DebugLog("OnSuperGroupLastWeekAck lastGroupId:" + lastGroupId);

            var tmpData = DataShortcut.M_SuperGroupData;
            if (lastGroupId >= 0)
            {
                string lastGroupName = string.Empty;
                int sceneID = 0;
                int nMemCount = 0;
                msg.Pop(ref lastGroupName).Pop(ref sceneID).Pop(ref nMemCount);

                Singleton<LogManager>.instance.DebugLog("OnSuperGroupLastWeekAck lastGroupName :" + lastGroupName + ",sceneID :" + sceneID + "" +
                    " ,nMemCount :" + nMemCount);

                tmpData.OnInitLastWeekGroupInfo(lastGroupId, lastGroupName, sceneID);

                // Each member record is slot, user index and name, three fields. The later
                // AddLastWeekGroupInfo arguments are zeros and an empty string, since this reply
                // holds no rank or power fields for members.
                for (int i = 0; i < nMemCount; i++)
                {
                    byte slot = 0;
                    int userIndex = 0;
                    string name = string.Empty;
                    msg.Pop(ref slot).Pop(ref userIndex).Pop(ref name);

                    tmpData.AddLastWeekGroupInfo(slot, name, userIndex, 0, string.Empty, 0, 0);
                }
            }

            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_LAST_WEEK_ACK);
        }
        else
        {
            MSGErrorCodeDialog(nRet);
        }
    }

    /// <summary>
    /// A negative groupId means the header and roster are absent, so the stored own group is left
    /// as it was and only SUPERGROUPINFO_SELF_ACK fires.
    /// </summary>
    public static void OnSuperGroupSelfInitAck(Message msg)
    {
        msg.Clear();

        int nRet = 0;
        msg.Pop(ref nRet);
        Singleton<LogManager>.instance.DebugLog("OnSuperGroupSelfInitAck ret :" + nRet);
        if (nRet == 0)
        {
            var tmpData = DataShortcut.M_SuperGroupData;
            int groupId = -1;
            msg.Pop(ref groupId);
            Singleton<LogManager>.instance.DebugLog("OnSuperGroupSelfInitAck groupId :" + groupId);
            if (groupId >= 0)
            {
                int count = 0;
                string groupName = string.Empty;
                int masterIndex = 0;
                int slot = 0;
                // Header order is name, slot, master index, member count; here slot is popped as
                // an int, while OnSuperGroupCreateAck pops its slot as a byte, so the two layouts
                // differ in width.
                msg.Pop(ref groupName).Pop(ref slot).Pop(ref masterIndex).Pop(ref count);

                Singleton<LogManager>.instance.DebugLog("OnSuperGroupSelfInitAck groupId :" + groupId + " ,masterIndex :" + masterIndex + " ,count " + count);

                // SUPERGROUP_RESET_VIEW fires before InitMyGroup and the member updates, so
                // listeners get it while the previous group data is still stored.
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_RESET_VIEW);

                tmpData.InitMyGroup(groupId, groupName, slot, masterIndex);
                for (int i = 0; i < count; i++)
                {
                    byte pos = 0;
                    int userIndex = 0;
                    string nickName = string.Empty;
                    byte rankID = 0;
                    string rankName = string.Empty;
                    int powerValue1 = 0;
                    int powerValue2 = 0;
                    // Seven fields per member in this order: position, user index, nickname, rank
                    // ID, rank name and two power values; OnSuperGroupInfoAck reads member records
                    // in the same layout.
                    msg.Pop(ref pos).Pop(ref userIndex).Pop(ref nickName).Pop(ref rankID)
                        .Pop(ref rankName).Pop(ref powerValue1).Pop(ref powerValue2);

                    tmpData.UpdateMyGroupInfo(groupId, pos, nickName, userIndex, rankID, rankName, powerValue1, powerValue2);
                }
            }

            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPINFO_SELF_ACK);
        }
        else
        {
            MSGErrorCodeDialog(nRet);
        }
    }

    /// <summary>
    /// Pops name, ID, slot and master index, then clears rank data, resets views and stores the ID
    /// and name, in that order. The create event carries slot, name and master index as arguments,
    /// so listeners get them without reading the data store.
    /// </summary>
    public static void OnSuperGroupCreateAck(Message msg)
    {
        msg.Clear();

        int nRet = 0;
        msg.Pop(ref nRet);
        Singleton<LogManager>.instance.DebugLog("OnSuperGroupCreateAck ret :" + nRet);
        if (nRet == 0)
        {
            string groupName = string.Empty;
            int groupId = 0;
            byte slot = 0;
            int masterIndex = 0;
            msg.Pop(ref groupName).Pop(ref groupId).Pop(ref slot).Pop(ref masterIndex);

            Singleton<LogManager>.instance.DebugLog("OnSuperGroupCreateAck groupName :" + groupName + " ,groupId :" + groupId + " ,slot " + slot);

            var tmpData = DataShortcut.M_SuperGroupData;
            // 清除活动排行榜数据
            DataShortcut.M_StateRankData.ClearSuperTeamData();
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_RESET_VIEW);
            tmpData.OnInitMyGroupName(groupId, groupName);
            // 创建成功
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPCREATE_CREATE_ACK, slot, groupName, masterIndex);
        }
        else
        {
            MSGErrorCodeDialog(nRet);
        }
    }

    /// <summary>
    /// Here powervalue is popped before masterIndex, and the int named slot is the number of member
    /// records that follow. For example, slot 3 means three seven-field records, then one trailing
    /// showOptions byte. The data goes into the selected-group store, after SUPERGROUP_RESET_VIEW
    /// has fired.
    /// </summary>
    public static void OnSuperGroupInfoAck(Message msg)
    {
        msg.Clear();

        int nRet = 0;
        msg.Pop(ref nRet);
        Singleton<LogManager>.instance.DebugLog("OnSuperGroupBaseInfoAck ret :" + nRet);
        if (nRet == 0)
        {
            int groupId = -1;
            string groupName = string.Empty;
            int masterIndex = 0;
            int powervalue = 0;
            int slot = 0;
            msg.Pop(ref groupId).Pop(ref groupName).Pop(ref powervalue).Pop(ref masterIndex).Pop(ref slot);
            Singleton<LogManager>.instance.DebugLog("OnSuperGroupBaseInfoAck groupId :" + groupId + " ,masterIndex :" + masterIndex + " ,count " + slot);


            var tmpData = DataShortcut.M_SuperGroupData;
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_RESET_VIEW);
            tmpData.InitSelectGroupInfo(groupId, groupName, powervalue, masterIndex);
            for (int i = 0; i < slot; i++)
            {
                byte pos = 0;
                int userIndex = 0;
                string nickName = string.Empty;
                byte rankID = 0;
                string rankName = string.Empty;
                int powerValue1 = 0;
                int powerValue2 = 0;
                msg.Pop(ref pos).Pop(ref userIndex).Pop(ref nickName).Pop(ref rankID)
                    .Pop(ref rankName).Pop(ref powerValue1).Pop(ref powerValue2);

                tmpData.AddSelectUserInfo(pos, nickName, userIndex, rankID, rankName, powerValue1, powerValue2);
            }

            // showOptions sits after the last member record, so it can be popped only once the
            // loop has read every member; it goes out as the event argument, not into a store.
            byte showOptions = 0;
            msg.Pop(ref showOptions);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMRANK_GROUP_INFO_ACK, showOptions);
        }
        else
        {
            MSGErrorCodeDialog(nRet);
        }
    }

    /// <summary>
    /// Each applicant record is nickname, user index, power value and timestamp. This handler does
    /// not empty the stored list before adding, and it logs the count but not the result code.
    /// </summary>
    public static void OnSuperGroupApplyListAck(Message msg)
    {
        msg.Clear();

        int nRet = 0;
        msg.Pop(ref nRet);
        if (nRet == 0)
        {
            int count = 0;
            msg.Pop(ref count);

            var tmpData = DataShortcut.M_SuperGroupData;
            Singleton<LogManager>.instance.DebugLog("OnSuperGroupApplyAck count :" + count);
            for (int i = 0; i < count; i++)
            {
                string nickName = string.Empty;
                int userIndex = 0;
                int powerValue = 0;
                int timestap = 0;
                msg.Pop(ref nickName).Pop(ref userIndex).Pop(ref powerValue).Pop(ref timestap);

                tmpData.AddApplyDataInfo(userIndex, nickName, powerValue, timestap);
            }

            // 如果申请列表中有玩家，会触发有新成员提示红点事件
            DataShortcut.M_SuperGroupData.SetApplyDotState((count > 0) ? (byte)0 : (byte)1);

            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPAPPLY_REFRESH_LIST);
        }
        else
        {
            MSGErrorCodeDialog(nRet);
        }
    }

    public static void OnSuperGroupApplyAck(Message msg)
    {
        msg.Clear();

        int nRet = 0;
        msg.Pop(ref nRet);
        Singleton<LogManager>.instance.DebugLog("OnSuperGroupApplyAck ret :" + nRet);

        if (nRet == 0)
        {
            int timestap = 0;
            // The timestamp is only forwarded as the event argument, then a fixed prompt is shown.
            msg.Pop(ref timestap);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMRANK_APPLY_ACK, timestap);
            PromptDlg.getInstance.initSimple(LanguageKey.SUPER_GROUP_APPLY_TO, -250);
        }
        else
        {
            MSGErrorCodeDialog(nRet);
        }
    }

    /// <summary>
    /// The echoed oper picks the branch. 0 pops a further redStat byte, adds the user to the own
    /// group, calls MyUserInfoChangeAccept and clears rank data. 1 removes the user's application.
    /// Any other value changes no data, yet the event still fires with oper and userIndex.
    /// </summary>
    public static void OnSuperGroupApplyOperAck(Message msg)
    {
        msg.Clear();

        int nRet = 0;
        msg.Pop(ref nRet);

        Singleton<LogManager>.instance.DebugLog("OnSuperGroupApplyOperAck ret :" + nRet);

        if (nRet == 0)
        {
            byte oper = 0;
            int userIndex = 0;
            msg.Pop(ref oper).Pop(ref userIndex);
            Singleton<LogManager>.instance.DebugLog("OnSuperGroupApplyOperAck oper :" + oper);
            if (oper == 0)
            {
                byte redStat = 0;
                msg.Pop(ref redStat);
                var tmpData = DataShortcut.M_SuperGroupData;
                tmpData.AddApplyMyGroupInfo(redStat, userIndex);
                tmpData.MyUserInfoChangeAccept();
                DataShortcut.M_StateRankData.ClearSuperTeamData();
            }
            else if (oper == 1)
            {
                DataShortcut.M_SuperGroupData.RemoveApplyDataInfo(userIndex);
            }

            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMRANK_APPLY_OPER_ACK, oper, userIndex);
        }
        else
        {
            MSGErrorCodeDialog(nRet);
        }
    }

    /// <summary>
    /// count is popped only when oper is 0. For any other oper it stays 0 and userNames stays
    /// empty. RemoveAllApplyDataInfo runs whatever oper is, so the application list is emptied
    /// after both accept and reject.
    /// </summary>
    public static void OnSuperGroupApplyOperAllAck(Message msg)
    {
        msg.Clear();

        int nRet = 0;
        msg.Pop(ref nRet);

        Singleton<LogManager>.instance.DebugLog("OnSuperGroupApplyOperAllAck nRet :" + nRet);

        if (nRet == 0)
        {
            byte oper = 0;
            int count = 0;
            msg.Pop(ref oper);

            var tmpData = DataShortcut.M_SuperGroupData;
            Singleton<LogManager>.instance.DebugLog("OnSuperGroupApplyOperAllAck oper :" + oper);
            string userNames = string.Empty;
            // 同意加入，解析userIndex与redStat
            if (oper == 0)
            {
                msg.Pop(ref count);
                for (int i = 0; i < count; i++)
                {
                    int userIndex = 0;
                    byte redStat = 0;
                    // Each accepted entry is a user index followed by a redStat byte, added to the
                    // own group before its nickname is looked up.
                    msg.Pop(ref userIndex).Pop(ref redStat);
                    tmpData.AddApplyMyGroupInfo(redStat, userIndex);
                    // Names are joined with commas and no leading comma: two accepted users named
                    // A and B give "A,B", and zero users give an empty string.
                    if (i > 0)
                        userNames = userNames + "," + tmpData.GetNickname(userIndex);
                    else
                        userNames = userNames + tmpData.GetNickname(userIndex);
                }

                tmpData.MyUserInfoChangeAccept();
                DataShortcut.M_StateRankData.ClearSuperTeamData();
            }
            // 清除所有申请数据
            tmpData.RemoveAllApplyDataInfo();

            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMRANK_APPLY_OPER_ALL_ACK, oper, userNames);
        }
        else
        {
            MSGErrorCodeDialog(nRet);
        }
    }

    public static void OnSuperGroupPraiseAck(Message msg)
    {
        msg.Clear();

        int nRet = 0;
        msg.Pop(ref nRet);
        Singleton<LogManager>.instance.DebugLog("OnSuperGroupPraiseAck ret :" + nRet);
        if (nRet == 0)
        {
            int groupID = -1;
            int userIndex = 0;
            byte type = 0;
            int powerValue = 0;
            int praiseValue = 0;
            // Header is group ID, user index, type, power value and praise value, whatever the
            // type.
            msg.Pop(ref groupID).Pop(ref userIndex).Pop(ref type).Pop(ref powerValue).Pop(ref praiseValue);

            // Type 0 pops remaining free praises and a single-praise count. Type 1 pops a new
            // diamond balance and a batch count. Any other type pops only a new diamond balance.
            // The popped values go to the user, detail and super-group stores.
            if (type == 0)
            {
                int freePraise = 0;
                int singleValue = 0;
                msg.Pop(ref freePraise).Pop(ref singleValue);

                DataShortcut.M_UserData.SetSuperGroupFreePraise(freePraise);

                DataShortcut.M_SuperGroupData.UpdatePraisedValue1Cnt(singleValue);
            }
            else if (type == 1)
            {
                int value = 0;
                int batchValue = 0;
                msg.Pop(ref value).Pop(ref batchValue);

                DataShortcut.GetMyDetail().SetDiamondCash(value);

                DataShortcut.M_SuperGroupData.UpdatePraisedValue10Cnt(batchValue);
            }
            else
            {
                int value = 0;
                msg.Pop(ref value);
                DataShortcut.GetMyDetail().SetDiamondCash(value);
            }
           
            // Runs for every type after the branch, so the praise value is updated even when only
            // the diamond balance was read.
            DataShortcut.M_SuperGroupData.UpdatePraiseValue(powerValue);

            DataShortcut.M_StateRankData.ClearSuperTeamData();
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPDETAIL_PRAISE_ACK, type, powerValue, praiseValue);
        }
        else
        {
            MSGErrorCodeDialog(nRet);
        }
    }

    /// <summary>
    /// Header order is page, then page total, then update timestamp, the reverse of how page and
    /// pages are declared. The list type is set to SuperTeam before CheckLstNeedRefresh. When that
    /// call returns true the handler stops without popping any rows, setting the page or firing the
    /// refresh event.
    /// </summary>
    public static void OnSuperGroupRankListAck(Message msg)
    {
        msg.Clear();

        int ret = 0;
        msg.Pop(ref ret);
        Singleton<LogManager>.instance.DebugLog("OnSuperGroupRankListAck ret :" + ret);
        if (ret == 0)
        {
            int pages = 0;
            int page = 0;
            int selfIndex = -1;
            int updateTimeStamp = 0;
            msg.Pop(ref page).Pop(ref pages).Pop(ref updateTimeStamp);

            DataShortcut.M_StateRankData.CurRankType = StateRankData.RankListType.SuperTeam;
            if (DataShortcut.M_StateRankData.CheckLstNeedRefresh(StateRankData.RankSort.Total, updateTimeStamp, page, OnSuperGroupRankListReq))
                return;

            DataShortcut.M_StateRankData.SetPage(page, pages, StateRankData.RankSort.Total);
            // The self entry's index is in the reply only for page 0. On later pages selfIndex
            // keeps -1, the self block is skipped, and the next int popped is the row count.
            if (page == 0)
            {
                msg.Pop(ref selfIndex);
            }

            if (selfIndex >= 0)
            {
                int groupIndex = 0;
                string groupName = string.Empty;
                string masterName = string.Empty;
                byte count = 0;
                int total = 0;
                byte self = 0;
                msg.Pop(ref groupIndex).Pop(ref groupName).Pop(ref masterName).Pop(ref count).Pop(ref total).Pop(ref self);
                // The member count is shown against the global maximum, for example 3 members with
                // a maximum of 5 gives "3/5"; the self row always passes false as its last
                // argument.
                DataShortcut.M_StateRankData.ShowSelfData(StateRankData.RankSort.Total, groupIndex, 0, 0, count + "/" + Singleton<GlobalManager>.instance.M_SuperGroupMemberMaxCount,
                    groupName, masterName, total.ToString(), self.ToString(), selfIndex.ToString(), false);
            }

            int rankCount = 0;
            msg.Pop(ref rankCount);
            for (int i = 0; i < rankCount; i++)
            {
                int index = 0;
                int groupIndex = 0;
                string groupName = string.Empty;
                string masterName = string.Empty;
                byte count = 0;
                int total = 0;
                byte self = 0;
                msg.Pop(ref index).Pop(ref groupIndex).Pop(ref groupName).Pop(ref masterName).Pop(ref count).Pop(ref total).Pop(ref self);
                // The last argument is true only when the group has fewer members than the maximum
                // and the player has no group. For example, 4 of 5 with no own group gives true,
                // while 5 of 5 gives false.
                DataShortcut.M_StateRankData.AddRankData(StateRankData.RankSort.Total, 0, 0, count + "/" + Singleton<GlobalManager>.instance.M_SuperGroupMemberMaxCount,
                    groupName, masterName, total.ToString(), self.ToString(), index.ToString(),
                     (count < Singleton<GlobalManager>.instance.M_SuperGroupMemberMaxCount) && !DataShortcut.M_SuperGroupData.HasMyGroup());
            }
            StateRankMessage.CheckIsContinueReq(OnSuperGroupRankListReq, StateRankData.RankSort.Total);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, page);
        }
        else
        {
            MSGErrorCodeDialog(ret);
        }
    }

    /// <summary>
    /// Same layout and flow as OnSuperGroupRankListAck, but stored under RankSort.Week with
    /// OnSuperGroupWeekRankListReq passed in; unlike that handler it writes no debug log.
    /// </summary>
    public static void OnSuperGroupWeekRankListAck(Message msg)
    {
        msg.Clear();

        int ret = 0;
        msg.Pop(ref ret);
        if (ret == 0)
        {
            int pages = 0;
            int page = 0;
            int selfIndex = -1;
            int updateTimeStamp = 0;
            msg.Pop(ref page).Pop(ref pages).Pop(ref updateTimeStamp);

            DataShortcut.M_StateRankData.CurRankType = StateRankData.RankListType.SuperTeam;
            if (DataShortcut.M_StateRankData.CheckLstNeedRefresh(StateRankData.RankSort.Week, updateTimeStamp, page, OnSuperGroupWeekRankListReq))
                return;

            DataShortcut.M_StateRankData.SetPage(page, pages, StateRankData.RankSort.Week);
            if (page == 0)
            {
                msg.Pop(ref selfIndex);
            }

            if (selfIndex >= 0)
            {
                int groupIndex = 0;
                string groupName = string.Empty;
                string masterName = string.Empty;
                byte count = 0;
                int total = 0;
                byte self = 0;
                msg.Pop(ref groupIndex).Pop(ref groupName).Pop(ref masterName).Pop(ref count).Pop(ref total).Pop(ref self);
                DataShortcut.M_StateRankData.ShowSelfData(StateRankData.RankSort.Week, groupIndex, 0, 0, count + "/" +  Singleton<GlobalManager>.instance.M_SuperGroupMemberMaxCount,
                    groupName, masterName, total.ToString(), self.ToString(), selfIndex.ToString(), false);
            }

            int rankCount = 0;
            msg.Pop(ref rankCount);
            for (int i = 0; i < rankCount; i++)
            {
                int index = 0;
                int groupIndex = 0;
                string groupName = string.Empty;
                string masterName = string.Empty;
                byte count = 0;
                int total = 0;
                byte self = 0;
                msg.Pop(ref index).Pop(ref groupIndex).Pop(ref groupName).Pop(ref masterName).Pop(ref count).Pop(ref total).Pop(ref self);
                DataShortcut.M_StateRankData.AddRankData(StateRankData.RankSort.Week, 0, 0, count + "/" + Singleton<GlobalManager>.instance.M_SuperGroupMemberMaxCount,
                    groupName, masterName, total.ToString(), self.ToString(), index.ToString(),
                     (count < Singleton<GlobalManager>.instance.M_SuperGroupMemberMaxCount) && !DataShortcut.M_SuperGroupData.HasMyGroup());
            }
            StateRankMessage.CheckIsContinueReq(OnSuperGroupWeekRankListReq, StateRankData.RankSort.Week);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, page);
        }
        else
        {
            MSGErrorCodeDialog(ret);
        }
    }

    public static void OnSuperGroupUserDetailAck(Message msg)
    {
        msg.Clear();

        int nRet = 0;
        msg.Pop(ref nRet);
        Singleton<LogManager>.instance.DebugLog("OnSuperGroupUserDetailAck ret :" + nRet);
        if (nRet == 0)
        {
            int userIndex = -1;
            int slot = 0;
            // Slot is popped before user index, the reverse of the order both are passed to
            // SetSelectUserInfo.
            msg.Pop(ref slot).Pop(ref userIndex);
            string nickName = string.Empty;
            int powerValue1 = 0;
            int powerValue2 = 0;
            int masterIndex = 0;
            int superTeamPowerValue = 0;
            int praisedValue = 0;
            string title = string.Empty;
            int freePraise = 0;
            byte groupRank = 0;
            // With a negative userIndex the detail fields are not popped and keep their defaults
            // of empty strings and zeros. Those defaults are still stored below, so free praise is
            // set to 0 and the event gets an empty nickname.
            if (userIndex >= 0)
            {
                msg.Pop(ref nickName).Pop(ref powerValue1).Pop(ref powerValue2).Pop(ref masterIndex).Pop(ref superTeamPowerValue)
                   .Pop(ref praisedValue).Pop(ref title).Pop(ref freePraise).Pop(ref groupRank);
            }

            DataShortcut.M_UserData.SetSuperGroupFreePraise(freePraise);
            DataShortcut.M_SuperGroupData.SetSelectUserInfo(slot, userIndex, powerValue1, powerValue2, masterIndex,
                superTeamPowerValue, praisedValue, title, groupRank);

            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPINFO_USERDETAIL_ACK, userIndex, nickName, praisedValue);
        }
        else
        {
            MSGErrorCodeDialog(nRet);
        }
    }

    /// <summary>
    /// The reply carries no payload after the result code. Rank data is cleared before the own
    /// group, then SUPERGROUPINFO_EXIST_ACK fires.
    /// </summary>
    public static void OnSuperGroupExistAck(Message msg)
    {
        msg.Clear();

        int nRet = 0;
        msg.Pop(ref nRet);
        if (nRet == 0)
        {
            DataShortcut.M_StateRankData.ClearSuperTeamData();
            DataShortcut.M_SuperGroupData.ClearMyGroup();
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPINFO_EXIST_ACK);
        }
        else
        {
            MSGErrorCodeDialog(nRet);
        }
    }

    /// <summary>
    /// Pops the removed user's index, clears rank data and drops that user from the own group, then
    /// shows a fixed prompt; no GameEvent fires here.
    /// </summary>
    public static void OnSuperGroupRemoveAck(Message msg)
    {
        msg.Clear();

        int nRet = 0;
        msg.Pop(ref nRet);
        Singleton<LogManager>.instance.DebugLog("OnSuperGroupRemoveAck nRet :" + nRet);

        if (nRet == 0)
        {
            int userIndex = 0;
            msg.Pop(ref userIndex);
            // 清除活动排行榜
            DataShortcut.M_StateRankData.ClearSuperTeamData();
            Singleton<LogManager>.instance.DebugLog("OnSuperGroupRemoveAck userIndex :" + userIndex);
            DataShortcut.M_SuperGroupData.RemoveMyUser(userIndex);

            PromptDlg.getInstance.initSimple(LanguageKey.SUPER_GROUP_INFO_OPER, -250);
        }
        else
        {
            MSGErrorCodeDialog(nRet);
        }
    }

    /// <summary>
    /// Pops the two slots in request order and calls Move with them after clearing rank data; like
    /// removal, it fires no GameEvent.
    /// </summary>
    public static void OnSuperGroupMoveAck(Message msg)
    {
        msg.Clear();

        int nRet = 0;
        msg.Pop(ref nRet);
        Singleton<LogManager>.instance.DebugLog("OnSuperGroupMoveAck nRet :" + nRet);
        if (nRet == 0)
        {
            byte curSlot = 0;
            byte moveSlot = 0;
            msg.Pop(ref curSlot).Pop(ref moveSlot);
            // 清除活动排行榜数据
            DataShortcut.M_StateRankData.ClearSuperTeamData();
            DataShortcut.M_SuperGroupData.Move(curSlot, moveSlot);

            PromptDlg.getInstance.initSimple(LanguageKey.SUPER_GROUP_INFO_OPER, -250);
        }
        else
        {
            MSGErrorCodeDialog(nRet);
        }
    }

    /// <summary>
    /// Of the member operations here, only the master transfer fires a GameEvent as well as the
    /// prompt, and it fires after TransferMaster has updated the data.
    /// </summary>
    public static void OnSuperGroupTransferAck(Message msg)
    {
        msg.Clear();

        int nRet = 0;
        msg.Pop(ref nRet);
        Singleton<LogManager>.instance.DebugLog("OnSuperGroupTransferAck nRet :" + nRet);
        if (nRet == 0)
        {
            int userIndex = 0;
            msg.Pop(ref userIndex);
            // 清除活动排行榜数据
            DataShortcut.M_StateRankData.ClearSuperTeamData();
            DataShortcut.M_SuperGroupData.TransferMaster(userIndex);

            PromptDlg.getInstance.initSimple(LanguageKey.SUPER_GROUP_INFO_OPER, -250);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPINFO_TRANSFER_ACK);
        }
        else
        {
            MSGErrorCodeDialog(nRet);
        }
    }

    /// <summary>
    /// Pops user index then title and updates that member's title; no GameEvent fires.
    /// </summary>
    public static void OnSuperGroupChangeTitleAck(Message msg)
    {
        msg.Clear();

        int nRet = 0;
        msg.Pop(ref nRet);
        Singleton<LogManager>.instance.DebugLog("OnSuperGroupChangeTitleAck nRet :" + nRet);
        if (nRet == 0)
        {
            int userIndex = 0;
            string title = string.Empty;
            msg.Pop(ref userIndex).Pop(ref title);
            // 清除活动排行榜数据
            DataShortcut.M_StateRankData.ClearSuperTeamData();
            DataShortcut.M_SuperGroupData.ChangeAppellation(userIndex, title);

            PromptDlg.getInstance.initSimple(LanguageKey.SUPER_GROUP_INFO_OPER, -250);
        }
        else
        {
            MSGErrorCodeDialog(nRet);
        }
    }

    public static void OnSuperGroupRemoveMemberNtf(Message msg)
    {
        msg.Clear();
    }

    public static void OnSuperGroupAddMemberNtf(Message msg)
    {
        msg.Clear();
    }
    #endregion

    /// <summary>
    /// Shows the text that MessageErrorHandler returns for the code; passing zero shows nothing.
    /// </summary>
    public static void MSGErrorCodeDialog(int nRet)
    {
        if (nRet != 0)
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(nRet), -250);
        }
    }
}
