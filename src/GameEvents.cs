/// <summary>
/// Delegate types for loosely typed event callbacks, plus event-id enums that use separate numeric
/// ranges. Dance 0–44, character 100–101, club 1000–1016, club statistics 1100, club UI 1200 and
/// battle 2000 do not overlap when cast to int.
/// </summary>
public delegate void EventCallBack (params object[] args);

/// <summary>
/// This has the same params signature as EventCallBack but is a distinct type, so the two cannot be
/// assigned to each other without converting.
/// </summary>
public delegate void EventHandler (params object[] args);

public delegate void DataCallBack (int[] param1, int[] param2);

public enum BattleEvent
{

		ProvokeDance = 2000,
}
public enum CharactorEvent
{

		RoleLevelChange = 100,
		UserPropertyChange = 101,
}
public enum ClubEvent
{

		ShowStart = 1000,
		MatchStart = 1001,
		ClubStart = 1002,
		ShowMine = 1003,
		ShowRole = 1004,
		MatchRole = 1005,
		ChooseSwitch = 1006,
		ApproveSwitch = 1007,
		MatchChoose = 1008,
		MatchApprove = 1009,
		ChooseFinish = 1010,
		ChooseRequest = 1011,
		ApproveRequest = 1012,
		ChooseResult = 1013,
		ApproveResult = 1014,
		ApproveFailure = 1015,
		MatchResult = 1016,
}
internal enum ClubStatisEvent
{

		/// <summary>
		/// This StatisDance is 1100, while DanceEvent.StatisDance is 30, so the two share a name
		/// but not a value.
		/// </summary>
		StatisDance = 1100,
}
internal enum ClubUIEvent
{

		AddHearts = 1200,
}
public enum DanceEvent
{

		/// <summary>
		/// These members are unnumbered, so their values run from 0 to 44, below every other event
		/// range here; inserting a member renumbers all that follow it.
		/// </summary>
		PreloadFinish,
		InitDance,
		CheckStartTime,
		StartDance,
		StartNotes,
		TimePass,
		SwitchScene,
		SwitchCamera,
		SwitchNotes,
		SwitchKeyboard,
		CameraSwap,
		OnlookerSet,
		PlayEffect,
		PlaySound,
		PlayStep,
		PlayMotion,
		RoleLeave,
		RoleEffect,
		RoleMove,
		BuildNotes,
		BuildNotesDone,
		NoteClick,
		SpaceClick,
		NotesJudge,
		JudgeResult,
		RoleState,
		RefreshScores,
		EndNotes,
		OnlookerEnd,
		EndDance,
		StatisDance,
		PushData,
		NextNote,
		GetNotesReq,
		GetNotesAck,
		DanceLeave,
		DanceSendExpression,
		DanceGetExpression,
		RoleShowStart,
		SwapRolePosition,
		InitData,
		IniRevertDiffUI,
		RevertDiffUI,
		SelectDiff,
		SortScoreResort,
}
