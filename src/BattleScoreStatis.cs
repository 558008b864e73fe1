/*
 * Fills a results panel from a list of role records. It splits roles into team 0 and team 1,
 * summing each team's score. The leading team, or team 0 on a tie, is bound to even rows and the
 * other to odd rows. For each player it shows head, name, combo, score, grade, optional server
 * name and an add-friend button. A draw and a decisive result toggle different object pairs, and
 * the totals show as a max and a min.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class BattleScoreStatis : MonoBehaviour
{
	[SerializeField]
	private UIPhoto[] m_Heads;
	[SerializeField]
	private UILabel[] m_Nicknames;
	[SerializeField]
	private UILabel[] m_Combos;
	[SerializeField]
	private UILabel[] m_Scores;
	[SerializeField]
	private UISprite[] m_Grades;
	[SerializeField]
	private UIButton[] m_AddFriendBtns;
	private string[] m_FriendNames;

	[SerializeField]
	private GameObject[] m_FirstObjs;
	[SerializeField]
	private GameObject[] m_SecondObjs;

	[SerializeField]
	private UILabel[] m_WinScores;
	[SerializeField]
	private UILabel m_LoseScore;

	//服务器状态相关
	[SerializeField]
	private GameObject[] m_GSState;
	[SerializeField]
	private UILabel[] m_ServerName;
	[SerializeField]
	private UISprite[] m_Background;

	public void StatisDance(JsonData rolesData)
	{
		gameObject.SetActive(true);

		//1.分队
		List<JsonData> firstTeamRoles = new List<JsonData>();
		List<JsonData> secondTeamRoles = new List<JsonData>();
		int firstScore = 0, secondScore = 0;
		for (int i = 0; i != rolesData.Count; ++i)
		{
			JsonData roleData = rolesData[i];
			// Roles with a team value other than 0 or 1 are counted on neither side.
			int team = roleData["team"].ToInt();
			int score = roleData["score"].ToInt();
			if (team == 0)
			{
				firstTeamRoles.Add(roleData);
				firstScore += score;
			}
			else if (team == 1)
			{
				secondTeamRoles.Add(roleData);
				secondScore += score;
			}
		}

		//2.比较获胜队伍
		int teamCompare = firstScore.CompareTo(secondScore);
		//3.偏移量,0:红队第一,1.蓝队第一
		RefreshTeam(firstTeamRoles, teamCompare != -1 ? 0 : 1);
		RefreshTeam(secondTeamRoles, teamCompare != -1 ? 1 : 0);

		m_FirstObjs[0].SetActive(teamCompare != 0);
		m_SecondObjs[0].SetActive(teamCompare != 0);
		m_FirstObjs[1].SetActive(teamCompare == 0);
		m_SecondObjs[1].SetActive(teamCompare == 0);
		//4.刷新团队结果
		foreach (UILabel winScore in m_WinScores)
		{
			winScore.text = Mathf.Max(firstScore, secondScore).ToString();
		}
		m_LoseScore.text = Mathf.Min(firstScore, secondScore).ToString();
	}

	private void RefreshTeam(List<JsonData> team, int offset)
	{
		bool hasGSState = DataShortcut.M_UserData.HasLadderGSState();
		//绑定数据
		for (int i = 0; i != team.Count; ++i)
		{
			JsonData roleData = team[i];
			// Rows beyond the label array are skipped, so a larger team than the panel supports
			// loses its extra players silently.
			int index = i * 2 + offset;
			string nickname = roleData["nickname"].ToString();

			if (index < m_Nicknames.Length)
			{
				m_Nicknames[index].text = nickname;
				m_Heads[index].textureName = roleData["head"].ToString();
				m_Combos[index].text = roleData["combo"].ToString();
				m_Scores[index].text = roleData["score"].ToString();

				string serverName = string.Empty;
				if (hasGSState)
				{
					// The server lookup uses the display row index, not the role's position in its
					// team.
					int gscode = DataShortcut.M_LadderData.GetGSCode(index);
					serverName = Singleton<ServerManager>.instance.GetServerNameByGSCode(gscode);
				}

				// Server-state widgets are optional. They are used only when the array has been
				// assigned and is non-empty.
				if (m_GSState != null && m_GSState.Length > 0)
				{
					m_GSState[index].SetActive(hasGSState);
					m_Background[index].alpha = hasGSState ? 0 : 1;
					m_ServerName[index].text = serverName;
				}

				GradeLevel level = (GradeLevel)roleData["grade"].ToByte();
				if (level == GradeLevel.EMPTY)
				{
					m_Grades[index].alpha = 0;
				}
				else
				{
					m_Grades[index].spriteName = level.ToString();
					m_Grades[index].alpha = 1;
				}
				// Every row but the local player's, matched by nickname, can add a friend.
				bool isFriend = nickname != DataShortcut.GetMyDatail().M_NickName;
				m_AddFriendBtns[index].isEnabled = isFriend;
				if (m_FriendNames == null)
				{
					m_FriendNames = new string[m_AddFriendBtns.Length];
				}
				// The click handler is attached only the first time a row gets a friend. Later
				// refreshes just update m_FriendNames, which the handler reads at click time, so
				// it always sends the current name.
				bool bound = m_FriendNames[index] != null;
				if (isFriend)
				{
					m_FriendNames[index] = nickname;
				}
				if (isFriend && !bound)
				{
					((UIButtonMessage)m_AddFriendBtns[index].GetComponent("UIButtonMessage")).onSubmit
						+= delegate(UIButtonMessage arg)
						{
							string friendName = m_FriendNames[index];
							// Sends the friend request over the client socket, then shows a prompt
							// built from two language strings around the name.
							Singleton<ClientSocket>.instance.SendMessage(700, 23, friendName);

							string add2 = UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_286]
								+ friendName + UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_287];
							PromptDlg.getInstance.initSimple(add2, -250);
						};
				}
			}
		}
	}
}
