/*
 * Sends weekly rank requests and parses their replies into the shared StateRankData. Each request
 * sends GS_RANK_REQ with one weekly RankType. Each list handler calls Clear on the message, pops a
 * record count, sets CurRankType and calls SetPage for the week sort. It then pops that many
 * records in a fixed field order, adds each one, passes the local player's row to ShowSelfData and
 * raises STATERANK_REFRESH_ACK. OnWeekFirstAck instead reads one leading name per list and raises
 * STATERANK_ALLFIRSTROLE_ACK. The Pop order is the message layout: moving or dropping one Pop
 * shifts every field after it.
 */
using Protocol;

public class WeekRankMessage
{
    #region On Week Req
    public static void OnWeekFirstReq()
    {
        ClientSocket.instance.SendMessage((int)MSGID.GS_RANK_REQ, (int)RankType.WEEK_TOP_BUSINESS);
    }

    public static void OnWeekConsumeReq()
    {
        ClientSocket.instance.SendMessage((int)MSGID.GS_RANK_REQ, (int)RankType.WEEK_CONSUME);
    }

    public static void OnWeekLvReq()
    {
        ClientSocket.instance.SendMessage((int)MSGID.GS_RANK_REQ, (int)RankType.WEEK_LEVEL);
    }

    public static void OnWeekFamilyReq()
    {
        ClientSocket.instance.SendMessage((int)MSGID.GS_RANK_REQ, (int)RankType.WEEK_FAMILY);
    }

    public static void OnWeekCharmReq()
    {
        ClientSocket.instance.SendMessage((int)MSGID.GS_RANK_REQ, (int)RankType.WEEK_CHARM);
    }

    public static void OnWeekCoupleReq()
    {
        ClientSocket.instance.SendMessage((int)MSGID.GS_RANK_REQ, (int)RankType.WEEK_COUPLE);
    }

    public static void OnWeekWeedingReq()
    {
        ClientSocket.instance.SendMessage((int)MSGID.GS_RANK_REQ, (int)RankType.WEEK_MARRY);
    }

    public static void OnWeekSpeakReq()
    {
        ClientSocket.instance.SendMessage((int)MSGID.GS_RANK_REQ, (int)RankType.WEEK_SPEAK);
    }
    #endregion

    #region On Week Ack

    public static void OnWeekFirstAck(Message msg)
    {
        msg.Clear();
        int num = 0;

        string nickName1 = string.Empty, nickName2 = string.Empty, nickName3 = string.Empty, nickName4 = string.Empty, nickNameCouple = string.Empty, nickNameCouplePartner = string.Empty;
        string nickNameWedding = string.Empty, nickNameWeddingPartner = string.Empty, nickNameSpeak = string.Empty;
        int roleID1 = 0, roleID2 = 0, roleID3 = 0, roleID4 = 0, roleIDCouple = 0, roleIDCouplePartner = 0;
        int roleIDWedding = 0, roleIDWeddingPartner = 0;
        byte sex = 0;

        // The leading count is read but not used, because the layout is fixed: four name, sex and
        // id triples for the level, charm, consumption and family lists, then couple and partner
        // triples.
        msg.Pop(ref num).Pop(ref nickName1).Pop(ref sex).Pop(ref roleID1);
        msg.Pop(ref nickName2).Pop(ref sex).Pop(ref roleID2);
        msg.Pop(ref nickName3).Pop(ref sex).Pop(ref roleID3);
        msg.Pop(ref nickName4).Pop(ref sex).Pop(ref roleID4);
        msg.Pop(ref nickNameCouple).Pop(ref sex).Pop(ref roleIDCouple);
        msg.Pop(ref nickNameCouplePartner).Pop(ref sex).Pop(ref roleIDCouplePartner);
        
        // Wedding and partner entries carry a name and an id with no sex byte; the speak entry is
        // a name followed by a sex byte. Every sex byte goes into the same variable and is never
        // used.
        msg.Pop(ref nickNameWedding).Pop(ref roleIDWedding);
        msg.Pop(ref nickNameWeddingPartner).Pop(ref roleIDWeddingPartner);
        msg.Pop(ref nickNameSpeak).Pop(ref sex);
        // The old first names are cleared before the new ones are added, and an empty name leaves
        // its list without an entry. The role ids are read only so that the later fields line up.
        DataShortcut.M_StateRankData.ClearFirstName();

        if (!string.IsNullOrEmpty(nickName1))
        {
            DataShortcut.M_StateRankData.AddFirstName(StateRankData.RankListType.LV, nickName1, string.Empty);
        }
        if (!string.IsNullOrEmpty(nickName2))
        {
            DataShortcut.M_StateRankData.AddFirstName(StateRankData.RankListType.Charm, nickName2, string.Empty);
        }
        if (!string.IsNullOrEmpty(nickName3))
        {
            DataShortcut.M_StateRankData.AddFirstName(StateRankData.RankListType.Consumption, nickName3, string.Empty);
        }
        if (!string.IsNullOrEmpty(nickName4))
        {
            DataShortcut.M_StateRankData.AddFirstName(StateRankData.RankListType.Family, nickName4, string.Empty);
        }
        if (!string.IsNullOrEmpty(nickNameCouple))
        {
            // Couple and wedding entries pass the partner's name as the second name, and other
            // lists pass an empty one. Only the main name is checked, so a partner name can be
            // empty.
            DataShortcut.M_StateRankData.AddFirstName(StateRankData.RankListType.Couple, nickNameCouple, nickNameCouplePartner);
        }
        if (!string.IsNullOrEmpty(nickNameWedding))
        {
            DataShortcut.M_StateRankData.AddFirstName(StateRankData.RankListType.Wedding, nickNameWedding, nickNameWeddingPartner);
        }
        if (!string.IsNullOrEmpty(nickNameSpeak))
        {
            DataShortcut.M_StateRankData.AddFirstName(StateRankData.RankListType.Speak, nickNameSpeak, string.Empty);
        }
        GameEventControl.instance.TriggerEvent(GameEvent.STATERANK_ALLFIRSTROLE_ACK);
    }

    public static void OnWeekSpeakAck(Message msg)
    {
        int num = 0;

        msg.Clear();
        msg.Pop(ref num);
        DataShortcut.M_StateRankData.CurRankType = StateRankData.RankListType.Speak;
        DataShortcut.M_StateRankData.SetPage(0, 1, StateRankData.RankSort.Week);
        string nickname = string.Empty;
        int roleid = 0,value = 0;
        byte job = 0,sex = 0;
        for (int i = 0; i < num; i++)
        {
            // Each speak record is a role id, nickname, job byte, sex byte and an int value; the
            // value is stored as text.
            msg.Pop(ref roleid).Pop(ref nickname).Pop(ref job).Pop(ref sex).Pop(ref value);


            DataShortcut.M_StateRankData.AddRankData(StateRankData.RankSort.Week, sex, job, value.ToString(), nickname, string.Empty, string.Empty, string.Empty, string.Empty, false);
            // The local row is found by matching the nickname, and i is its zero-based position in
            // the reply; a match on the third record passes 2.
            if (nickname == DataShortcut.GetMyDatail().M_NickName)
            {
                DataShortcut.M_StateRankData.ShowSelfData(StateRankData.RankSort.Week, i, value.ToString());
            }
        }
        GameEventControl.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, 0);
    }


    public static void OnWeekConsumeAck(Message msg)
    {
        int num = 0;

        msg.Clear();
        msg.Pop(ref num);
        DataShortcut.M_StateRankData.CurRankType = StateRankData.RankListType.Consumption;
        DataShortcut.M_StateRankData.SetPage(0, 1, StateRankData.RankSort.Week);
        string nickname = string.Empty;
        int roleid = 0,consume = 0;
        byte job = 0,sex = 0;
        for (int i = 0; i < num; i++)
        {
            // Consumption records use the same layout as speak records, with the amount as the
            // last int.
            msg.Pop(ref roleid).Pop(ref nickname).Pop(ref job).Pop(ref sex).Pop(ref consume);

            
            // Records are added in reply order, so the list keeps the order in which the records
            // arrive.
            DataShortcut.M_StateRankData.AddRankData(StateRankData.RankSort.Week, sex, job, consume.ToString(), nickname, string.Empty, string.Empty, string.Empty, string.Empty, false);
            if (nickname == DataShortcut.GetMyDatail().M_NickName)
            {
                DataShortcut.M_StateRankData.ShowSelfData(StateRankData.RankSort.Week, i, consume.ToString());
            }
        }
        GameEventControl.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, 0);
    }

    public static void OnWeekLvAck(Message msg)
    {
        int num = 0;

        msg.Clear();
        msg.Pop(ref num);
        DataShortcut.M_StateRankData.CurRankType = StateRankData.RankListType.LV;
        DataShortcut.M_StateRankData.SetPage(0, 1, StateRankData.RankSort.Week);
        string nickname = string.Empty;
        int roleid = 0,lv = 0;
        byte job = 0,sex = 0;
        for (int i = 0; i < num; i++)
        {
            // Level records also use this layout, with the level as the last int.
            msg.Pop(ref roleid).Pop(ref nickname).Pop(ref job).Pop(ref sex).Pop(ref lv);
            
            DataShortcut.M_StateRankData.AddRankData(StateRankData.RankSort.Week, sex, job, lv.ToString(), nickname, string.Empty, string.Empty, string.Empty, string.Empty, false);
            if (nickname == DataShortcut.GetMyDatail().M_NickName)
            {
                DataShortcut.M_StateRankData.ShowSelfData(StateRankData.RankSort.Week, i, lv.ToString());
            }
        }
        GameEventControl.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, 0);
    }

    public static void OnWeekCharmAck(Message msg)
    {
        int num = 0;

        msg.Clear();
        msg.Pop(ref num);
        DataShortcut.M_StateRankData.CurRankType = StateRankData.RankListType.Charm;
        DataShortcut.M_StateRankData.SetPage(0, 1, StateRankData.RankSort.Week);
        string nickname = string.Empty;
        int roleid = 0,charm = 0;
        byte job = 0,sex = 0;
        for (int i = 0; i < num; i++)
        {
            // Charm records use the same five-field layout, with the charm value last.
            msg.Pop(ref roleid).Pop(ref nickname).Pop(ref job).Pop(ref sex).Pop(ref charm);

            
            DataShortcut.M_StateRankData.AddRankData(StateRankData.RankSort.Week, sex, job, charm.ToString(), nickname, string.Empty, string.Empty, string.Empty, string.Empty, false);
            if (nickname == DataShortcut.GetMyDatail().M_NickName)
            {
                DataShortcut.M_StateRankData.ShowSelfData(StateRankData.RankSort.Week, i, charm.ToString());
            }
        }
        GameEventControl.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, 0);
    }

    public static void OnWeekCoupleAck(Message msg)
    {
        int num = 0;

        msg.Clear();
        msg.Pop(ref num);
        DataShortcut.M_StateRankData.CurRankType = StateRankData.RankListType.Couple;
        DataShortcut.M_StateRankData.SetPage(0, 1, StateRankData.RankSort.Week);
        string nickname = string.Empty;
        int roleid = 0,lv = 0;
        byte job = 0,sex = 0;
        string namePartner = string.Empty; byte jobPartner = 0,sexPartner = 0;int value = 0;
        for (int i = 0; i < num; i++)
        {
            // After the first player's level, a couple record adds the partner's name, sex, job
            // and an int value. The partner's sex comes before the job, the reverse of the first
            // player's job-then-sex order.
            msg.Pop(ref roleid).Pop(ref nickname).Pop(ref job).Pop(ref sex).Pop(ref lv).Pop(ref namePartner).Pop(ref sexPartner).Pop(ref jobPartner).Pop(ref value);

            
            // Only the two names and the final value are stored; the level and the partner's sex
            // and job are read just to move past them.
            DataShortcut.M_StateRankData.AddRankData(StateRankData.RankSort.Week, sex, job, value.ToString(), nickname, namePartner, string.Empty, string.Empty, string.Empty, false);
            if (nickname == DataShortcut.GetMyDatail().M_NickName)
            {
                DataShortcut.M_StateRankData.ShowSelfData(StateRankData.RankSort.Week, i, value.ToString());
            }
        }
        GameEventControl.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, 0);
    }

    public static void OnWeekFamilyAck(Message msg)
    {
        int num = 0;

        msg.Clear();
        msg.Pop(ref num);
        DataShortcut.M_StateRankData.CurRankType = StateRankData.RankListType.Family;
        DataShortcut.M_StateRankData.SetPage(0, 1, StateRankData.RankSort.Week);
        string nickname = string.Empty;
        int roleid = 0,lv = 0,job = 0;
        byte sex = 0;
        string familyName = string.Empty;
        int familyLv = 0;
        byte posFamily = 0,famiyHeader = 0;
       
        for (int i = 0; i < num; i++)
        {
            // Family records are a role id, name, sex byte, family level, job int, family name,
            // position byte, header byte and level int.
            msg.Pop(ref roleid).Pop(ref nickname).Pop(ref sex).Pop(ref familyLv).Pop(ref job).Pop(ref familyName).Pop(ref posFamily).Pop(ref famiyHeader).Pop(ref lv);
            // These fields go into different AddRankData slots than in the other lists: the header
            // and position take the sex and job arguments, and the sex byte is passed as the value
            // text.
            DataShortcut.M_StateRankData.AddRankData(StateRankData.RankSort.Week, famiyHeader, posFamily, sex.ToString(), nickname, familyName, familyLv.ToString(), string.Empty, string.Empty, false);
            // The self row is found by comparing the record's role id with the local player's
            // family id, not by nickname, and the whole row is passed to ShowSelfData.
            if (roleid == DataShortcut.GetMyDatail().GetFamilyID())
            {
                DataShortcut.M_StateRankData.ShowSelfData(StateRankData.RankSort.Week, i, (int)famiyHeader, (int)posFamily, sex.ToString(), nickname, familyName, familyLv.ToString(), string.Empty, string.Empty, false);
            }
        }
        GameEventControl.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, 0);
    }

    public static void OnWeekWeddingAck(Message message)
    {
        int num = 0;
        string man = string.Empty, woman = string.Empty;
        int ranking = 0;
        string errorDes = string.Empty;
        byte result = 0;

        message.Clear();
        message.Pop(ref num);
        DataShortcut.M_StateRankData.CurRankType = StateRankData.RankListType.Wedding;
        DataShortcut.M_StateRankData.SetPage(0, 1, StateRankData.RankSort.Week);

        for (int i = 0; i < num; i++)
        {
            // Wedding records are two names, a ranking int, a description string and a result
            // byte. Only the names and the ranking are kept, with 0 passed for sex and job.
            message.Pop(ref man).Pop(ref woman).Pop(ref ranking).Pop(ref errorDes).Pop(ref result);
            DataShortcut.M_StateRankData.AddRankData(StateRankData.RankSort.Week, 0, 0, ranking.ToString(), man, woman, string.Empty, string.Empty, string.Empty, false);
            // The self row matches when either name equals the local nickname.
            if (man == DataShortcut.GetMyDatail().M_NickName || woman == DataShortcut.GetMyDatail().M_NickName)
            {
                DataShortcut.M_StateRankData.ShowSelfData(StateRankData.RankSort.Week, i, ranking.ToString());
            }
        }
        GameEventControl.instance.TriggerEvent(GameEvent.STATERANK_REFRESH_ACK, 0);
    }

    
    #endregion
}
