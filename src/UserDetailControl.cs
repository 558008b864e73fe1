/*
 * Gathers detail, avatar and badge data for a list of nicknames and announces it once it is
 * complete. Each GET_USER_DETAIL event becomes a Task that sends three requests per nickname.
 * Every detail, baby avatar or badge reply re-runs CheckTasks. A task whose data is all cached
 * fires GET_USER_DETAIL_ACK with the nicknames, requester object and parameter, and is then
 * dropped.
 */
using System;
using System.Collections.Generic;

public class UserDetailControl : BaseControl
{
	private class Task
	{
		private List<string> m_Nicks;

		private object m_UserData;

		private bool m_NeedCouple;

		private object m_UserParam;

		public void Init(List<string> nicks, object ud, bool nc, object param)
		{
			this.m_Nicks = nicks;
			this.m_UserData = ud;
			this.m_NeedCouple = nc;
			this.m_UserParam = param;
		}

		public void Start()
		{
			foreach (string text in this.m_Nicks)
			{
				UserMessage.XG_USERDETAIL_REQ(text);
				UserMessage.BB_AVATAR_INFO_REQ(text);
				BadgeMessage.BadgeInUsingReq(new object[]
				{
					text
				});
			}
		}

		/// <summary>
		/// Stops at the first nickname that still lacks a detail, a known baby state or a badge
		/// entry. When partners are wanted, a partner name not yet listed gets the same three
		/// requests and is appended after the loop, because the list cannot change while foreach
		/// runs. For example, ["A"] with partner B becomes ["A","B"] and then waits for B too.
		/// </summary>
		public bool IsDone()
		{
			List<string> list = new List<string>();
			bool flag = true;
			foreach (string text in this.m_Nicks)
			{
				UserDetail userDetail = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetUserData().GetUserDetail(text);
				if (userDetail == null)
				{
					flag = false;
					break;
				}
				string coupleName = userDetail.coupleName;
				if (this.m_NeedCouple && userDetail.GetCoupleState() >= 1 && coupleName.Length > 0 && !this.m_Nicks.Contains(coupleName))
				{
					list.Add(coupleName);
					UserMessage.XG_USERDETAIL_REQ(coupleName);
					UserMessage.BB_AVATAR_INFO_REQ(coupleName);
					BadgeMessage.BadgeInUsingReq(new object[]
					{
						coupleName
					});
					flag = false;
					break;
				}
				GameUserData.USER_HAS_BABY_STATE babyState = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetUserData().IsUserHasBaby(text);
				if (babyState == GameUserData.USER_HAS_BABY_STATE.UNKONW)
				{
					flag = false;
					break;
				}
				BadgeDetail badgeDetail = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetUserData().GetBadgeDetail(text);
				if (badgeDetail == null)
				{
					flag = false;
					break;
				}
			}
			for (int i = 0; i < list.Count; i++)
			{
				this.m_Nicks.Add(list[i]);
			}
			if (flag)
			{
				Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GET_USER_DETAIL_ACK, new object[]
				{
					this.m_Nicks,
					this.m_UserData,
					this.m_UserParam
				});
			}
			return flag;
		}
	}

	private List<UserDetailControl.Task> m_Tasks = new List<UserDetailControl.Task>();

	protected override void OnInit()
	{
	}

	protected override void AddEvent()
	{
		base.AddCustomerEvent(GameEvent.GET_USER_DETAIL, new EventHandler(this.OnGetUserDetail));
		base.AddCustomerEvent(GameEvent.MSG_USERDETAIL_ACK, new EventHandler(this.OnUserDetailAck));
		base.AddCustomerEvent(GameEvent.MSG_BABYAVATARINFO_ACK, new EventHandler(this.OnBabyAvatarInfoAck));
		base.AddCustomerEvent(GameEvent.BADGE_MSG_INUSING_ACK, new EventHandler(this.OnBadgeInfoAck));
	}

	public override void Reset()
	{
		this.m_Tasks.Clear();
	}

	protected override void OnUpdate()
	{
	}

	/// <summary>
	/// Removes at most one finished task per reply, after that task's IsDone has fired the ack;
	/// other finished tasks are found on later replies.
	/// </summary>
	private void CheckTasks()
	{
		for (int i = 0; i < this.m_Tasks.Count; i++)
		{
			UserDetailControl.Task task = this.m_Tasks[i];
			if (task.IsDone())
			{
				this.m_Tasks.RemoveAt(i);
				break;
			}
		}
	}

	private void OnGetUserDetail(params object[] objs)
	{
		List<string> nicks = (List<string>)objs[0];
		// Later arguments are optional by count: a missing requester or parameter becomes null,
		// and a missing partner flag means false.
		object ud = (objs.Length <= 1) ? null : objs[1];
		bool nc = objs.Length > 2 && (bool)objs[2];
		object param = (objs.Length <= 3) ? null : objs[3];
		UserDetailControl.Task task = new UserDetailControl.Task();
		task.Init(nicks, ud, nc, param);
		this.m_Tasks.Add(task);
		task.Start();
	}

	private void OnUserDetailAck(params object[] objs)
	{
		this.CheckTasks();
	}

	private void OnBabyAvatarInfoAck(params object[] objs)
	{
		this.CheckTasks();
	}

	private void OnBadgeInfoAck(params object[] objs)
	{
		this.CheckTasks();
	}
}
