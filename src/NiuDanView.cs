/*
 * Runs a prize-draw screen. Each button handler sets a click lock and raises a game event that
 * carries a currency type and a draw count. Public methods such as PlayAnim, RefreshMoney,
 * RefreshCostMoney and ResetClickActive then update the view from outside. PlayAnim starts a
 * coroutine that walks an ordered list of animation steps, plays the button, egg, rare-item and
 * card animations, and reads rewards from the shared NiuDanData. The OK and again handlers close
 * the reward panels, clear the lock and reset the cards and egg. While the object is enabled,
 * another coroutine refreshes the free-draw countdown labels every 0.3 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DataManager;

public class NiuDanView : BaseView {

	#region 25个按钮需要使用的组件
	/// <summary>
	/// The arrays below are read by fixed slot through the properties that follow, so reordering
	/// elements in the inspector changes which widget each property returns. M_UILabel needs at
	/// least 15 entries.
	/// </summary>
	public UILabel[] M_UILabel;
	public UnityEngine.Animation[] M_Animation;
	public UnityEngine.Animation[] M_TenAnimation;
	public GameObject[] M_GameObj;
	public GameObject[] M_CardTen;
	public GameObject[] M_CardTenEffect;
	public UISprite[] M_Sprite;
	public ResourceLoad[] M_ResLoad;
	public Transform[] M_NiuDanTrans;
	/// <summary>
	/// Holds two layouts for the same transforms. RefreshPos copies from slot 0 for vip 1 and from
	/// slot 3 for vip 0, so this array needs at least M_NiuDanTrans.Length + 3 entries.
	/// </summary>
	public Vector3[] M_NiuDanVec;
	[SerializeField]
	private TweenAlpha m_RewardBlackBgTw;
	[SerializeField]
	private BoxCollider m_RewardBlackBgBoxColl;
	[SerializeField]
	private ItemContrainStar m_ItemConStarOne; //是单抽的时候出现的奖励卡
	[SerializeField]
	private ItemContrainStar m_ItemConStarSpecial; //是特殊的奖励卡
	[SerializeField]
	private ItemContrainStar[] m_ItemConStarTen; //是十连抽的时候出现的奖励卡
    [SerializeField]
    private UnityEngine.Animation[] m_StarAnim;//星星的闪烁动画
	[SerializeField]
	private Popup m_HelpPopup;
    #endregion

    #region 组件Get，Set
	private UILabel m_GCashLabel { get { return M_UILabel[0]; } }
	private UILabel m_MCashLabel { get { return M_UILabel[1]; } }
	private UILabel m_GOneLabel { get { return M_UILabel[2]; } }
	private UILabel m_GTenLabel { get { return M_UILabel[3]; } }
	private UILabel m_GTimeLabel { get { return M_UILabel[4]; } }
	private UILabel m_MOneLabel { get { return M_UILabel[5]; } }
	private UILabel m_MTenLabel { get { return M_UILabel[6]; } }
	private UILabel m_MTimeLabel { get { return M_UILabel[7]; } }
	private UILabel m_VipLabel { get { return M_UILabel[8]; } }
	private UILabel m_GQuanLabel { get { return M_UILabel[9]; } }
	private UILabel m_MQuanLabel { get { return M_UILabel[10]; } }
	private UILabel m_RewardOneItemName { get { return M_UILabel[11]; } }
	private UILabel m_RewardOneBtnAgainCost { get { return M_UILabel[12]; } }
	private UILabel m_RewardTenBtnAgainCost { get { return M_UILabel[13]; } }
	private UILabel m_SpecialIconName { get { return M_UILabel[14]; } }

	private UnityEngine.Animation m_GOneAnim { get { return M_Animation[0]; } }
	private UnityEngine.Animation m_GTenAnim { get { return M_Animation[1]; } }
	private UnityEngine.Animation m_MOneAnim { get { return M_Animation[2]; } }
	private UnityEngine.Animation m_MTenAnim { get { return M_Animation[3]; } }
	private UnityEngine.Animation m_VipAnim { get { return M_Animation[4]; } }
	private UnityEngine.Animation m_EggAnim { get { return M_Animation[5]; } }
	private UnityEngine.Animation m_CardOneAnim { get { return M_Animation[6]; } }
	private UnityEngine.Animation m_SpecialCardAnim { get { return M_Animation[7]; } }

	private GameObject m_RewardOne { get { return M_GameObj[0]; } }
	private GameObject m_RewardCardOne { get { return M_GameObj[1]; } }
	private GameObject m_RewardOneButton { get { return M_GameObj[2]; } }
	private GameObject m_AnimOrdinaryOne { get { return M_GameObj[3]; } }
	private GameObject m_AnimPermanentOne { get { return M_GameObj[4]; } }
	private GameObject m_RewardTen { get { return M_GameObj[5]; } }
	private GameObject m_RewardCardTen { get { return M_GameObj[6]; } }
	private GameObject m_RewardTenButton { get { return M_GameObj[7]; } }
	private GameObject m_SpecialShow { get { return M_GameObj[8]; } }
	private GameObject m_SpecialPermanentAnim { get { return M_GameObj[9]; } }
	private GameObject m_ThreeTweenShow { get { return M_GameObj[10]; } }

	private UISprite m_EggSprite { get { return M_Sprite[0]; } }
	private UISprite m_XingXing { get { return M_Sprite[1]; } }
	/// <summary>
	/// Slots 3 to 8 are the icons on the reward screens (set through indexes 1 to 6 of
	/// SetCostIconAlpha). Slots 9 to 12 are the cost icons on the main buttons (indexes 7 to 10).
	/// </summary>
	private UISprite m_GIconOne { get { return M_Sprite[3]; } }
	private UISprite m_MIconOne { get { return M_Sprite[4]; } }
	private UISprite m_GQuanIconOne { get { return M_Sprite[5]; } }
	private UISprite m_MQuanIconOne { get { return M_Sprite[6]; } }
	private UISprite m_GIconTen { get { return M_Sprite[7]; } }
	private UISprite m_MIconTen { get { return M_Sprite[8]; } }
	private UISprite m_GIconCost { get { return M_Sprite[9]; } }
	private UISprite m_GQuanIconCost { get { return M_Sprite[10]; } }
	private UISprite m_MIconCost { get { return M_Sprite[11]; } }
	private UISprite m_MQuanIconCost { get { return M_Sprite[12]; } }

    private ResourceLoad m_ItemResLoad { get { return M_ResLoad[0]; } }
    private ResourceLoad m_SpecialItemIcon { get { return M_ResLoad[1]; } }

    /// <summary>
    /// Looked up once from M_Sprite[1], the same sprite as m_XingXing, and cached for ResetEgg.
    /// </summary>
    private UISpriteAnimation _xingXingSpriteAnim = null;
    private UISpriteAnimation m_xingXingSpriteAnim
    {
        get
        {
            if (null == _xingXingSpriteAnim)
            {
                _xingXingSpriteAnim = M_Sprite[1].GetComponent<UISpriteAnimation>();
            }

            return _xingXingSpriteAnim;
        }
    }
    #endregion

    #region 一些变量和前提条件

    private	NiuDanData m_data;
    /// <summary>
    /// Input lock for the whole draw flow. Every click handler sets it, so a second press shows a
    /// prompt instead of raising another request. ResetClickActive, ResetData, ResetRewardOne and
    /// ResetRewardTen clear it.
    /// </summary>
    private bool m_bCanClick = false;
	/// <summary>
	/// True while the rare-item card is on screen. PlayAnimYield polls it and waits until
	/// OnClickSpecial or CloseSpecial clears it.
	/// </summary>
	private bool m_bSpecial = false;
	/// <summary>
	/// Set by the again buttons so the next BtnAnim step skips replaying the button and star
	/// animations. The OK buttons clear it.
	/// </summary>
	private bool m_bAgainBtnAnim = false;

    #endregion

    private void OnEnable()
    {
		// Passes this view as the event argument so listeners can call back into it.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NIUDAN_VIEW_OPEN, this);
		// Closing the screen stops the countdown, so it starts again each time the screen opens.
		StartCoroutine (CountDownTimes ());
    }

    private void OnDisable()
    {
        // Clears the flags so a view closed in the middle of a draw does not reopen locked or
        // waiting for a rare card.
        ResetData();
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NIUDAN_VIEW_CLOSE, this);
    }

    private void Start()
    {
        // On the first activation OnEnable runs before Start. CountDownTimes first reads m_data
        // only after its initial 0.3 second wait, so by then this has been assigned.
        m_data = DataShortcut.M_NiuDanData;

		// Gives every card the same name formatter, so item names get the permanent, days or count
		// suffix from SelectContent.
		m_ItemConStarOne.m_FormatItemName = SelectContent;
		m_ItemConStarSpecial.m_FormatItemName = SelectContent;
		foreach (var item in m_ItemConStarTen)
		{
			item.m_FormatItemName = SelectContent;
		}
    }

    #region 游戏流程中的点击事件
     //金币按钮 单抽
	void OnClickGOneBtn()
    {
        if (m_bCanClick)
        {
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_REQUEST_AGAIN_CALL_BACK_TIP4], -250f);
            return;
        }

        m_bCanClick = true;
		// Across these handlers the first byte selects the currency (0 gold, 1 diamond, 2 vip) and
		// the second is the draw count, 1 or 10.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NIUDAN_ONCLICKGONE, (byte)0,(byte)1);
    }

    //金币按钮 十连
	void OnClickGTenBtn()
    {
        if (m_bCanClick)
        {
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_REQUEST_AGAIN_CALL_BACK_TIP4], -250f);
            return;
        }

        m_bCanClick = true;
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NIUDAN_ONCLICKGTEN, (byte)0,(byte)10);
    }

     //钻石按钮 单抽
	void OnClickMOneBtn()
    {
        if (m_bCanClick)
        {
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_REQUEST_AGAIN_CALL_BACK_TIP4], -250f);
            return;
        }

        m_bCanClick = true;
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NIUDAN_ONCLICKMONE,(byte)1,(byte)1);
    }

    //钻石按钮 十连
	void OnClickMTenBtn()
    {
        if (m_bCanClick)
        {
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_REQUEST_AGAIN_CALL_BACK_TIP4], -250f);
            return;
        }

        m_bCanClick = true;
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NIUDAN_ONCLICKMTEN,(byte)1,(byte)10);
    }

    //vip按钮
	void OnClickVipBtn()
    {
        if (m_bCanClick)
        {
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_REQUEST_AGAIN_CALL_BACK_TIP4], -250f);
            return;
        }

        m_bCanClick = true;
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NIUDAN_ONCLICKVIP,(byte)2,(byte)1);
    }

	void OnClickAgainOneBtn()
	{
		if (m_bCanClick)
		{
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_REQUEST_AGAIN_CALL_BACK_TIP4], -250f);
			return;
		}
		
		m_bCanClick = true;
		// The again events carry no arguments, so whatever should be repeated is left to the
		// event's receiver.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NIUDAN_ONCLICKONEAGAIN);
	}

	void OnClickAgainTenBtn()
	{
		if (m_bCanClick)
		{
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_REQUEST_AGAIN_CALL_BACK_TIP4], -250f);
			return;
		}
		
		m_bCanClick = true;
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NIUDAN_ONCLICKTENAGAIN);
	}
   #endregion

    public void ResetClickActive()
    {
        m_bCanClick = false;
		// Unlocks input and hides the current reward panel together with its dark background.
		RewardActive (false);
    }

    public void ResetData()
    {
		m_bCanClick = false;
		m_bSpecial = false;
		m_bAgainBtnAnim = false;
    }

	//弹出警告框
	public void PopupPromptDlg(LanguageKey languageKey)
	{
		PromptDlg.getInstance.initSimple(languageKey, -250f);
	}

	//刷新界面货币
	public void RefreshMoney()
    {
        m_GCashLabel.text = DataShortcut.GetMyDatail().M_GoldCash.ToString();
        m_MCashLabel.text = DataShortcut.GetMyDatail().M_DiamondCash.ToString();
    }

    public void RefreshQuan()
    {
        m_GQuanLabel.text = m_data.CoinQuanNum.ToString();
        m_MQuanLabel.text = m_data.DiamondQuanNum.ToString();
    }

    //刷新界面扭蛋券个数
	public void RefreshCostMoney()
    {
        // Index 8 shows the gold ticket icon and 7 the gold coin icon. For example, with
        // CoinQuanNum 2 the button shows the ticket icon and "1"; with 0 it shows the coin icon
        // and GCash.
        SetCostIconAlpha(m_data.CoinQuanNum > 0 ? 8 : 7);
        m_GOneLabel.text = m_data.CoinQuanNum > 0 ? "1" : m_data.GCash.ToString();

        SetCostIconAlpha(m_data.DiamondQuanNum > 0 ? 10 : 9);
        m_MOneLabel.text = m_data.DiamondQuanNum > 0 ? "1" : m_data.MCash.ToString();

		// The ten-draw price is nine times the single price, so a GCash of 100 shows 900.
		m_GTenLabel.text = (m_data.GCash * 9).ToString();
		m_MTenLabel.text = (m_data.MCash * 9).ToString();
        

        m_VipLabel.text = m_data.VipCash.ToString();
    }

	public void RefreshPos(int vip)
	{
		// Any vip value other than 0 or 1 leaves the positions unchanged, but m_ThreeTweenShow is
		// still shown.
		switch (vip) {
		case 0:
			// vip=0
			for (int i = 0; i < M_NiuDanTrans.Length; i++)
			{
				M_NiuDanTrans[i].localPosition = M_NiuDanVec[i + 3];
			}
			break;
		case 1:
			// vip=1
			for (int i = 0; i < M_NiuDanTrans.Length; i++)
			{
				M_NiuDanTrans[i].localPosition = M_NiuDanVec[i];
			}
			break;
		}
		m_ThreeTweenShow.SetActive (true);
	}

	//播放本次扭蛋的动画
	public void PlayAnim(List<NiuDanData.DoAnim> doAnim, NiuDanData.NiuDanBtnAnim btnAnim)
 	{
        // The coroutine runs on this component, so disabling the object stops the sequence
        // partway.
        StartCoroutine(PlayAnimYield(doAnim, btnAnim));
	}

	//根据NiuDanBtnAnim返回点击按钮的动画
	private UnityEngine.Animation BtnDownAnim(NiuDanData.NiuDanBtnAnim btnAnim)
	{
		// Falls back to the gold single-draw animation for any value not listed.
		UnityEngine.Animation anim = m_GOneAnim;
		switch (btnAnim)
		{
		case NiuDanData.NiuDanBtnAnim.GOne:
			anim = m_GOneAnim;
			break;
		case NiuDanData.NiuDanBtnAnim.GTen:
			anim = m_GTenAnim;
			break;
		case NiuDanData.NiuDanBtnAnim.MOne:
			anim = m_MOneAnim;
			break;
		case NiuDanData.NiuDanBtnAnim.MTen:
			anim = m_MTenAnim;
			break;
		case NiuDanData.NiuDanBtnAnim.Vip:
			anim = m_VipAnim;
			break;
		}
		return anim;
	}

	//根据NiuDanBtnAnim返回点击按钮时产生的星星闪烁动画
	private UnityEngine.Animation StarAnim(NiuDanData.NiuDanBtnAnim starAnim)
	{
		// Gold single and ten draws share star slot 0, diamond draws use slot 1 and vip uses slot
		// 2.
		UnityEngine.Animation anim = m_StarAnim[0];
        switch (starAnim)
		{
		case NiuDanData.NiuDanBtnAnim.GOne:
		case NiuDanData.NiuDanBtnAnim.GTen:
			anim = m_StarAnim[0];
			break;
		case NiuDanData.NiuDanBtnAnim.MOne:
		case NiuDanData.NiuDanBtnAnim.MTen:
			anim = m_StarAnim[1];
			break;
		case NiuDanData.NiuDanBtnAnim.Vip:
			anim = m_StarAnim[2];
			break;
		}
		return anim;
	}

	//显示物品单抽的卡片
	private void ShowRewardCardOne(NiuDanData.ItemInfo info)
    {
        m_ItemConStarOne.SetItemInfo(info.itemcode, info.nDays, info.nTimes, new ItemContrainStar.FormatItemName(SelectContent));

        m_RewardCardOne.SetActive(true);
        m_RewardOne.SetActive(true);
    }

	//显示稀有道具的卡片
	private UnityEngine.Animation ShowSpecial(NiuDanData.ItemInfo info)
	{
		m_ItemConStarSpecial.SetItemInfo(info.itemcode, info.nDays, info.nTimes, new ItemContrainStar.FormatItemName(SelectContent));
        // PlayAnimYield waits on this flag until the player dismisses the card.
        m_bSpecial = true;
		m_SpecialShow.SetActive(true);
        m_SpecialPermanentAnim.SetActive(true);

		m_SpecialCardAnim.Play();
		return m_SpecialCardAnim;
	}

	//关闭稀有道具的卡片
	private  void CloseSpecial()
	{
		m_bSpecial = false;
		m_SpecialPermanentAnim.SetActive(false);
        m_SpecialShow.SetActive(false);
	}

	#region 扭蛋空间动画播放协程

	//扭蛋空间动画播放协程
	private IEnumerator PlayAnimYield(List<NiuDanData.DoAnim> doAnim, NiuDanData.NiuDanBtnAnim btnAnim)
	{
        // Counts the ten-draw cards already shown. The SpecialAnim step also uses it as the reward
        // index, so a rare-item step placed before the third card shows RewardItemInfoList[2].
        int tenIndex = 0;
		foreach (NiuDanData.DoAnim anim in doAnim)
		{
			switch (anim)
			{
                //播放按钮的动画
                case NiuDanData.DoAnim.BtnAnim:
                    UnityEngine.Animation btnDownAnim = BtnDownAnim(btnAnim);
                    UnityEngine.Animation starAnim = StarAnim(btnAnim);

				    if (!m_bAgainBtnAnim)
                    {
                        btnDownAnim.Play();
                        starAnim.Play();
                    }

				    // Keeps waiting only while both animations are playing, so the step ends as
				    // soon as either one finishes. It logs an error line on each frame it waits.
				    while (btnDownAnim.isPlaying && starAnim.isPlaying)
                    {
					    Singleton<LogManager>.instance.DebugLogError("starAnim.isPlaying " + starAnim.isPlaying);
                        // Yielding any non-null value here resumes the coroutine on the next
                        // frame.
                        yield return 1;
                    }
				    break;

                //播放蛋的动画
                case NiuDanData.DoAnim.EggAnim:
				    m_EggSprite.alpha = 1f;
				    PlayEggAnim(m_EggAnim);

				    while (m_EggAnim.isPlaying)
				    {
					    yield return 1;
				    }

				    // Once the closing animation ends, the sprite switches to the open egg and the
				    // star sprite stays visible for nine frames.
				    m_EggSprite.spriteName = "eggopen";
                    m_XingXing.alpha = 1f;
					//播放9帧打开蛋的动画
                    for (int i = 0; i < 9; i++)
					{
						yield return 1;
					}
                    m_XingXing.alpha = 0f;

				    // The again-cost labels are filled in here, before any reward card appears.
				    RewardBtnAgainCost();
				    break;

                //播放稀有道具的动画
                case NiuDanData.DoAnim.SpecialAnim:
				    ShowSpecial(m_data.RewardItemInfoList[tenIndex]);
                    while (m_bSpecial)
                    {
                        yield return 1;
                    }
                    break;

                //播放稀有道具显示动画(单抽)
                case NiuDanData.DoAnim.ShowSpecialOneAnim:
				    // Waits for the rare card's entrance animation, shows the normal single card
				    // under it, waits for that card's animation, and then holds until the player
				    // dismisses the rare card before closing it.
				    UnityEngine.Animation animSpec =  ShowSpecial(m_data.RewardItemInfoList[0]);
				    while (animSpec.isPlaying)
				    {
					    yield return 1;
				    }
				    ShowRewardCardOne(m_data.RewardItemInfoList[0]);

				    m_AnimOrdinaryOne.SetActive(true);
                    
				    m_CardOneAnim.Play();
				    while (m_CardOneAnim.isPlaying)
				    {
					    yield return 1;
				    }
				    m_RewardOneButton.SetActive(true);
                    while (m_bSpecial)
                    {
                        yield return 1;
                    }
				    CloseSpecial();
				    break;

                //播放普通道具显示动画(单抽)
                case NiuDanData.DoAnim.ShowOneAnim:
				    // Brings up the dark background and the single or ten panel, chosen by
				    // niuDanKind, before the card plays.
				    RewardActive(true);
				    ShowRewardCardOne(m_data.RewardItemInfoList[0]);

				    m_AnimOrdinaryOne.SetActive(true);
                    
				    m_CardOneAnim.Play();
				    while (m_CardOneAnim.isPlaying)
				    {
					    yield return 1;
				    }
				    m_RewardOneButton.SetActive(true);
				    break;

                //播放道具显示动画(十连)
                case NiuDanData.DoAnim.ShowTenAnim:
                    // The ten-draw panel is switched on only for the first card. Later cards are
                    // added into it.
                    if (tenIndex == 0)
                    {
				        m_RewardTen.SetActive(true);
                    }

				    RewardActive(true);
				    NiuDanData.ItemInfo itemInfo = m_data.RewardItemInfoList[tenIndex];
				    this.m_ItemConStarTen[tenIndex].SetItemInfo(itemInfo.itemcode, itemInfo.nDays, itemInfo.nTimes, new ItemContrainStar.FormatItemName(SelectContent));
				    // The extra effect appears only for permanent items, where both nDays and
				    // nTimes are -1, matching the permanent case in SelectContent.
				    M_CardTenEffect[tenIndex].SetActive(itemInfo.nDays == -1 && itemInfo.nTimes == -1);

				    M_CardTen[tenIndex].SetActive(true);
				    M_TenAnimation[tenIndex].Play();
				    while (M_TenAnimation[tenIndex].isPlaying)
				    {
					    yield return 1;
				    }
                    tenIndex++;

                    // Shows the buttons after the tenth card. A ten-draw sequence therefore needs
                    // at least ten rewards in the list and ten entries in each of the ten-card
                    // arrays.
                    if (tenIndex >= 10)
                    {
                        m_RewardTenButton.SetActive(true);
                    }

				    break;
			}
		}
	}


	//翻牌前后在十连和单抽动画显示情况
	private void RewardActive(bool active)
	{
        RewardBackBG(active);
		// Picks the panel to toggle from niuDanKind, so it must be set for the current draw before
		// this runs.
		if (m_data.niuDanKind == NiuDanData.NiuDanKind.One)
		{
			m_RewardOne.SetActive(active);
		}
		else
		{
			m_RewardTen.SetActive(active);
		}
	}

	#endregion

	//一些重置操作
	private void ResetEgg()
	{
		// Puts the egg back to its closed, hidden state and rewinds the star sprite animation for
		// the next draw.
		m_EggSprite.spriteName = "eggclose";
        m_EggSprite.alpha = 0f;
		m_xingXingSpriteAnim.Reset();
	}

	//单抽物品领取奖励的点击事件
	void OnClickRewardOneOk()
	{
		// Clearing this makes the next fresh draw replay the button and star animations.
		m_bAgainBtnAnim = false;
		RewardBackBG(false);
		ResetRewardOne();
		ResetEgg();
	}

	//十连物品领取奖励的点击事件
	void OnClickRewardTenOk()
	{
		m_bAgainBtnAnim = false;
		RewardBackBG(false);
		ResetRewardTen();
	}

    //单抽物品领取奖励的点击事件(再来一次)
	void OnClickRewardOneAgain()
	{
		// Keeps the dark background up between draws. ResetRewardOne clears the click lock before
		// OnClickAgainOneBtn runs, so the lock check passes; in the reverse order the again
		// request would be rejected.
		m_bAgainBtnAnim = true;
        RewardBackBG(true);
        ResetRewardOne();
		ResetEgg();
		OnClickAgainOneBtn();
    }

	//十连物品领取奖励的点击事件(在来一次)
	void OnClickRewardTenAgain()
	{
		// ResetRewardTen also resets the egg and clears the lock before the again request is
		// raised.
		m_bAgainBtnAnim = true;
		ResetRewardTen();
		OnClickAgainTenBtn();
	}

	//重置单抽和十连中的所有物品
	private void ResetRewardOne()
	{
		m_bCanClick = false;
		m_RewardCardOne.SetActive(false);
		m_RewardOneButton.SetActive(false);
		m_RewardOne.SetActive(false);
	}

	private void ResetRewardTen()
	{
		m_bCanClick = false;
		// Always resets exactly ten cards, matching the ten-draw length checked in PlayAnimYield.
		for (int i = 0; i < 10; i++)
		{
			M_CardTen[i].SetActive(false);
			M_CardTenEffect[i].SetActive(false);
		}
		m_RewardTenButton.SetActive(false);
		m_RewardTen.SetActive(false);
		ResetEgg();
	}
	
	//在获取到物品界面中显示再抽一次需要支付的货币
	private void RewardBtnAgainCost()
	{
		// A single draw paid with a ticket always costs one ticket, so the label shows "1".
		string num = 1.ToString();
		switch (m_data.niuDanType)
		{
		case NiuDanData.NiuDanType.Coin:
			if (m_data.niuDanKind == NiuDanData.NiuDanKind.One)
			{
				if (m_data.CoinQuanNum > 0)
				{
					// Indexes 1 to 6 only change icons on the reward screens, never the main
					// buttons.
					SetCostIconAlpha(3);
					m_RewardOneBtnAgainCost.text = num;
				}
				else
				{
					SetCostIconAlpha(1);
					m_RewardOneBtnAgainCost.text = m_data.GCash.ToString();
				}
			}
			else
			{
				SetCostIconAlpha(5);
				// The ten-draw again cost is nine times the single price, as on the main button.
				m_RewardTenBtnAgainCost.text = (m_data.GCash * 9).ToString();
			}
			break;
		case NiuDanData.NiuDanType.Diamond:
			if (m_data.niuDanKind == NiuDanData.NiuDanKind.One)
			{
				if (m_data.DiamondQuanNum > 0)
				{
					SetCostIconAlpha(4);
					m_RewardOneBtnAgainCost.text = num;
				}
				else
				{
					SetCostIconAlpha(2);
					m_RewardOneBtnAgainCost.text = m_data.MCash.ToString();
				}
			}
			else
			{
				SetCostIconAlpha(6);
				m_RewardTenBtnAgainCost.text = (m_data.MCash * 9).ToString();
			}
			break;
		case NiuDanData.NiuDanType.Vip:
			// Vip reuses the diamond single-draw icon and the single-draw cost label.
			SetCostIconAlpha(2);
			m_RewardOneBtnAgainCost.text = m_data.VipCash.ToString();
			break;
		}
	}

	//播放蛋的动画
	private void PlayEggAnim(UnityEngine.Animation egg)
	{
		switch (m_data.niuDanType)
		{
		case NiuDanData.NiuDanType.Coin:
            // A VipShow of 0 selects the two-egg clips for gold and diamond; any other value
            // selects the single-egg clips.
            egg.Play(m_data.VipShow == 0 ? "TwoEggLeft" : "EggLeft");
			break;
		case NiuDanData.NiuDanType.Diamond:
            egg.Play(m_data.VipShow == 0 ? "TwoEggRight" : "NiuDan_EggClose");
			break;
		case NiuDanData.NiuDanType.Vip:
            egg.Play(m_data.VipShow == 1 ? "EggRight" : string.Empty);
			break;
		}
	}

 	//选择展示的服装名称或者道具名称
	private string SelectContent(int itemCode, int days, int times)
	{
		ItemInformationManager.ItemInformation item = Singleton<ItemInformationManager>.instance[itemCode];
		// An unknown item code gives an empty name, but the suffix below is still appended.
		string itemName = item == null ? string.Empty : Singleton<ItemInformationManager>.instance[itemCode].itemName;

        //永久
		if (days == -1 && times == -1)
		{
			itemName += UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_REQUEST_AGAIN_CALL_BACK_TIP5];
		}
        //时间
		else if (times == -1)
		{
			itemName += " " + days + UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_REQUEST_AGAIN_CALL_BACK_TIP6];
		}
        //道具
		else if (days == -1)
		{
			itemName += " ×" + times;
		}
		return itemName;
	}

 	//在十连和单抽中设置货币的显示*private
	private void SetCostIconAlpha(int index)
    {
        // Each case sets only its own icon group, and an index outside 1 to 10 changes nothing.
        switch (index)
        {
            case 1://金币-单抽
                m_GIconOne.alpha = 1f;
                m_MIconOne.alpha = 0f;
                m_GQuanIconOne.alpha = 0f;
                m_MQuanIconOne.alpha = 0f;
                break;
            case 2://钻石-单抽
                m_GIconOne.alpha = 0f;
                m_MIconOne.alpha = 1f;
                m_GQuanIconOne.alpha = 0f;
                m_MQuanIconOne.alpha = 0f;
                break;
            case 3://金券-单抽
                m_GIconOne.alpha = 0f;
                m_MIconOne.alpha = 0f;
                m_GQuanIconOne.alpha = 1f;
                m_MQuanIconOne.alpha = 0f;
                break;
            case 4://钻石券-单抽
                m_GIconOne.alpha = 0f;
                m_MIconOne.alpha = 0f;
                m_GQuanIconOne.alpha = 0f;
                m_MQuanIconOne.alpha = 1f;
                break;
            case 5://金币-十连
                m_GIconTen.alpha = 1f;
                m_MIconTen.alpha = 0f;
                break;
            case 6://钻石-十连
                m_GIconTen.alpha = 0f;
                m_MIconTen.alpha = 1f;
                break;
            case 7://金币-单抽
                m_GIconCost.alpha = 1f;
                m_GQuanIconCost.alpha = 0f;
                break;
            case 8://金券-单抽
                m_GIconCost.alpha = 0f;
                m_GQuanIconCost.alpha = 1f;
                break;
            case 9://钻石-单抽
                m_MIconCost.alpha = 1f;
                m_MQuanIconCost.alpha = 0f;
                break;
            case 10://钻石券-单抽
                m_MIconCost.alpha = 0f;
                m_MQuanIconCost.alpha = 1f;
                break;
            default:
                break;
        }
    }
    #region 说明打开

	public void OpenHelpPopup()
	{
		// Opens the serialized help popup.
		m_HelpPopup.Open ();
	}

    #endregion

    #region

    private void OnClickSpecial()
	{
		// Releases the m_bSpecial wait loops in PlayAnimYield, which then continue with the rest
		// of the sequence.
		m_bSpecial = false;
        m_SpecialPermanentAnim.SetActive(false);
        m_SpecialShow.SetActive(false);
	}
		
	void OnClickHelpCoin()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_ONCLICK_HO_WARDROBE);
		// Raises the shared event and then records in shared data which draw type the help refers
		// to.
		m_data.M_HelpType = NiuDanData.HelpType.Coin;
	}
	
	void OnClickHelpDiamond()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_ONCLICK_HO_WARDROBE);
		m_data.M_HelpType = NiuDanData.HelpType.Diamond;
	}
	
	void OnClickHelpVip()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_ONCLICK_HO_WARDROBE);
		m_data.M_HelpType = NiuDanData.HelpType.Vip;
	}

	#endregion
	//倒计时
	private IEnumerator CountDownTimes()
	{   
		// Runs until the component is disabled, which stops the coroutine. OnEnable starts it
		// again.
		while (true)
		{			
			yield return new WaitForSeconds(0.3f);

			// These are absolute end moments on the Time.time clock, because CountDTimes subtracts
			// Time.time from them.
			float gTime = m_data.M_EndGTime;
			float mTime = m_data.M_EndMTime;
			//界面上金币免费一次显示
			if (m_data.M_FreeGTimes > 0 && gTime <= 0)
			{
				m_GTimeLabel.text = UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_FORMAT_TIP1] + m_data.M_FreeGTimes + "/" + m_data.M_AllFreeGTimes;
			}
			else
			{
				m_GTimeLabel.text = CountDTimes(NiuDanData.NiuDanType.Coin, gTime) + UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_SHOW_TIME];
			}

            //界面上钻石免费一次显示
            if (mTime > 0)
            {
                m_MTimeLabel.text = CountDTimes(NiuDanData.NiuDanType.Diamond, mTime) + UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_SHOW_TIME];
			}
			else
			{
				m_MTimeLabel.text = UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_FORMAT_TIP2];
			}
		}
	}

	//倒计时*private
	private string CountDTimes(NiuDanData.NiuDanType type, float time)
	{
		// Rounds the remaining seconds up. For example, 3725.2 seconds left becomes 3726, which
		// gives hour 1, minute 62 % 60 = 2, second 6, shown as "01:02:06".
		int clockTime = Mathf.CeilToInt(time - Time.time);
		int hour = clockTime / 3600;
		int minute = clockTime / 60 % 60;
		int second = clockTime % 60;
		string m = string.Empty;
		string s = string.Empty;
		string h = string.Empty;
		// Once the time has passed, the negative remainder is written back as the end moment,
		// which makes the gTime <= 0 and mTime > 0 checks in CountDownTimes treat the timer as
		// expired.
		if (clockTime < 0)
		{
			if (type == NiuDanData.NiuDanType.Coin)
			{
				m_data.M_EndGTime = clockTime;
			}
			else
			{
				m_data.M_EndMTime = clockTime;
			}
		}

		// Pads each part to two digits. Hours of 100 or more keep all their digits.
		if (second < 10) { s = "0" + second; }
		else { s = second.ToString(); }

		if (minute < 10) { m = "0" + minute; }
		else { m = minute.ToString(); }

		if (hour < 10) { h = "0" + hour; }
		else { h = hour.ToString(); }

		return h + ":" + m + ":" + s;
	}

	//设置单抽或者十连抽获取后的界面背景
	private void RewardBackBG(bool isPlay)
	{
		// Plays the NGUI alpha tween forward to fade the dark background in, or in reverse to fade
		// it out. The collider is enabled only while it is shown, so it blocks clicks on the
		// buttons behind it.
		m_RewardBlackBgTw.Play(isPlay);
		m_RewardBlackBgBoxColl.enabled = isPlay;
	}
}
