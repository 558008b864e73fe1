/*
 * Announces itself through COMMUNITYHALL_VIEW_OPEN on Awake and COMMUNITYHALL_VIEW_CLOSE on
 * OnDestroy, so the controller can bind to and release it. It then exposes methods the controller
 * calls to refresh the channel, VIP sprite, ladder state and seven-day gift button.
 * OneYearCloseClicked and OpenSignIn apply one rule to choose between the check-in and activity
 * popups, and both reset the user data's sign-info flag.
 */
using UnityEngine;
using LitJson;

public class CommunityHallView : BaseView {

	public UISpriteAnimation M_saVIP;
	public UILabel M_ChannelName;

	[SerializeField] private Popup m_BtnOneYear;
	[SerializeField] private GameObject m_OneYearObjs;
	[SerializeField] private Popup m_CheckInBtn;
	[SerializeField] private Popup m_ActivityBtn;
	[SerializeField] private Popup m_FriendPopup;
	[SerializeField] private GameObject m_LadderGSState;
	[SerializeField] private GameObject m_GeneralLadderGSState;

	[SerializeField] private GameObject m_SevenGiftBtn;
	[SerializeField] private UITweener[] m_TweenSevenGiftIcon;
	[SerializeField] private Popup m_PopupSevenGift;

	private ButtonEftRound _sevenGiftEftRound;
	/// <summary>
	/// Fetches ButtonEftRound from the seven-gift button on first use and reuses it afterwards.
	/// </summary>
	private ButtonEftRound m_SevenGiftEftRound
	{
		get
		{
			if (null == _sevenGiftEftRound)
			{
				_sevenGiftEftRound = m_SevenGiftBtn.GetComponent<ButtonEftRound>();
			}
			return _sevenGiftEftRound;
		}
	}

	private TweenScale m_ActivityTweenScale;

	private Vector3 m_OneSize = new Vector3(14f, 14f, 1f);
	private Vector3 m_OtherSize = new Vector3(20f, 14f, 1f);

	private void Awake()
	{
	
		// Raised in Awake, which Unity runs before Start, so the controller's open handler
		// receives this view early.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
			GameEvent.COMMUNITYHALL_VIEW_OPEN,
			new object[]{this});

	}


	private void Start()
	{
		// The seven-gift button starts hidden until the controller handles the gift info reply.
		m_SevenGiftBtn.SetActive(false);
		m_OneYearObjs.SetActive(Singleton<GlobalManager>.instance.Activity_Switch);
	}


	private void OnDestroy()
	{
	Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
			GameEvent.COMMUNITYHALL_VIEW_CLOSE,
			new object[]{this});
	}

	public void ShowSevenGiftAni()
	{
		foreach (UITweener tween in m_TweenSevenGiftIcon)
		{
			// Reset before Play so each call restarts the tween from its beginning.
			tween.Reset();
			tween.Play(true);
		}
	}

	public void RefreshChannel()
	{
		UserDetail myDetail = DataShortcut.GetMyDatail ();
		ChannelData channelData = DataShortcut.M_ChannelData;
		// The sprite prefix follows membership level: membership 2 gives "vip2".
		M_saVIP.namePrefix = "vip" + myDetail.M_Membership.ToString();
		M_ChannelName.text = channelData.GetMyChannelName ();
	}
	
	private void OnClickFriend()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
			GameEvent.PLAYERINFO_BASE_OPEN,
			new object[]{
			CommonData.ShowPanelType.Social,string.Empty
		});
			m_FriendPopup.Open ();
	}

	public void OneYearCloseClicked()
	{
		GameUserData gameUserData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetUserData();
		if(gameUserData.M_isGetSignInfoOnce)
		{
			// Check-in opens when no gift is taken (M_GetGiftNum 0), or when the current day is a
			// VIP day, one gift is taken and membership is 0; otherwise the activity popup opens.
			// Either branch resets the flag, so a second call does nothing.
			if ((Singleton<CheckmonthManger>.instance[Singleton<CheckmonthManger>.instance.nCurDay].isVIP && gameUserData.M_GetGiftNum == 1 && gameUserData.M_MyDetail.M_Membership == 0) || gameUserData.M_GetGiftNum == 0) 
			{
			  gameUserData.ReSetIsGetSignInfoOnce();
			  m_CheckInBtn.Open();
			  return;
			}
		}

		if(gameUserData.M_isGetSignInfoOnce)
		{
			  m_ActivityBtn.Open ();
			  gameUserData.ReSetIsGetSignInfoOnce();
		}
	}

   public void OpenSignIn()
	{
		GameUserData gameUserData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetUserData();
		if (gameUserData.M_isGetSignInfoOnce)
		{
			// Same choice as OneYearCloseClicked.
			if ((Singleton<CheckmonthManger>.instance[Singleton<CheckmonthManger>.instance.nCurDay].isVIP && gameUserData.M_GetGiftNum == 1 && gameUserData.M_MyDetail.M_Membership == 0) || gameUserData.M_GetGiftNum == 0) 
			{
				gameUserData.ReSetIsGetSignInfoOnce();
				m_CheckInBtn.Open();
				return;
			}
		}
		if(gameUserData.M_isGetSignInfoOnce)
		{
			m_ActivityBtn.Open ();
			gameUserData.ReSetIsGetSignInfoOnce();
		}
	}

	public void OpenOneYearActivity()
	{
		m_BtnOneYear.Open();
	}

	public void RefreshLadderGSState(bool show)
	{
		m_LadderGSState.SetActive(show);
		// Exactly one of the two ladder state objects is active.
		m_GeneralLadderGSState.SetActive(!show);
	}

	public void SevenGiftEnable(bool enable)
	{
		m_SevenGiftBtn.SetActive(enable);
		// Enabling the button also turns its effect on; the controller may then switch the effect
		// off separately.
		m_SevenGiftEftRound.enabled = enable;
	}

	public void SevenGiftEffectEnable(bool enable)
	{
		m_SevenGiftEftRound.enabled = enable;
	}

	public void OpenSevenGift()
	{
		m_PopupSevenGift.Open();
	}
}
