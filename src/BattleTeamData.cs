/*
 * Holds a list of player nicknames with their battle team. Entries can be appended directly or
 * through ChangeTeamInfo.
 */
using UnityEngine;
using System.Collections.Generic;

//战力:分为战队队员情况，红队蓝队赢队胜利状态，
public class BattleTeamData : BaseData
{
    public List<TeamData> battleTeamInfo = new List<TeamData>();

    public void Reset()
    {

    }

    public void Clear()
    {
        // Empties the team list; HasBattleTeamInfo then returns false.
        battleTeamInfo.Clear();
    }

    public class TeamData
    {
        /// <summary>
        /// 队伍归属
        /// </summary>
        public BattleTeamEnum teamEnum;

        /// <summary>
        /// 玩家昵称
        /// </summary>
        public string nickName;
    }

    /// <summary>
    /// 战力：红蓝队
    /// </summary>
    public enum BattleTeamEnum
    {
        RedTeam,
        BlueTeam,
        Last,
    }

    public void PushInfoToTeam(TeamData teamData)
    {
        battleTeamInfo.Add(teamData);
    }

    /// <summary>
    /// 是否有玩家属性数据信息
    /// </summary>
    public bool HasBattleTeamInfo()
    {
        if (battleTeamInfo.Count > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Updates the first entry whose nickname matches and returns. If none matches, it logs and
    /// appends a new entry, so a name is never stored twice through this method.
    /// </summary>
    public void ChangeTeamInfo(string nickName,BattleTeamEnum team)
    {

        for (int i = 0; i < battleTeamInfo.Count; i++)
        {
            if (nickName == battleTeamInfo[i].nickName)
            {
                battleTeamInfo[i].teamEnum = team;
                return;
            }
        }
        Singleton<LogManager>.instance.DebugLog("没有改变数据，而是插入进去了.....");

        //没有数据时，直接存储
        TeamData curTeamData = new TeamData();
        curTeamData.nickName = nickName;
        curTeamData.teamEnum = team;
        PushInfoToTeam(curTeamData);
    }
}
