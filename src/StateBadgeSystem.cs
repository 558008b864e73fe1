/*
 * Runs the badge screen. On start it asks the badge manager for the full badge list with protocol
 * 10 and sends socket message 700/118. Picking a badge in the grid reads that badge's state and
 * equip state from the CSV data, sets the two button labels and fills two flags, isActiveLight and
 * isTakeLight. clickSpriteBtn copies those flags onto the buttons, and the request methods use
 * them to decide whether to close the panel. Requests go through BadgeOperatorReq to the manager,
 * and the *_ACK handlers hand each reply back to it, update ticks or ordering, show prompts and
 * raise game events.
 */
using UnityEngine;
using System.Collections.Generic;

public class StateBadgeSystem : EventBehaviour
{

	/// <summary>
	/// Searches for the object tagged "Waiting" on every access and returns its first child;
	/// LateUpdate passes it to the socket each frame.
	/// </summary>
	private GameObject PanelWaitting
	{
		get { return GameObject.FindWithTag ("Waiting").transform.GetChild (0).gameObject; }
	}

	/// <summary>
	/// The grid's selected item is the badge id used everywhere in this class; index and
	/// badgeinfoId both return it.
	/// </summary>
	public GridIntContents intbadgeIds;//所有勋章贴图

	public Transform badgeAttribute;//勋章属性打开界面
	public Transform badgeClickPtn;//点击打开上面的界面
	public Transform badgeLand;//勋章土地界面
	public Transform badgeUse;//勋章带上去
	public Transform badgeActive;//勋章激活
	public UIChangeButton buttonUse;
	public UIChangeButton buttonActive;
	private bool isHeadInfoShow = false;
	public UILabel[] BadgeBtnLabels = new UILabel[2];
	public Transform ClickShowTipPanel;//点击勋章属性显示界面
	private GameObject objClick;
	public List<Transform> ClickListeners = new List<Transform>();
	private Vector3 posInit = Vector3.zero;

	private BadgeSystemManager badgeSystem
	{
		get { return Singleton<BadgeSystemManager>.instance; }
	}
	
	private BadgeCSVData badgecsv
	{
		get { return Singleton<BadgeCSVData>.instance; }
	}
	
	private UserMgr user
	{
		get { return UserMgr.getInstance; }
	}

	public int index
	{
		get { return (int)(intbadgeIds.selectedItem); }
	}

	/// <summary>
	/// Returns exactly the same value as index, logging it first.
	/// </summary>
	public int badgeinfoId
	{
		get {
			Debug.Log (index);
			return index;
		}
	}

	private bool isActiveLight = false;
	private bool isTakeLight = false;

	public GameObject[] items;
	public string[] extraFields;
	public GameObject[] extraItems;
	private BadgeData data = new BadgeData ();

	void Start ()
	{
		// Protocol 10 is sent with no arguments through the badge manager, while the socket
		// message carries the single argument 4.
		BadgeOperatorReq (10);
		Singleton<ClientSocket>.instance.SendMessage (700, 118, new object[1] { 4 });
	}
	void Update ()
	{
		if(Input.GetMouseButtonDown(0))
		{
			// The tooltip is hidden only on a left-button press while the attribute panel is shown
			// and the pointer is outside its screen box.
			bool isActive = badgeAttribute.gameObject.activeInHierarchy;
			if(isActive && !isInClickBox(Input.mousePosition))
			{
				ClickShowTipPanel.gameObject.SetActive(false);
			}
		}
	}

	void LateUpdate ()
	{
		Singleton<ClientSocket>.instance.SwitchWaiting (PanelWaitting);
	}

	void OnDestroy ()
	{
		badgeSystem.Clear ();
	}

	public void initShowBadge()
	{
		UIEventListener.Get (badgeClickPtn.gameObject).onClick = clickBadgeAttributeBtn;
	}

	public void clickStyleNormal(bool isSelected)
	{
		// Each style toggle writes only when it becomes selected, so the deselect callback of the
		// toggle being left does not overwrite the new type id.
		if(isSelected)
		{
			Singleton<BadgeCSVData>.instance.selectTypeID = 1;
		}
	}
	public void clickStylePrivate(bool isSelected)
	{
		if(isSelected)
		{
			Singleton<BadgeCSVData>.instance.selectTypeID = 2;
		}
	}
	public void clickStyleExtreme(bool isSelected)
	{
		if(isSelected)
		{
			Singleton<BadgeCSVData>.instance.selectTypeID = 3;
		}
	}
	public void clickSpriteBtn (GameObject selectObject)
	{
		int badgeState = badgecsv [badgeinfoId].badgestate;
		Singleton<BadgeSystemManager>.instance.selectId = index;
		// This must run before the two enable lines below, because it is what sets the flags they
		// copy.
		showPanelBadgeSetting (badgeinfoId);
		bool isActive = badgeLand.gameObject.activeSelf;
		if (!isActive) {
			SetGameObjectActive(badgeLand.gameObject, true, string.Empty);
		}
		buttonActive.isEnabled = isActiveLight;
		buttonUse.isEnabled = isTakeLight;
	}

	public void showPanelBadgeSetting (int id)
	{
		int type = (int)badgecsv [id].badgeAttributeType - 1;
		int stateId = (int)badgecsv [id].badgestate;
		int usedStateId = (int)badgecsv [id].badgeusedState;
		int activeUseIndex = 0;
		// States 0 and 1 (owned) show the upgrade label (index 1 of badgeStateAssets), and states 2
		// and up show the activate label. The activate/upgrade flag is lit only for states 0 and 2.
		if (stateId < 2) {//未激活
			activeUseIndex = 1;
			if(stateId == 0)
			{
				isActiveLight = true;
			}
			else
			{
				isActiveLight = false;
			}
			isTakeLight = true;
		} else {//已激活
			activeUseIndex = 0;
			if(stateId == 2)
			{
				isActiveLight = true;
			}
			else
			{
				isActiveLight = false;
			}
			isTakeLight = false;
		}
		// A used state of 1 turns the take flag back on, even for badges whose state is 2 or
		// higher.
		if(usedStateId == 1)
		{
			isTakeLight = true;			
		}
		// headShowPos is 1-based while adornBadgeTable is keyed from zero; for example,
		// headShowPos 3 looks up slot 2.
		int pos = (int)badgecsv [id].headShowPos - 1;
		bool isExistShowBadge = badgeSystem.adornBadgeTable.ContainsKey (pos);
		// An unused badge whose head slot is already taken switches to label index 2, the third
		// use label; e.g. used state 0 with slot 2 occupied shows BADGE_KEY_TIHUAN.
		if (isExistShowBadge && usedStateId == 0) {
			usedStateId = 2;
		}
		Singleton<LogManager>.instance.DebugLog (id + "_" + usedStateId + "_" + stateId + "_" + badgecsv [id].headShowPos);
		LanguageKey[] badgeStateAssets = { LanguageKey.BADGE_KEY_JIHUO, LanguageKey.BADGE_KEY_SHENGJI };
		LanguageKey[] badgeUseAssets = { LanguageKey.BADGE_KEY_ZHUANGBEI, LanguageKey.BADGE_KEY_XIEXIA, LanguageKey.BADGE_KEY_TIHUAN };
		// Label 0 is the activate/upgrade button and label 1 is the equip button; usedStateId must
		// stay within 0..2 to index badgeUseAssets.
		BadgeBtnLabels [0].text = UserMgr.getInstance.languageReader [badgeStateAssets [activeUseIndex]];
		BadgeBtnLabels [1].text = UserMgr.getInstance.languageReader [badgeUseAssets [usedStateId]];
	}

	public void clickClosebtn ()
	{
        SetGameObjectActive(badgeLand.gameObject, false, string.Empty);
	}

	public void OnBadgeSystemBackClick ()
	{
		Singleton<SwitchSceneManager>.instance.BackToLastMainScene ();
	}

	public void badgeActiveUpdateReq ()
	{
		// When the flag is lit, the badge panel is closed before the request goes out.
		if(isActiveLight)
		{
			clickClosebtn();
		}
		// State 0 sends protocol 4 (upgrade) and state 2 sends protocol 2 (activate). Any other
		// state sends nothing.
		if (badgeSystem [badgeinfoId].badgeState == 0) {
			BadgeOperatorReq (4, badgeinfoId);
		}
		if (badgeSystem [badgeinfoId].badgeState == 2) {
			BadgeOperatorReq (2, badgeinfoId);
		}
	}

	public void badgeEquipRemoveReq ()
	{//头饰还是在的情况下，可以走卸下的功能，只是请求的时候需要传入被替换的 id
		if(isTakeLight)
		{
			clickClosebtn();
		}
		// For an unused badge, any badge already in the same head slot is first removed with
		// protocol 8, then the selected badge is equipped with protocol 6; a used badge is only
		// removed.
		if (badgeSystem [badgeinfoId].isUsedBadge == 0) {
			int pos = badgecsv [badgeinfoId].headShowPos - 1;
			bool isExistShowBadge = badgeSystem.adornBadgeTable.ContainsKey (pos);
			if (isExistShowBadge) {
				int showBadgeId = badgeSystem.adornBadgeTable [pos];
				BadgeOperatorReq (8, showBadgeId);
			}
			BadgeOperatorReq (6, badgeinfoId);
		} else {
			BadgeOperatorReq (8, badgeinfoId);
		}
	}

	public void clickBadgeAttributeBtn(GameObject badgeAddbtn)
	{
		bool isActive = badgeAttribute.gameObject.activeSelf;
		// The button shows iconAdd when the panel is about to close and iconCut when it is about
		// to open.
		string[] hashtable = new string[] {"iconAdd","iconCut"};
		UISprite badgebtn = badgeClickPtn.GetComponent<UISprite>();
		badgebtn.spriteName = isActive?hashtable[0]:hashtable[1];

		badgeAttribute.gameObject.SetActive (!isActive);
		if(isActive)
		{
			// Listener index 2 is never wired to the tooltip; removing the handler on close
			// mirrors adding it on open, so handlers do not pile up across toggles.
			for(int index = 0; index < ClickListeners.Count; index++)
			{
				if(index == 2)
				{
					continue;
				}
				UIEventListener.Get(ClickListeners[index].gameObject).onClick -= clickBadgeTipsShow;
			}
			ClickShowTipPanel.gameObject.SetActive(false);
		}
		else
		{		
			for(int index = 0; index < ClickListeners.Count; index++ )
			{
				if(index == 2)
				{
					continue;
				}
				UIEventListener.Get(ClickListeners[index].gameObject).onClick += clickBadgeTipsShow;
			}
		}
	}

	private bool isInClickBox(Vector3 pos)
	{
		// Converts the widget's top-left and bottom-right world corners to screen points; screen y
		// grows upward, so minPos holds the larger y. The strict comparisons treat a point on the
		// edge as outside.
		Camera cam = NGUITools.FindCameraForLayer(badgeAttribute.gameObject.layer);
		Bounds bounds = NGUIMath.CalculateAbsoluteWidgetBounds(badgeAttribute,false,false );
		Vector3 minPos = cam.WorldToScreenPoint (new Vector3 (bounds.min.x,bounds.max.y));
		Vector3 maxPos = cam.WorldToScreenPoint(new Vector3 (bounds.max.x,bounds.min.y));
		if(pos.x > minPos.x && pos.x < maxPos.x && pos.y > maxPos.y && pos.y < minPos.y)
		{
			return true;
		}
		return false;
	}

	public void clickBadgeTipsShow(GameObject clickTipsFlag)
	{
		// The first call only records the tooltip's starting local position in posInit and shows
		// nothing; objClick is set at the end of every call.
		if (objClick != null) {
			bool isExist = ClickListeners.Contains (clickTipsFlag.transform);
			if (!isExist) {
				ClickShowTipPanel.gameObject.SetActive (false);
			} else {
				// These three arrays are indexed by the listener's position, so they need as many
				// entries as ClickListeners has.
				LanguageKey[] attrLanguageKey = new[]{LanguageKey.BADGE_PREP_JINBIJIACHENG,
					LanguageKey.BADGE_PREP_JINGYANJIACHENG,
					LanguageKey.BADGE_PREP_ZHONGZHISHIJIANSUODUAN,
					LanguageKey.BADGE_PREP_ZHONGZHISHIJIANSUODUAN,
					LanguageKey.BADGE_PREP_XINGSHANGZHIJIACHENG};
				string[] spriteNames = new string[]{"1","5","4","9","8"};
                string[] attrIcons = new string[] { "icon金币", "exp_icon_exp", "爱心", "沙漏", "星尚值 图标" };
				int tipsIndex = ClickListeners.IndexOf(clickTipsFlag.transform);
				// Offsets the tooltip vertically by the clicked listener's distance from the
				// first; e.g. listener 0 at y 0 and listener 3 at y -120 place it 120 below
				// posInit.
				float dyLine = ClickListeners[tipsIndex].localPosition.y - ClickListeners[0].localPosition.y;
				ClickShowTipPanel.localPosition = posInit + new Vector3(0,dyLine,0);
				
				ClickShowTipPanel.gameObject.SetActive (true);
				UILabel tipsLabel = ClickShowTipPanel.gameObject.GetComponentInChildren<UILabel> ();
				UISprite iconAttrSprite = ClickShowTipPanel.Find ("Icon").gameObject.GetComponent<UISprite> ();
				iconAttrSprite.spriteName = attrIcons[tipsIndex];
				string tipsFormat = UserMgr.getInstance.languageReader[attrLanguageKey[tipsIndex]];
				int btnAttrCount = badgecsv.badgeAllAttributeValue[tipsIndex];
                // Only the fourth attribute (index 3) is shown as a percentage, e.g. 15 becomes
                // "15%".
                string strAttrRes = tipsIndex == 3 ? btnAttrCount + "%" : btnAttrCount.ToString();
                string tipsText = string.Format(tipsFormat, strAttrRes);
                tipsLabel.text = tipsText;
			}
		} else if (objClick == null) {
			posInit = ClickShowTipPanel.localPosition;
		}
		objClick = clickTipsFlag;
	}

	public void BadgeOperatorReq (int protocol, params object[] args)
	{
		badgeSystem.SendMessage(protocol, args);
	}

	public void Active_BADGEJIHUOACK(Message message)
	{
		// Status 0 shows the activation prompt; any other status is only logged.
		int status = badgeSystem.badgeActiveAck (message,badgeinfoId);
		if(status == 0)
		{
			string strContext = UserMgr.getInstance.languageReader [LanguageKey.BADGE_KEY_JIHUOCHENGGONG];
			PromptDlg.getInstance.initSimple(strContext,-250);
		}
		else
		{
			Singleton<LogManager>.instance.DebugLogError("active is fail!");
		}		
	}

	public void UpGrade_BADGEUPACK(Message message)
	{
		// Results 0 and 20 are both handled as success: the badges are reordered for the selected
		// type and the upgrade prompt is shown. The event fires for every result.
		int result = badgeSystem.badgeUpgrateAck (message,badgeinfoId);
		if (result == 0) {
			badgecsv.MakeBadgeOrder(badgecsv.selectTypeID);
			string strContext = UserMgr.getInstance.languageReader [LanguageKey.BADGE_KEY_SHENGJICHENGGONG];
			PromptDlg.getInstance.initSimple(strContext,-250);
		} else if(result == 20)
		{
			badgecsv.MakeBadgeOrder(badgecsv.selectTypeID);
			string strContext = UserMgr.getInstance.languageReader [LanguageKey.BADGE_KEY_SHENGJICHENGGONG];
			PromptDlg.getInstance.initSimple(strContext,-250);
		}
		else{
			Singleton<LogManager>.instance.DebugLogError("upgrade is fail!");
		}
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BADGE_UPGRADE_ACK, result);
	}

	public void Equip_BADGEUSEACK(Message message)
	{
		int result = badgeSystem.badgeUseAck (message);
		if (result == 0) {
			// Marks the currently selected badge with the equip tick.
			badgecsv[badgeinfoId].badgeTickShow = BadgeTickEquip.TickShow;
		}
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BADGE_EQUIPUSE_ACK, result);
	}

	public void Remove_BADGENOUSEACK(Message message)
	{
		int result = badgeSystem.badgeNoUseAck (message);
		if (result == 0) {
			// The ack names the removed badge, which is not the selected one when a badge is
			// replaced.
			byte ok = 0;
			int noUseId = 0;
			// Reads the reply again from its start: the status byte, then the removed badge id.
			message.Clear ().Pop<byte> (ref ok).Pop<int> (ref noUseId);
			badgecsv[noUseId].badgeTickShow = BadgeTickEquip.RemoveShow;
		}
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BADGE_REMOVEUSE_ACK, result);
	}

	public void GetAllInfo_BADGECHECKACK(Message message)
	{
		int result = badgeSystem.badgeCheckAck (message);
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BADGE_ALLINFOCHECK_ACK, result);
		// The scene is revealed only after the full badge info reply has been handled.
		HideSceneLoad.ShowScene = true;
	}

	public class BadgeData
	{

	}
}
