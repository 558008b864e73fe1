/*
 * Runs the workshop screen. Awake picks a random NPC line and sets the achievement default type to
 * 5, which OnDestroy resets to 255. Start sets the popup parent, asks ComposeManager for reward
 * info and builds the player's model. The info reply fills the refresh cost and time through out
 * parameters and fades the NPC panel. Actions that cost something are confirmed in a notice dialog
 * before the ComposeManager request is made, and every reply is forwarded to the manager. Panels
 * in items are reached through ItemFlag indexes.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// 作坊状态机
/// </summary>
public class StateCompose : EventBehaviour
{
	public GameObject[] items;//作坊界:0-NPC讲话节点.1-新开放道具节点.2-新开放道具节点动画.3-节点完成提示框.4-NewPicture
	public List<GameObject> conditions;//任务节点
	public string[] extraFields;
	public GameObject[] extraItems;
	public GameObject popupParent;

    [SerializeField]
    private RoleShowRule showRule;
    [SerializeField]
    private Vector3 posRole;
    [SerializeField]
    private RenderShow renderShow;
    private RoleGroup roleGroup;
    private ComposeData _composeData = new ComposeData();

	public LanguageKey[] talks = { LanguageKey.COMPOSE_TALK_00, LanguageKey.COMPOSE_TALK_01,  LanguageKey.COMPOSE_TALK_02, 
									 LanguageKey.COMPOSE_TALK_03, LanguageKey.COMPOSE_TALK_04 };//作坊NPC说话池

    #region property
    private int[] _parts
    {
        get { return _composeData.parts; }
        set { _composeData.parts = value; }
    }

    private ComposeManager _composeManager
    {
        get { return Singleton<ComposeManager>.instance; }
    }
    
    public int userLevel
    {
        get { return DataShortcut.GetMyDatail().M_Level; }
    }

    private int _refreshCost
    {
        get { return _composeData.refreshCost; }
        set { _composeData.refreshCost = value; }
    }

    public string refreshTime
    {
        get { return _composeData.refreshTime; }
    }

    public string language
    {
        get { return _composeData.language; }
    }

    private GameObject _NPCPanel
    {
        get { return items[(int)ItemFlag.NPCPanel]; }
    }

    private GameObject _newOpenPanel
    {
        get { return items[(int)ItemFlag.NewOpenPanel]; }
    }

    private Animation _newOpenAnimation
    {
        get { return items[(int)ItemFlag.NewOpenAnimate].animation; }
    }

    private GameObject _completeDailog
    {
        get { return items[(int)ItemFlag.CompleteDailog]; }
    }

    #endregion

    #region monobehaviour

    void Awake()
    {
        //随机一个作坊NPC的台词
        if (talks.Length > 0)
        {
            // The integer Random.Range excludes its upper bound, so any of the talk keys can be
            // picked; an empty talks array leaves language empty.
            int talkId = UnityEngine.Random.Range(0, talks.Length);
            _composeData.language = UserMgr.getInstance.languageReader[talks[talkId]];
        }

        Singleton<AchieveManager>.instance.defalutTypeOpening = 5;
    }

	void Start ()
	{
        Popup.popupParent = popupParent;
        _composeManager.OnComposeRewardGetInfoReq();
        CreateMyPlayer();
    }

	void Update ()
	{
	}

	void OnDestroy ()
	{
        _composeManager.Clear();
        Singleton<AchieveManager>.instance.defalutTypeOpening = 255;
	}

    #endregion

    private void CreateMyPlayer()
    {
        RoleInfo roleInfo = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetUserData().GetMyRoleInfo(false);
        // The previous model is deleted before a new one is created, so calling this again does
        // not leave a second model; the new one is placed at posRole on the Player layer and
        // linked to renderShow.
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(roleGroup);
        roleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleInfo, true, showRule);
        roleGroup.transform.position = posRole;
        roleGroup.ChangeLayer("Player");
        RoleShowHelper.Link(roleGroup, renderShow, null);
    }

	/// <summary>
	/// 返回...按钮事件
	/// </summary>
	void OnComposeBackClick()
	{
        Singleton<SwitchSceneManager>.instance.BackToLastMainScene();
	}
    
    void OpenCompleteDialog(GameObject condition)
    {
        // IndexOf gives the clicked node's position in conditions, or -1 if the node is not in the
        // list.
        _composeManager.selectedConditionIndex = conditions.IndexOf(condition);
        SetGameObjectActive(_completeDailog, true, string.Empty);
    }

    void CloseCompleteDialog()
    {
        SetGameObjectActive(_completeDailog, false, string.Empty);
    }
    
    void OnComposeConditionCompleteClick()
    {
        _composeManager.OnComposeCompleteTaskReq();
        CloseCompleteDialog();
    }

    void OnAllComposeCompleteClick()
    {
        // The dialog appears only for a positive cost, which is formatted into the
        // COMPOSE_COMPLETE text; confirming calls OnComposeCompleteAllTaskReq.
        if (Singleton<ComposeManager>.instance.selectedProductCost > 0)
        {
            string notice = UserMgr.getInstance.languageReader[LanguageKey.COMPOSE_COMPLETE];
            string message = string.Format(notice, Singleton<ComposeManager>.instance.selectedProductCost);
            SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, message,
                                                                                           _composeManager.
                                                                                               OnComposeCompleteAllTaskReq, null, false);
        }
    }

    /// <summary>
    /// 制作完成商品触发事件
    /// </summary>
    void OnComposeProductSelected()
    {
        ShopInformationManager.ShopInformation shopInfo =
                    Singleton<ShopInformationManager>.instance[_composeManager.selectedProductID];

        // Only items with bigType 0 are tried on the model, and each click toggles them between
        // equipped and removed on the main role.
        if (Singleton<ItemInformationManager>.instance[shopInfo.itemCode].bigType == 0) //id为0的时候穿戴到小人身上
        {
            if (roleGroup.IsEquip(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1, shopInfo.itemCode))
            {
                roleGroup.UnEquip(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1, shopInfo.itemCode, null);
            }
            else
            {
                roleGroup.Equip(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1, shopInfo.itemCode);
            }
        }
    }

    void OnComposeRewardClick()
    {
        _composeManager.OnComposeGetRewardReq();
    }

    void OnComposeRefreshClick()
    {
        string notice = UserMgr.getInstance.languageReader[LanguageKey.COMPOSE_REFRESH];
        // The current refresh cost is formatted into the COMPOSE_REFRESH text; the refresh request
        // is sent only if the player confirms.
        string message = string.Format(notice, _refreshCost);
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, message,
                                                                                        _composeManager.
                                                                                            OnComposeRefreshReq, null, false);
    }
    
    /// <summary>
    /// 制作界面初始化
    /// </summary>
    /// <param name="message"></param>
    void OnComposeRewardGetInfoAck(Message message)
    {
        bool level;
        // The out parameters write straight into _composeData, so refreshCost and refreshTime stay
        // current for the refresh dialog and the refreshTime property.
        _composeManager.OnComposeRewardGetInfoAck(message, out level, out _composeData.refreshCost, out _composeData.refreshTime);
        
        bool newOpen;
        if (level)
        {
            newOpen = _composeManager.newOpenCount > 0;
        }
        else
        {
            newOpen = false;
        }

        ShowNPCPanel();
        HideSceneLoad.ShowScene = true;
    }

    IEnumerator AnimationFinish ()
    {
        // Checks once per frame until the new-open animation stops, then hides that panel and
        // starts the NPC panel fade.
        while (_newOpenAnimation.isPlaying)
        {
            yield return 1;
        }
        SetGameObjectActive(_newOpenPanel, false, string.Empty);
        ShowNPCPanel();
    }

    void ShowNPCPanel ()
    {
        // Fades the NPC panel to alpha 0 over 3 seconds; setting from to 1 makes it start fully
        // visible whatever its current alpha.
        TweenAlpha alpha = TweenAlpha.Begin(_NPCPanel, 3f, 0f);
        alpha.from = 1f;
        alpha.method = UITweener.Method.EaseInOut;
    }

    /// <summary>
    /// 制作界面获取制作道具报酬
    /// </summary>
    /// <param name="message"></param>
    void OnComposeGetRewardAck(Message message)
    {
        _composeManager.OnComposeGetRewardAck(message);
    }
    
    /// <summary>
    /// 制作界面单个道具制作完成
    /// </summary>
    /// <param name="message"></param>
    void OnComposeCompleteTaskAck(Message message)
    {
        _composeManager.OnComposeCompleteTaskAck(message);
    }
    
    /// <summary>
    /// 制作界面全部道具制作完成
    /// </summary>
    /// <param name="message"></param>
    void OnComposeCompleteAllTaskAck(Message message)
    {
        _composeManager.OnComposeCompleteAllTaskAck(message);
    }

    /// <summary>
    /// 制作界面刷新返回
    /// </summary>
    /// <param name="message"></param>
    void OnComposeRefreshAck(Message message)
	{
        // The refresh reply updates cost and time in place by ref, so the next refresh dialog
        // shows the new cost.
        _composeManager.OnComposeRefreshAck(message, ref _composeData.refreshCost, ref _composeData.refreshTime);
    }

    #region 新图鉴
    void CloseNewPicture()
    {
        SetGameObjectActive(items[(int)ItemFlag.Picture], false, string.Empty);
    }

    void OpenHelpDlg()
    {
        SetGameObjectActive(items[(int)ItemFlag.Picture], true, string.Empty);
    }
    #endregion

    /// <summary>
    /// The order of these values must match the layout of the items array described on that field.
    /// </summary>
    private enum ItemFlag
    {
        NPCPanel,//制作提示
        NewOpenPanel,
        NewOpenAnimate,
        CompleteDailog,//任务节点
        Picture//新图鉴
    }

    private class ComposeData
    {
        public int refreshCost = 0;
        public string refreshTime = string.Empty;
        public string language = string.Empty;
        /// <summary>
        /// Holds 23 entries by default, read and replaced through the _parts property.
        /// </summary>
        public int[] parts = new int[23];
    }
}
