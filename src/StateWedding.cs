/*
 * Shows the wedding room and relays its input: Start announces the view with WEDDING_VIEW_OPEN and
 * WEDDING_VIEW_START, button handlers raise GameEvents for WeddingControl, and the public methods
 * are how that controller sets labels, buttons, roles, the countdown and effects. The four slots
 * index the parallel arrays posRole, m_RotRole, m_MasterIconPos, m_PlayerInfoMenuPos and
 * roleGroups. Awake records the camera pose and the invite button's position so ResetCamera and
 * SetInviteButtonPosition can put them back. Wish effect prefabs arrive by item id through
 * OnEffectInitFinished. PlayWishEffect spawns them from the WishPool pool into an EffectAssetInfo,
 * and DestroyEffect despawns them and runs the finish callback.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 婚礼房间场景 (State.StateWedding). Shows the four wedding slots, the room info and buttons, the
/// countdown and ceremony, and the wish effects; WeddingControl drives it through the events it
/// raises.
/// </summary>
public class StateWedding : BaseView
{
    /// <summary>
    /// Callback that DestroyEffect runs after despawning; OnEffectFinished fits it and clears the
    /// info's instance.
    /// </summary>
    public delegate void OnEffectFinish(EffectAssetInfo info);

    private const string WISH_POOL = "WishPool";
    /// <summary>
    /// Length of every per-slot array; CreateRole and RemoveRole ignore a slot at or past
    /// roleGroups.Length.
    /// </summary>
    private const int WEDDING_SLOT_COUNT = 4;

    [SerializeField]
    private RoomScene m_RoomScene;
    [SerializeField]
    private RoleShowRule roleShowRule;
    /// <summary>
    /// World positions per slot, applied to the role by CreateRole.
    /// </summary>
    [SerializeField]
    private Vector3[] posRole = new Vector3[WEDDING_SLOT_COUNT];
    /// <summary>
    /// Euler angles per slot, turned into the role's rotation with Quaternion.Euler.
    /// </summary>
    [SerializeField]
    private Vector3[] m_RotRole = new Vector3[WEDDING_SLOT_COUNT];
    /// <summary>
    /// Local positions of the master icon, indexed by the slot SetMasterIconPos gets.
    /// </summary>
    [SerializeField]
    private Vector3[] m_MasterIconPos = new Vector3[WEDDING_SLOT_COUNT];
    /// <summary>
    /// Menu positions per slot, handed to playinfoMenu.SetPos.
    /// </summary>
    [SerializeField]
    private Vector3[] m_PlayerInfoMenuPos = new Vector3[WEDDING_SLOT_COUNT];
    /// <summary>
    /// Where the invite button goes while the shop button is hidden.
    /// </summary>
    [SerializeField]
    private Vector3 m_InviteButtonPos;

    //房间信息
    [SerializeField]
    private UILabel m_LabelRoomNum;
    [SerializeField]
    private UILabel m_LabelRoomName;
    [SerializeField]
    private UILabel m_LabelRoomLimit;
    [SerializeField]
    private UILabel m_LabelAddLimit;
    [SerializeField]
    private UILabel m_LabelSongName;
    [SerializeField]
    private UILabel m_LabelBlessing;
    [SerializeField]
    private UILabel m_LabelCountDown;
    [SerializeField]
    private UILabel m_LabelTips;
    [SerializeField]
    private UILabel m_LabelWishTips;

    //按钮
    [SerializeField]
    private GameObject m_BtnRename;
    [SerializeField]
    private UIButton m_BtnStart;
    [SerializeField]
    private GameObject m_BtnInvite;
    [SerializeField]
    private GameObject m_BtnShop;
    [SerializeField]
    private GameObject m_BtnSlotInviteRight;
    [SerializeField]
    private GameObject m_BtnSlotInviteLeft;
    [SerializeField]
    private UISprite m_SpriteEffectButton;
    [SerializeField]
    private UISprite m_SpriteUIButton;
    [SerializeField]
    private UISprite m_SpriteMusicButton;
    [SerializeField]
    private UISprite m_SpriteMasterIcon;

    //面板
    [SerializeField]
    private GameObject m_UIRoot;
    [SerializeField]
    private GameObject m_CountDownNode;
    [SerializeField]
    private GameObject m_PanelBuyConfirm;
    [SerializeField]
    private RoomPlayerInfoMenuView playinfoMenu;
    [SerializeField]
    private Popup m_SelfInfoPopup;
    [SerializeField]
    private Popup m_InvitePopup;
    [SerializeField]
    private Popup m_WatchListPopup;
    [SerializeField]
    private Popup m_WishPopup;
    [SerializeField]
    private Popup m_ShopPopup;
    [SerializeField]
    private AudioSource m_WeddingMusic;
    [SerializeField]
    private Transform m_CameraTrans;
    [SerializeField]
    private Animator m_CameraAnimator;

    /// <summary>
    /// A null entry is an empty slot; CreateRole fills it, RemoveRole empties it, and OnDestroy
    /// passes every entry to DeleteRole.
    /// </summary>
    private RoleGroup[] roleGroups = new RoleGroup[WEDDING_SLOT_COUNT];
    /// <summary>
    /// Camera pose from Awake, restored by ResetCamera.
    /// </summary>
    private Vector3 m_CameraPos;
    private Quaternion m_CameraRot;
    /// <summary>
    /// Invite button position from Awake, used while the shop button is shown.
    /// </summary>
    private Vector3 m_InviteButtonOrgPos;

    //wish effect prefabs by item id
    private Dictionary<int, GameObject> m_WishAssets = new Dictionary<int, GameObject>();
    private SpawnPool m_WishPool;

    #region Unity MonoBehaviour
    void Awake()
    {
        // The pool is created when the view wakes, before any wish effect can be spawned from it.
        m_WishPool = PoolManager.Pools.Create(WISH_POOL);
        if (m_CameraTrans != null)
        {
            // Taken before any camera animation runs, so ResetCamera returns to the room's
            // starting view.
            m_CameraPos = m_CameraTrans.localPosition;
            m_CameraRot = m_CameraTrans.localRotation;
        }
        m_InviteButtonOrgPos = m_BtnInvite.transform.localPosition;
        // The buy confirmation and the countdown start hidden until the controller asks for them.
        HideBuyConfirmPanel();
        m_CountDownNode.SetActive(false);
    }

    void Start()
    {
        // Open carries this view, and start is raised only after it.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_VIEW_OPEN, this);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_VIEW_START);
    }

    void OnDestroy()
    {
        // Each role is passed to RoleFactory.DeleteRole before WEDDING_VIEW_CLOSE goes out.
        for (int i = 0; i < roleGroups.Length; i++)
        {
            SingletonBehaviour<RoleFactory>.instance.DeleteRole(roleGroups[i]);
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_VIEW_CLOSE, this);
    }
    #endregion

    #region 按钮事件
    void OnStartClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_MASTER_START);
    }

    void OnBuyHallLimitClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_BUY_HALLLIMIT_CLICK);
    }

    void OnBuyConfirmClick()
    {
        // The panel closes first, then the purchase event is raised.
        HideBuyConfirmPanel();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_BUY_HALLLIMIT);
    }

    void HideBuyConfirmPanel()
    {
        m_PanelBuyConfirm.SetActive(false);
    }

    void OnEndClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_END);
    }

    void OnEffectButtonClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_HIDE_EFFECT_BUTTON_CLICKED);
    }

    void OnSwitchUIButtonClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_SWITCHUI_BUTTON_CLICKED);
    }

    void OnMusicButtonClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_MUSICBUTTON_CLICKED);
    }

    //邀请观众进入右边(2)或左边(3)的位置
    void OnSlotInviteRightClick()
    {
        OpenWatchList(2);
    }

    void OnSlotInviteLeftClick()
    {
        OpenWatchList(3);
    }

    void OpenWatchList(int slot)
    {
        // The chosen side slot goes out with the event before the watch list opens.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_INVITE_PLAYER_TO_SLOT, slot);
        m_WatchListPopup.Open();
    }

    void OnInviteClick()
    {
        m_InvitePopup.Open();
    }

    /// <summary>
    /// The friend list sends the chosen nickname here.
    /// </summary>
    public void SendInvite(string nickname)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_SEND_INVTE, nickname);
    }

    void OnShopClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_SHOW_WEDDINGSHOP);
        m_ShopPopup.Open();
    }

    void OnWishClick()
    {
        m_WishPopup.Open();
    }

    void OnLeaveClick()
    {
        // Leaving names the community hall as the scene to go to.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_OUTOF, State.StateCommunityHall);
    }

    void OnRoleGroupClick(RoleGroup roleGroup)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ONCLICK_PLAYER_MODEL, roleGroup);
    }
    #endregion

    #region 房间信息
    public void InitWeddingRoomInfo(string num, string name, string limit, string addLimitTxt, string music)
    {
        m_LabelRoomNum.text = num;
        m_LabelRoomName.text = name;
        m_LabelRoomLimit.text = limit;
        m_LabelAddLimit.text = addLimitTxt;
        m_LabelSongName.text = music;
        // Item code 0 here; UseNewScene passes an item code instead.
        m_RoomScene.RefreshScene(ROOM_TYPE.WEDDING, 0);
    }

    public void RefreshRoomLimit(string limit)
    {
        m_LabelRoomLimit.text = limit;
    }

    public void SetCurrentSongName(string name)
    {
        m_LabelSongName.text = name;
    }

    public void SetTotalBlessing(int blessing)
    {
        m_LabelBlessing.text = blessing.ToString();
    }

    public void ShowTipsInfo(string tips)
    {
        PromptDlg.getInstance.initSimple(tips, -250f);
    }

    public void ShowBuyConfirmPanel()
    {
        m_PanelBuyConfirm.SetActive(true);
    }
    #endregion

    #region 按钮状态
    public void ShowRoomReNameButton()
    {
        m_BtnRename.SetActive(true);
    }

    public void HIdeRoomNameButton()
    {
        m_BtnRename.SetActive(false);
    }

    public void ShowStartButton()
    {
        m_BtnStart.gameObject.SetActive(true);
    }

    public void HideStartButton()
    {
        m_BtnStart.gameObject.SetActive(false);
    }

    public void SetStartButtonEnabel()
    {
        m_BtnStart.isEnabled = true;
    }

    public void SetStartButtonDisable()
    {
        m_BtnStart.isEnabled = false;
    }

    public void ShowInviteButton()
    {
        m_BtnInvite.SetActive(true);
    }

    public void HideInviteButton()
    {
        m_BtnInvite.SetActive(false);
    }

    public void ShowShopButton()
    {
        m_BtnShop.SetActive(true);
    }

    public void HideShopButton()
    {
        m_BtnShop.SetActive(false);
    }

    /// <summary>
    /// The invite button of a side slot shows while that slot has nobody in it.
    /// </summary>
    public void RefreshIRghtSlotInviteButton(bool show)
    {
        // While WeddingData reports the UI hidden, the button stays off even when show is true.
        m_BtnSlotInviteRight.SetActive(show && !DataShortcut.M_WeddingData.GetIsHideUI());
    }

    public void RefreshLeftSlotInviteButton(bool show)
    {
        m_BtnSlotInviteLeft.SetActive(show && !DataShortcut.M_WeddingData.GetIsHideUI());
    }

    public void HideSlotInviteButton()
    {
        m_BtnSlotInviteRight.SetActive(false);
        m_BtnSlotInviteLeft.SetActive(false);
    }

    public void RefreshEffectButton(bool isHide)
    {
        m_SpriteEffectButton.spriteName = isHide ? "G_Bt_EffectOff" : "G_Bt_EffectOn";
    }

    public void RefreshUIButton(bool isHide)
    {
        m_SpriteUIButton.spriteName = isHide ? "G_Bt_UIOff" : "G_Bt_UIOn";
    }

    public void SetUIShowOrHide(bool isHide)
    {
        // Hides the whole UI root; the slot invite buttons also check the hidden flag through
        // WeddingData.
        m_UIRoot.SetActive(!isHide);
    }

    public void SetMusicButtonSprite(string spriteName)
    {
        m_SpriteMusicButton.spriteName = spriteName;
    }

    /// <summary>
    /// The room master's invite button takes the shop button's place when the shop is hidden.
    /// </summary>
    public void SetInviteButtonPosition()
    {
        // Reads the shop button's active state, so call it after ShowShopButton or HideShopButton:
        // a shown shop keeps the position from Awake, a hidden one moves the button to
        // m_InviteButtonPos.
        m_BtnInvite.transform.localPosition = m_BtnShop.activeSelf ? m_InviteButtonOrgPos : m_InviteButtonPos;
    }
    #endregion

    #region 倒计时
    public void OnBeginCountDown()
    {
        m_CountDownNode.SetActive(true);
    }

    public void ShowCoutDonw(int second)
    {
        // Negative seconds show as 0, so a late tick reads 0 rather than -1.
        if (second < 0)
        {
            second = 0;
        }
        m_LabelCountDown.text = second.ToString();
    }
    #endregion

    #region 角色
    public void CreateRole(byte slot, RoleInfo roleInfo)
    {
        // slot is a byte, so only the upper bound needs checking; a null info is ignored too.
        if (slot >= roleGroups.Length || roleInfo == null)
        {
            return;
        }
        // The first role in a slot is built on the "3D" layer with the click callback; later calls
        // reuse it and only swap its main avatar.
        if (roleGroups[slot] == null)
        {
            roleGroups[slot] = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleInfo, false, roleShowRule);
            roleGroups[slot].ChangeLayer("3D");
            roleGroups[slot].SetAvatarClickCallback(OnRoleGroupClick);
        }
        else
        {
            roleGroups[slot].ChangeAvatarInfo(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1, roleInfo.M_MainAvatar);
        }
        // Position, rotation and the slot's fixed motion are set on every call, for a new role or
        // a reused one.
        roleGroups[slot].gameObject.transform.position = posRole[slot];
        roleGroups[slot].gameObject.transform.rotation = Quaternion.Euler(m_RotRole[slot]);
        roleGroups[slot].PlayFixedMotionByID(DataShortcut.M_RoomData.GetDirectId(slot));
    }

    public void RemoveRole(byte slot)
    {
        if (slot < roleGroups.Length)
        {
            SingletonBehaviour<RoleFactory>.instance.DeleteRole(roleGroups[slot]);
            // Cleared so the next CreateRole for this slot builds a new role.
            roleGroups[slot] = null;
        }
    }

    public void SetMasterIconPos(int slot)
    {
        // An invalid slot, such as -1, hides the icon by setting alpha to 0 instead of
        // deactivating it.
        if (slot < 0 || slot >= m_MasterIconPos.Length)
        {
            m_SpriteMasterIcon.alpha = 0;
            return;
        }
        m_SpriteMasterIcon.alpha = 1;
        m_SpriteMasterIcon.transform.localPosition = m_MasterIconPos[slot];
    }

    public void ShowPlayerInfoMenu()
    {
        playinfoMenu.gameObject.SetActive(true);
    }

    public void SetPlayerInfoMenuPos(int slot)
    {
        // No range check here: slot must be a valid index of m_PlayerInfoMenuPos, or the lookup
        // throws.
        playinfoMenu.SetPos(slot, m_PlayerInfoMenuPos[slot]);
    }

    public void ShowSelfPlayerInfoPanel(string nickname)
    {
        // The panel's data is asked for by event before the popup opens.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_BASE_OPEN, CommonData.ShowPanelType.Player, nickname);
        m_SelfInfoPopup.Open();
    }
    #endregion

    #region 婚礼
    public void UseNewScene(int itemCode)
    {
        m_RoomScene.RefreshScene(ROOM_TYPE.WEDDING, itemCode);
    }

    /// <summary>
    /// The couple (slots 0 and 1) play their wedding motions.
    /// </summary>
    public void StartWedding(string[] brideAnims, string[] groomAnims)
    {
        // The countdown and start button go away first; each partner's motions play only if that
        // slot has a role.
        m_CountDownNode.SetActive(false);
        HideStartButton();
        if (roleGroups[0] != null)
        {
            roleGroups[0].PlayMotionList(brideAnims, null, "Motion/");
        }
        if (roleGroups[1] != null)
        {
            roleGroups[1].PlayMotionList(groomAnims, null, "Motion/");
        }
        if (m_CameraAnimator != null)
        {
            m_CameraAnimator.Play("qingzhu");
        }
    }

    public void FinishWedding()
    {
        // Undoes StartWedding: the countdown text and camera pose are reset, and the couple return
        // to their slots' fixed motions.
        ResetWeddingUI();
        ResetCamera();
        // Only slots 0 and 1 are reset, since StartWedding did not touch the side slots.
        for (byte i = 0; i < 2; i++)
        {
            if (roleGroups[i] != null)
            {
                roleGroups[i].PlayFixedMotionByID(DataShortcut.M_RoomData.GetDirectId(i));
            }
        }
    }

    public void ResetWeddingUI()
    {
        m_CountDownNode.SetActive(false);
        m_LabelCountDown.text = string.Empty;
    }

    public void ResetCamera()
    {
        if (m_CameraTrans != null)
        {
            m_CameraTrans.localPosition = m_CameraPos;
            m_CameraTrans.localRotation = m_CameraRot;
        }
    }

    public void PlayWeddingMusic()
    {
        // The setting is divided by 100, so a setting of 80 gives volume 0.8.
        m_WeddingMusic.volume = DataShortcut.M_GetGameSettingData.GetSoundVolume() / 100f;
        m_WeddingMusic.Play();
    }

    public void PauseWeddingMusic()
    {
        m_WeddingMusic.Pause();
    }
    #endregion

    #region 祝福特效
    public void ShowWishEffectTips(string tips)
    {
        m_LabelWishTips.text = tips;
    }

    /// <summary>
    /// args[0] is the wish item id the prefab belongs to.
    /// </summary>
    public void OnEffectInitFinished(GameObject asset, params object[] args)
    {
        if (asset == null)
        {
            return;
        }
        // A later asset for the same item id replaces the earlier one; a null asset leaves the
        // entry as it was.
        m_WishAssets[(int)args[0]] = asset;
    }

    public void PlayWishEffect(int itemId, Vector3 pos, EffectAssetInfo info)
    {
        GameObject asset;
        // Without a loaded prefab nothing spawns, and info.m_Assets is not touched.
        if (!m_WishAssets.TryGetValue(itemId, out asset))
        {
            return;
        }
        Transform effect = m_WishPool.Spawn(asset.transform, pos, Quaternion.identity);
        // The instance is kept in the info so DestroyEffect can return it to the pool.
        info.m_Assets = effect.gameObject;
    }

    public void DespawnWishEffect(GameObject effect)
    {
        if (effect != null)
        {
            m_WishPool.Despawn(effect.transform);
        }
    }

    public void DestroyEffect(EffectAssetInfo info, OnEffectFinish onFinish)
    {
        // Despawn first, then the callback, which OnEffectFinished uses to clear the pooled
        // instance from the info.
        DespawnWishEffect(info.m_Assets);
        if (onFinish != null)
        {
            onFinish(info);
        }
    }

    public void OnEffectFinished(EffectAssetInfo info)
    {
        info.m_Assets = null;
    }
    #endregion
}
