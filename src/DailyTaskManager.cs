using System.Collections.Generic;

/// <summary>
/// 本日任务Manager
/// </summary>
public class DailyTaskManager : CollectionSingleton<DailyTaskManager, DailyTaskManager.DailyTask, int> {
	/// <summary>
	/// 本日任务
	/// </summary>
	public class DailyTask
	{
		/// <summary>
		/// 任务ID
		/// Daily_Quest.csv ROW1
		/// </summary>
		public int ID;

		/// <summary>
		/// 条件参数
		/// Daily_Quest.csv ROW3/5/7/9/11
		/// </summary>
		public string param1, param2, param3, param4, param5, param6, param7, param8, param9, param10;

		/// <summary>
		/// 是否可跳转
		/// </summary>
		public byte gotoFlag;

		/// <summary>
		/// 跳转目标
		/// </summary>
		public string gotoTarget;

		/// <summary>
		/// 奖励金币数量
		/// </summary>
		public int gold;

		/// <summary>
		/// 奖励经验数量
		/// </summary>
		public int experience;

		/// <summary>
		/// 奖励努力点数量
		/// </summary>
		public int badgePoint;

		/// <summary>
		/// 直接完成任务时,需要消耗的钻石数量
		/// </summary>
		public int cost;

		/// <summary>
		/// 任务描述
		/// Daily_Quest.csv ROW2
		/// </summary>
		public string content;

		private int _progress;
		
		private TaskState _state = TaskState.InProgress;

		public string rewardItemCode 
		{
			get {
				// Tasks 0 and 1 have fixed reward items whose counts come from energy and clean
				// rather than gold, experience or badge points. Otherwise the first non-zero
				// reward wins, in the order gold, experience, badge.
				if (ID == 0) { return "7"; } // 体力恢复剂
				if (ID == 1) { return "900015"; } // 速度打扫剂
				if (gold != 0) { return "1";}
				if (experience != 0) { return "5"; }
				if (badgePoint != 0) { return "10";}
				return string.Empty;
			}
		}

		public string rewardCount 
		{
			get {
				if (ID == 0) { return this.energy.ToString(); }
				if (ID == 1) { return this.clean.ToString(); }
				if (gold != 0) { return gold.ToString();}
				if (experience != 0) { return experience.ToString(); }
				if (badgePoint != 0) { return badgePoint.ToString();}
				return string.Empty;
			}
		}
		
		/// <summary>
		/// 是否显示努力点奖励
		/// </summary>
		public float isShowBadgeReward
		{
			// Returned as a float 1 or 0, for use as an alpha or scale value.
			get { return (this.badgePoint > 0 ? 1f : 0); }
		}
		
		public int badgepPointtask
		{
			get
			{
				int m_VIPLevel = DataShortcut.GetMyDetail().M_VIPLevel;
				// The VIP bonus is added to the base badge points; the VIP level must have a
				// VIPNewManager entry.
				int badgepPoint = badgePoint + Singleton<VIPNewManager>.instance[m_VIPLevel].plus;
				return badgepPoint;
			}
		}

		/// <summary>
		/// 任务状态
		/// </summary>
		public TaskState state { get { return this._state; } set {this._state = value; } }
		
		/// <summary>
		/// 任务状态标识 0过期 1进行中 2已完成 3已领取
		/// </summary>
		public byte stateFlag { get { return (byte) this._state; } set { this._state = (TaskState) value; } }

		/// <summary>
		/// 进行中
		/// </summary>
		public bool inProgress { get { return this._state == TaskState.InProgress; } }
		
		/// <summary>
		/// 已完成
		/// </summary>
		public bool isCompleted { get { return !this.inProgress; } }
		
		/// <summary>
		/// 正在等待领取奖励
		/// </summary>
		public bool canReceived { get { return this._state == TaskState.Completed; } }
		
		/// <summary>
		/// 等待完成任务
		/// </summary>
		public bool cannotReceived { get { return this._state != TaskState.Completed; } }
		
		/// <summary>
		/// 可直接完成任务  ID=0是例外
		/// </summary>
		public bool directComplete { get { return this.cost != 0 && this.ID != 0; } }
		
		/// <summary>
		/// 不可直接完成任务 ID=0是例外
		/// </summary>
		public bool indirectComplete { get { return this.cost == 0 && this.ID != 0; } }

		/// <summary>
		/// 任务进度
		/// </summary>
		public int progress { get { return this._progress; } set {this._progress = value; } }

		/// <summary>
		/// 获得条件文字说明
		/// </summary>
		public string condition { get { return string.Format(this.content, this.progress); } }

		/// <summary>
		/// 体力
		/// </summary>
		private int _energy;
		/// <summary>
		/// 体力
		/// </summary>
		public int energy { get { return this._energy; } set {this._energy = value; } }

		/// <summary>
		/// 净化
		/// </summary>
		private int _clean;
		/// <summary>
		/// 净化
		/// </summary>
		public int clean { get { return this._clean; } set {this._clean = value; } }
	}
	
	public enum TaskState : byte {
		/// <summary>
		/// 过时任务(非当天任务)
		/// </summary>
		Overdue = 0, 
		/// <summary>
		/// 进行中的任务
		/// </summary>
		InProgress = 1,
		/// <summary>
		/// 已完成, 等待领取奖励
		/// </summary>
		Completed = 2, 
		/// <summary>
		/// 已领取奖励
		/// </summary>
		Received = 3
	}
	
	protected override int indexerFieldID { get { return 1; } }

	public DailyTaskManager() { }
	
	/// <summary>
	/// 添加或替换额外任务
	/// </summary>
	public void AddExternDailyTask(int taskId, DailyTask dailyTask)
	{
		// Removed before adding so an existing ID is replaced rather than causing a duplicate-key
		// exception.
		this._informations.Remove(taskId);
		this._informations.Add(taskId, dailyTask);
	}
}
