/*
 * Builds and drives a small 3D avatar scene: up to two main characters, their babies, a seated
 * "host" prop and a full-body "change-all" model, each held as a PlayerController in one
 * dictionary keyed by PLAYER_TYPE. Init must run first to create the Roles/Players/UI/main/Babys
 * nodes. A Create overload then applies a RoleShowRule, spawns the controllers, positions them
 * from global config strings and refreshes clothing, names and badges. InitHostAndMotion is the
 * central motion step; equip, unequip and info changes route back through it. Host and change-all
 * prefabs load asynchronously by itemcode, and both are destroyed and unloaded on OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class RoleGroup : MonoBehaviour
{
    //代理事件
    public delegate void OnRoleGroupAvatarClick(RoleGroup roleGroup);

    /// <summary>
    /// Keys for m_PlayerControlGroup; HOST is filled when a host prop finishes loading, so it also
    /// takes part in visibility, motion resets and layer changes.
    /// </summary>
    public enum PLAYER_TYPE
    {
        MAIN_ROLE_1=0,
        BABY_1,
        MAIN_ROLE_2,
        BABY_2,
        HOST,
        CHANGEALL
    }

    //角色本身的节点
    private Transform m_TranformCache;
    //Players树根节点
    private Transform m_Players;
    //宝宝的根节点
    private Transform m_Babys;
    //UI节点
    private Transform m_UI;
    //主角节点
    private Transform m_Main;
    //Role的树根
    private Transform m_Roles;

    /// <summary>
    /// Component added by SetRoleShowRule; its flags gate which parts, labels, badges and effects
    /// are created.
    /// </summary>
    private RoleShowRule m_RoleShowRule;

    /// <summary>
    /// One controller per slot; AddPlayerControl overwrites an entry without destroying the old
    /// controller.
    /// </summary>
    private Dictionary<PLAYER_TYPE, PlayerController> m_PlayerControlGroup = new Dictionary<PLAYER_TYPE, PlayerController>();

    private UIPlayerRotate m_CurPlayerRotate;

    /// <summary>
    /// Set true the first time the membership motion starts and never cleared here, so that motion
    /// plays at most once per group.
    /// </summary>
    private bool m_IsPlaySpecialMembershipMotion;

    private Transform m_ChangeTran;

    private Transform m_HostTran;

    /// <summary>
    /// -1 means no host prop; any other value names the prefab loaded from "AvatarPart/Prefabs".
    /// </summary>
    private int m_CurHostItemCode = -1;

    /// <summary>
    /// -1 means no change-all model; also the key that OnLoadFinished compares against to tell the
    /// two kinds of load apart.
    /// </summary>
    private int m_ChangeAllItemcode = -1;

    //事件

    private OnRoleGroupAvatarClick onAvatarClick;

    /// <summary>
    /// The main role's BoxCollider is enabled only while a callback is set; CreatePlayers disables
    /// it again, so set the callback after Create for clicks to work.
    /// </summary>
    public void SetAvatarClickCallback(OnRoleGroupAvatarClick value)
    {
        onAvatarClick = value;

        SetBoxColliderState(value != null);
    }

    public PlayerController GetMainRole1()
    {
        return M_Character1;
    }

    /// <summary>
    /// Requires MAIN_ROLE_1 to exist; otherwise the call on the null controller throws.
    /// </summary>
    public Gender GetMainGender()
    {
        return M_Character1.GetCurAvatarInfo().M_Gender;
    }

    public string GetMainRoleNickName()
    { 
        return M_Character1.GetCurAvatarInfo().M_Name;
    }

    void Awake()
    {
        m_TranformCache = transform;

        //禁用BoxCollider
        SetBoxColliderState(false);
    }

    /// <summary>
    /// Only MAIN_ROLE_1 has its collider toggled, and it is the collider that the click listener
    /// from CreatePlayers relies on.
    /// </summary>
    private void SetBoxColliderState(bool value)
    {
        if(M_Character1!=null)
        {
            M_Character1.GetComponent<BoxCollider>().enabled = value;
        }
    }

    /// <summary>
    /// Clears the map first, then destroys and unloads the host and change-all assets so their
    /// AssetManager entries are released.
    /// </summary>
    void OnDestroy()
    {
        m_PlayerControlGroup.Clear();

        ResetHost();
        ResetChangeAllObject();
    }

    /// <summary>
    /// Must run before any Create or CreateBaby call, since those parent new characters under
    /// m_Players and m_Babys.
    /// </summary>
    public void Init()
    {
        //初始化树根结构
        if (m_Roles == null)
            m_Roles = new GameObject("Roles").transform;

        //Players
        if (m_Players == null)
            m_Players = new GameObject("Players").transform;

        //UI2D
        if (m_UI == null)
            m_UI = new GameObject("UI").transform;

        //main
        if (m_Main == null)
            m_Main = new GameObject("main").transform;

        //babys
        if (m_Babys == null)
            m_Babys = new GameObject("Babys").transform;

        //特效根节点处理
        m_Roles.parent = this.transform;
        m_Roles.localPosition = Vector3.zero;
        m_Roles.localScale = Vector3.one;
        m_Roles.localEulerAngles = Vector3.zero;

        m_Players.parent = m_Roles;
        m_Players.localPosition = Vector3.zero;
        m_Players.localScale = Vector3.one;
        m_Players.localEulerAngles = Vector3.zero;

        // Babys hangs directly under this object, not under Roles/Players, so RotatePlayer,
        // SetPlayerRotation and SetPlayerPos move the main characters but leave babies in place.
        m_Babys.parent = transform;
        m_Babys.localPosition = Vector3.zero;
        m_Babys.localScale = Vector3.one;
        m_Babys.localEulerAngles = Vector3.zero;

        m_UI.parent = m_Roles;
        m_UI.transform.localPosition = Vector3.zero;
        // Final UI offset is slightly toward the camera side (z -0.1) so labels draw in front of
        // the models.
        m_UI.localPosition = new Vector3(0, 0, -0.1f);
        m_UI.localEulerAngles = Vector3.zero;
        m_UI.localScale = Vector3.one;
        //为2DUI添加一个广告板
        m_UI.gameObject.AddComponent<Billboard>();

        m_Main.parent = m_Roles;
        m_Main.localPosition = Vector3.zero;
        m_Main.localScale = Vector3.one;
        m_Main.localEulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Adds a new RoleShowRule component on every call, then lets each RoleInfo adjust its outfit
    /// to the rule before any model is built.
    /// </summary>
    private void SetRoleShowRule(RoleShowRule showRule,RoleInfo c1 ,RoleInfo c2) {

        m_RoleShowRule = gameObject.AddComponent<RoleShowRule>();
        m_RoleShowRule.Init(showRule);
        if (c1 != null) {
            c1.ChangeByShowRule(m_RoleShowRule);
        }

        if (c2 != null) {
            c2.ChangeByShowRule(m_RoleShowRule);
        }

        //综合处理衣服中对背带和cover的关系
        if (m_RoleShowRule.M_bIsHideBack)
        {
            //如果全部隐藏，则全隐藏
            if (c1 != null)
            {
                c1.M_MainAvatar.RestPart(21);
            }

            if (c2 != null)
            {
                c2.M_MainAvatar.RestPart(21);
            }
        }
        else
        {
            if (c1 != null && c2 != null)
            {
                //背COVER
                if (c1.M_MainAvatar != null && c1.M_MainAvatar.HasBack() && c2.M_MainAvatar!=null && c2.M_MainAvatar.HasBack())
                {
                    //都存在的情况下，去掉第二个的COVER
                    c2.M_MainAvatar.RestPart(21);
                }
            }
        }

        // When the rule asks for rotation, both character roots face 180 degrees; otherwise they
        // face forward.
        m_Players.transform.localEulerAngles = m_RoleShowRule.M_bShouldRotate ? new Vector3(0, 180, 0) : Vector3.zero;
        m_Babys.transform.localEulerAngles = m_RoleShowRule.M_bShouldRotate ? new Vector3(0, 180, 0) : Vector3.zero;
    }

    //新建角色
    //c1:存储角色1数据的类
    public void Create(RoleInfo c1,RoleShowRule showRule)
    {
        SetRoleShowRule(showRule, c1, null);

        CreatePlayers(c1,null);

        //刷新角色的衣服,必须在Play...前调用
        RefreshPlayersAvatar();

        StartCoroutine(DelayVisible());
    }

    /// <summary>
    /// Waits 0.5 s before showing all controllers; if a host is active, ResetHostPositon shows them
    /// instead once the prop is positioned.
    /// </summary>
    private IEnumerator DelayVisible() {
        //延迟显示
        yield return new WaitForSeconds(0.5f);

        //如果不在坐下的状态
        if (m_CurHostItemCode == -1)
        {
            SetPlayersVisible();
        }
    }

    private void SetPlayersVisible() {

        //设置可视
        foreach (KeyValuePair<PLAYER_TYPE, PlayerController> pair in m_PlayerControlGroup)
        {
            if (pair.Value != null)
            {
                pair.Value.SetAvatarVisible();
            }
        }
    }

    /// <summary>
    /// Builds just one baby as BABY_1 with a chosen prefab index; unlike Create, it is made visible
    /// at once with no delay and no motion.
    /// </summary>
    public void CreateBabySingle(AvatarInfo aInfo, int babyPrefabIndex, RoleShowRule showRule) {
        SetRoleShowRule(showRule, null, null);

        PlayerController baby=CreatePlayer(aInfo, true, babyPrefabIndex);

        AddPlayerControl(PLAYER_TYPE.BABY_1, baby);

        RefreshPlayersAvatar();

        //检查宝宝是否存在
        if (M_Baby1 != null) {
            M_Baby1.SetAvatarVisible();
        }
    }

    private void OnMainRoleClick(GameObject obj) {
        if (onAvatarClick != null)
            onAvatarClick(this);
    }

    /// <summary>
    /// Replaces any controller already stored for the slot; the previous GameObject stays in the
    /// scene unless the caller destroys it, as AddBaby does.
    /// </summary>
    private void AddPlayerControl(PLAYER_TYPE pType,PlayerController pControl) {
        if (!m_PlayerControlGroup.ContainsKey(pType))
        {
            m_PlayerControlGroup.Add(pType, pControl);
        }
        else {
            m_PlayerControlGroup[pType] = pControl;
        }
    }

    /// <summary>
    /// Slot accessors return null when the slot is absent, and every caller here checks for that
    /// before use.
    /// </summary>
    private PlayerController M_Character1 {
        get
        {
            if (m_PlayerControlGroup.ContainsKey(PLAYER_TYPE.MAIN_ROLE_1))
            {
                return m_PlayerControlGroup[PLAYER_TYPE.MAIN_ROLE_1];
            }

            return null;
        }
 
    }

    private PlayerController M_Character2
    {
        get
        {
            if (m_PlayerControlGroup.ContainsKey(PLAYER_TYPE.MAIN_ROLE_2))
            {
                return m_PlayerControlGroup[PLAYER_TYPE.MAIN_ROLE_2];
            }

            return null;
        }

    }

    private PlayerController M_Baby1
    {
        get
        {
            if (m_PlayerControlGroup.ContainsKey(PLAYER_TYPE.BABY_1))
            {
                return m_PlayerControlGroup[PLAYER_TYPE.BABY_1];
            }

            return null;
        }

    }

    private PlayerController M_Baby2
    {
        get
        {
            if (m_PlayerControlGroup.ContainsKey(PLAYER_TYPE.BABY_2))
            {
                return m_PlayerControlGroup[PLAYER_TYPE.BABY_2];
            }

            return null;
        }

    }

    //创建角色数据
    private void CreatePlayers(RoleInfo c1 ,RoleInfo c2)
    {
        //创建character player
        if (c1 != null) {
            if (m_RoleShowRule.M_bIsShowMain && c1.HasMainAvatar()) {
                PlayerController mainPc1 = CreatePlayer(c1.M_MainAvatar, false);
                // Clicking main role 1 raises onAvatarClick; the second role gets no click
                // handler.
                UIEventListener.Get(mainPc1.gameObject).onClick = OnMainRoleClick;
                AddPlayerControl(PLAYER_TYPE.MAIN_ROLE_1, mainPc1);
            }

            if (m_RoleShowRule.M_bIsShowBaby && c1.HasBaby()) {
                PlayerController babyPC1 = CreatePlayer(c1.M_BabyAvatar, true);
                babyPC1.transform.localScale=new Vector3(1.2f,1.2f,1);
                AddPlayerControl(PLAYER_TYPE.BABY_1, babyPC1);
            }
        }

        if (c2 != null)
        {
            if (m_RoleShowRule.M_bIsShowMain && c2.HasMainAvatar())
            {
                PlayerController mainPc2 = CreatePlayer(c2.M_MainAvatar, false);
                AddPlayerControl(PLAYER_TYPE.MAIN_ROLE_2, mainPc2);
            }

            if (m_RoleShowRule.M_bIsShowBaby && c2.HasBaby())
            {
                PlayerController babyPc2 = CreatePlayer(c2.M_BabyAvatar, true);
                babyPc2.transform.localScale = new Vector3(1.2f, 1.2f, 1);
                AddPlayerControl(PLAYER_TYPE.BABY_2, babyPc2);
            }
        }

        // Order matters: positions depend on which slots exist, and name labels need the
        // controllers already in the map.
        RefreshPos();

        //创建角色的UI
        RefreshPlayersUI();

        RefreshBabysUI();

        RefreshRotation();

        //获得角色身上的Badge
        bool isGettedBadge = true;
        if (c1 != null)
        {
            SetRoleBadges(PLAYER_TYPE.MAIN_ROLE_1, c1.GetBadgeList());
            isGettedBadge = !c1.HasBadge();
        }

        //第一条数据无Badge
        if (c2 != null && isGettedBadge)
        {
            SetRoleBadges(PLAYER_TYPE.MAIN_ROLE_2, c2.GetBadgeList());
        }

        SetBoxColliderState(false);
    }

    /// <summary>
    /// Role 1's host wins over role 2's; -1 when neither has a host item.
    /// </summary>
    private int GetHostItemcode() {
 
        if (M_Character1 != null && M_Character1.GetCurAvatarInfo() != null &&M_Character1.GetCurAvatarInfo().HasHost())
        {
            return M_Character1.GetCurAvatarInfo().GetHostItemCode();
        }

        if (M_Character2 != null && M_Character2.GetCurAvatarInfo() != null && M_Character2.GetCurAvatarInfo().HasHost())
        {
            return M_Character2.GetCurAvatarInfo().GetHostItemCode();
        }

        return -1;
    }

    /// <summary>
    /// Requires both main roles; MotionConfig picks a pair of motion names from the two genders and
    /// each role plays its own.
    /// </summary>
    private void PlayCoupleMotion()
    {
        Gender gender1 = M_Character1.GetCurAvatarInfo().M_Gender;
        Gender gender2 = M_Character2.GetCurAvatarInfo().M_Gender;

        string motionName1 = string.Empty;
        string motionName2 = string.Empty;

        MotionConfig.GetCoupleAnimNames(gender1,gender2, out motionName1, out motionName2);

        PlaySpecialCoupleMotionByName(motionName1, motionName2);
    }

    /// <summary>
    /// True only when the rule allows the membership motion and role 1's Membership is 3 or higher
    /// (e.g. 3 gives true, 2 gives false).
    /// </summary>
    private bool IsSpecialMemberShip()
    {
        //如果是主角
        if (m_RoleShowRule.M_bShowMembershipMotion && M_Character1 != null && M_Character1.GetCurAvatarInfo() != null
            && M_Character1.GetCurAvatarInfo().Membership >= 3)
        {
            return true;
        }

        return false; 
    }

    /// <summary>
    /// Returns 0 when role 1 or its info is missing.
    /// </summary>
    public int GetMainRoleMemberShip()
    {
        if (M_Character1 != null && M_Character1.GetCurAvatarInfo() != null)
        {
            return M_Character1.GetCurAvatarInfo().Membership;
        }

        return 0;
    }

    /// <summary>
    /// Completion callback of the membership motion; since m_IsPlaySpecialMembershipMotion is
    /// already true, the second pass goes to the host or normal-motion branch.
    /// </summary>
    private void VIPAnimFinish()
    {
        //锁粉回调后
        Singleton<LogManager>.instance.DebugLogError(" VIPAnimFinish");
        InitHostAndMotion();
    }

    /// <summary>
    /// CheckPreHost runs first because it may destroy the old host and start loading a new one,
    /// which changes m_CurHostItemCode before the branch below is chosen.
    /// </summary>
    private void InitHostAndMotion() {

        //根据情况切换host
        CheckPreHost();

        //添加任意部位循环动作的自动播放
        ResetAllMotionControl();

        // Membership motion takes priority, but only once and only when no change-all model is
        // active.
        if (M_Character1 != null && !m_IsPlaySpecialMembershipMotion && IsSpecialMemberShip() && m_ChangeAllItemcode==-1)
        {
            m_IsPlaySpecialMembershipMotion = true;
            //播放粉钻的专用动作
            M_Character1.PlaySingleMotionByName(MotionConfig.GetMembershipMotionNameByGender(M_Character1.GetCurAvatarInfo().M_Gender),
                null, "Motion/",VIPAnimFinish);
        
            InitBabyMotion();

            SetPlayersVisible();
        }
        else if (m_CurHostItemCode != -1)
        {
            Singleton<LogManager>.instance.DebugLogError(" host 1");
            //初始化host动作
            if (m_HostTran != null)
            {
                InitHostMotion();
            

            Singleton<LogManager>.instance.DebugLogError(" host 2");
            }

            Singleton<LogManager>.instance.DebugLogError(" host 3");
        }
        else {
            //执行角色情侣双人动作,开启一个角色的循环动作
            if (M_Character1 != null && M_Character2 != null)
            {
                PlayCoupleMotion();

                M_Character1.SetFollowState(false);
                M_Character2.SetFollowState(false);
            }
            else if (M_Character1 != null)
            {
                M_Character1.PlayMotionByParts();
                M_Character1.SetFollowState(false);
            }
            else if (M_Character2 != null)
            {
                M_Character2.PlayMotionByParts();
                M_Character2.SetFollowState(false);
            }

            //主角动作播放后，再播放宝宝的随机
            InitBabyMotion();

            // Change-all is only re-checked on this path and at the end of InitHostMotion, not on
            // the membership path.
            RefreshChangeAll(M_Character1);
        }
    }

    /// <summary>
    /// Babies always switch off follow before starting per-part motions.
    /// </summary>
    private void InitBabyMotion() {
        if (M_Baby1 != null)
        {
            M_Baby1.SetFollowState(false);
            M_Baby1.PlayMotionByParts();
        }

        if (M_Baby2 != null)
        {
            M_Baby2.SetFollowState(false);
            M_Baby2.PlayMotionByParts();
        }
    }

    /// <summary>
    /// The rule is applied to c2's outfit before c2 may be dropped when couples are not shown.
    /// </summary>
    public void Create(RoleInfo c1, RoleInfo c2, RoleShowRule showRule,bool isAutoMotion)
    {      
        SetRoleShowRule(showRule, c1, c2);
        if (m_RoleShowRule != null && !m_RoleShowRule.M_bIsShowCouple)
        {
            c2 = null;
        }

        CreatePlayers(c1,c2);
        
        //刷新角色的衣服，必须在Play...前调用
        RefreshPlayersAvatar();

        // Visibility waits 0.5 s while motions (if requested) start immediately.
        StartCoroutine(DelayVisible());

        //判断是否需要自动匹配搭配循环动作
        if (isAutoMotion)
        {
            AutoPlayMotion();
        }
    }

    /// <summary>
    /// Public entry that reruns the full host and motion setup.
    /// </summary>
    public void AutoPlayMotion() {
        InitHostAndMotion();
    }

    /// <summary>
    /// Zeroes local rotation of each character so facing is controlled only by the parent nodes.
    /// </summary>
    private void RefreshRotation()
    {
		if (M_Character1 != null)
		{
			M_Character1.transform.localEulerAngles = Vector3.zero;
		}
		if (M_Character2 != null)
		{
			M_Character2.transform.localEulerAngles = Vector3.zero;
		}

        RefreshBabyRotate();
    }

    private void RefreshBabyRotate() {

        if (M_Baby1 != null)
        {
            M_Baby1.transform.localEulerAngles = Vector3.zero;
        }

        if (M_Baby2 != null)
        {
            M_Baby2.transform.localEulerAngles = Vector3.zero;
        }
    }
    //刷新角色2D UI
    private void RefreshPlayersUI()
    {
        if (m_RoleShowRule == null)
            return;

        if (m_RoleShowRule.M_bIsShowPlayerName) {
            if (M_Character1 != null)
            {
                M_Character1.InitPlayerName(m_UI,-1,m_RoleShowRule.GetMainUIDisplayPos());
            }

            if (M_Character2 != null)
            {
                M_Character2.InitPlayerName(m_UI,-1,m_RoleShowRule.GetMainUIDisplayPos());
            }
        }
    }

    /// <summary>
    /// Each baby's name label gets its owner's Membership value, while main roles pass -1.
    /// </summary>
    private void RefreshBabysUI() {
        if (m_RoleShowRule.M_bIsShowBabyName) {
            if (M_Baby1 != null && M_Character1!=null)
            {
                int membership= M_Character1.GetCurAvatarInfo().Membership;
                M_Baby1.InitPlayerName(m_UI,membership, m_RoleShowRule.GetMainUIDisplayPos());
            }

            if (M_Baby2 != null && M_Character2 != null)
            {
                int membership = M_Character2.GetCurAvatarInfo().Membership;
                M_Baby2.InitPlayerName(m_UI, membership, m_RoleShowRule.GetMainUIDisplayPos());
            }
        }
    }

    /// <summary>
    /// Positions come from global config strings: a lone role uses the "man"/"baby" spots, a couple
    /// uses left/right spots, and a baby alone takes the "man" spot.
    /// </summary>
    private void RefreshPos()
    {
        if (M_Character1 != null)
        {
            if (M_Character2 == null)
            {
                M_Character1.transform.localPosition = CommonUtil.GetVector3ByString(Singleton<GlobalManager>.instance["Avatar_location_man"].value);
                if (M_Baby1 != null) {
                    M_Baby1.transform.localPosition = CommonUtil.GetVector3ByString(Singleton<GlobalManager>.instance["Avatar_location_baby"].value);
                }
            }
            else
            {
                M_Character1.transform.localPosition = CommonUtil.GetVector3ByString(Singleton<GlobalManager>.instance["Avatar_location_leftman"].value);
                M_Character2.transform.localPosition = CommonUtil.GetVector3ByString(Singleton<GlobalManager>.instance["Avatar_location_rightman"].value);

                if (M_Baby1 != null)
                {
                    M_Baby1.transform.localPosition = CommonUtil.GetVector3ByString(Singleton<GlobalManager>.instance["Avatar_location_leftbaby"].value);
                }

                if (M_Baby2 != null)
                {
                    M_Baby2.transform.localPosition = CommonUtil.GetVector3ByString(Singleton<GlobalManager>.instance["Avatar_location_rightbaby"].value);
                }
            }
        }
        else if (M_Character2 != null)
        {
            M_Character2.transform.localPosition = CommonUtil.GetVector3ByString(Singleton<GlobalManager>.instance["Avatar_location_man"].value);
            if (M_Baby2 != null)
            {
                M_Baby2.transform.localPosition = CommonUtil.GetVector3ByString(Singleton<GlobalManager>.instance["Avatar_location_baby"].value);
            }
        }
        else if (M_Baby1 != null) {
            M_Baby1.transform.localPosition = CommonUtil.GetVector3ByString(Singleton<GlobalManager>.instance["Avatar_location_man"].value);
        }
    }

    //Avatar的host逻辑
    private void CreateRoleWithItemcode(int itemcode,Action onCreateEnd) {

        Singleton<AssetManager<GameObject>>.instance.folder = "AvatarPart/Prefabs";
        Singleton<AssetManager<GameObject>>.instance.LoadAsset(this, itemcode.ToString(), OnLoadFinished, new object[] { onCreateEnd ,itemcode});
    }

    /// <summary>
    /// Sets the host code before loading so OnLoadFinished recognises the asset as a host; once it
    /// spawns, StopHostAnim freezes its animation.
    /// </summary>
    public void CreateHostSingle(int itemcode) {

        m_CurHostItemCode = itemcode;

        CreateRoleWithItemcode(itemcode, StopHostAnim);
    }

    public void SetPlayerPos(Vector3 pos) {

        m_Players.localPosition = pos;
    }

    /// <summary>
    /// Disables the host's legacy Animation component so it stays static.
    /// </summary>
    private void StopHostAnim() {

        if (m_HostTran != null) {

            m_HostTran.animation.enabled = false;
        }
    }

    /// <summary>
    /// args[0] is the completion Action and args[1] the itemcode; a null asset returns without
    /// calling the callback.
    /// </summary>
    private void OnLoadFinished(GameObject asset, params object[] args)
    {
        Action onCreateEnd = (Action)args[0];
        int itemcode=(int)args[1];

        if (asset == null)
        {
            return;
        }

        //实例化成GameObject
        GameObject hostObject = Instantiate(asset) as GameObject;

        // Change-all is checked first, so an itemcode that equals both codes is treated as
        // change-all.
        if (itemcode == m_ChangeAllItemcode)
        {
            m_ChangeTran = hostObject.transform;
            // Parented next to Roles (under this object), so the model is not turned by
            // RotatePlayer and is not affected by the group's SetLayer, keeping its "3D" layer.
            m_ChangeTran.parent = m_Roles.transform.parent;
            m_ChangeTran.localPosition = Vector3.zero;
            m_ChangeTran.localEulerAngles = Vector3.zero;

            PlayerController pChangeAllController = m_ChangeTran.gameObject.AddComponent<PlayerController>();

            // A change-all code of 0 skips the direct motion but the model still shows.
            if (m_ChangeAllItemcode != 0)
            {
                pChangeAllController.PlayDirectIDMotionByItemcode(m_ChangeAllItemcode);
            }

            pChangeAllController.SetAvatarVisible();

            //设置layer
            pChangeAllController.SetLayer(LayerMask.NameToLayer("3D"));
        }
        else if (itemcode == m_CurHostItemCode)
        {
            //道具不一致切换
            m_HostTran = hostObject.transform;

            // The host sits under Players so it turns with the characters that will be parented to
            // its bones.
            m_HostTran.parent = m_Players.transform;
            m_HostTran.localEulerAngles = Vector3.zero;

            CharactorHostActionInfo hostInfo = Singleton<CharactorHostActionModel>.instance[m_CurHostItemCode];

            PlayerController pHostController = m_HostTran.gameObject.AddComponent<PlayerController>();

            //设置layer
            pHostController.SetLayer(m_Layer);

            //默认先把角色播放时的循环次数小于等于0，则角色直接不播放
            if (hostInfo.loop > 0)
            {
                pHostController.PlayFixedMotion(hostInfo.motionHost, hostInfo.loop, "Motion/Item", null, false, null);
            }
            else
            {
                pHostController.SetAvatarInvisible();
            }

            AddPlayerControl(PLAYER_TYPE.HOST, pHostController);

            //坐下一定时间调整位置
            StartCoroutine(ResetHostPositon(CommonUtil.GetVector3ByString(hostInfo.locationHost), pHostController));
        }

        // Runs for any loaded asset, including one whose itemcode no longer matches either current
        // code.
        if (onCreateEnd != null)
            onCreateEnd();
    }

    /// <summary>
    /// Timed to match DelayVisible: 0.3 s to place the host with follow disabled, then 0.2 s more
    /// before showing every controller, 0.5 s in total.
    /// </summary>
    private IEnumerator ResetHostPositon(Vector3 pos, PlayerController pControl) { 
    
        //延迟一定时间才显示出来
        yield return new WaitForSeconds(0.3f);

        if (pControl != null && m_HostTran != null)
        {
            //播放前先禁用角色跟随，否则跟随速率过快，
            RefreshFollowState(false);
            //ResetPlayer
            m_HostTran.localPosition = pos;
        }

        yield return new WaitForSeconds(0.2f);
        //设置可视
        if (m_PlayerControlGroup != null)
        {
            foreach (KeyValuePair<PLAYER_TYPE, PlayerController> pair in m_PlayerControlGroup)
            {
                if (pair.Value != null)
                {
                    pair.Value.SetAvatarVisible();
                }
            }
        }
        
    }

    //初始化角色动作
    private void InitHostMotion()
    {
        CharactorHostActionInfo hostInfo = Singleton<CharactorHostActionModel>.instance[m_CurHostItemCode];

        if (hostInfo == null)
            return;

        //执行角色情侣双人动作,开启一个角色的循环动作
        if (M_Character1 != null && M_Character2 != null)
        {
            // Couples use the pos02 and pos03 bones; a single role uses pos01.
            Transform firstBone = GetChildObject(m_HostTran.gameObject, "pos02_Bone01");
            //显示出来
            firstBone.gameObject.SetActive(true);
            Transform secondBone = GetChildObject(m_HostTran.gameObject, "pos03_Bone01");
            secondBone.gameObject.SetActive(true);

            // Local position and rotation are zeroed so each role sits exactly on its bone;
            // CheckPreHost moves them back to Players when the host changes.
            M_Character1.transform.parent = firstBone;
            M_Character1.transform.localPosition = Vector3.zero;
            M_Character1.transform.localEulerAngles = Vector3.zero;
            M_Character1.PlayMotionOnHost(hostInfo.motion_1);

            if (M_Baby1 != null)
            {
                M_Baby1.PlayMotionOnHost(hostInfo.babyMotion_1);
            }

            M_Character2.transform.parent = secondBone;
            M_Character2.transform.localPosition = Vector3.zero;
            M_Character2.transform.localEulerAngles = Vector3.zero;
            M_Character2.PlayMotionOnHost(hostInfo.motion_2);

            if (M_Baby2 != null)
            {
                M_Baby2.PlayMotionOnHost(hostInfo.babyMotion_2);
            }
        }
        else if (M_Character1 != null)
        {
            Transform firstBone = GetChildObject(m_HostTran.gameObject, "pos01_Bone01");
            //显示出来
            firstBone.gameObject.SetActive(true);

            M_Character1.transform.parent = firstBone;
            M_Character1.transform.localPosition = Vector3.zero;
            M_Character1.transform.localEulerAngles = Vector3.zero;
            M_Character1.PlayMotionOnHost(hostInfo.motionSingle);

            if (M_Baby1 != null)
            {
                M_Baby1.PlayMotionOnHost(hostInfo.babyMotion);
            }
        }
        else if (M_Character2 != null)
        {
            Transform firstBone = GetChildObject(m_HostTran.gameObject, "pos01_Bone01");
            //显示出来
            firstBone.gameObject.SetActive(true);

            M_Character2.transform.parent = firstBone;
            M_Character2.transform.localPosition = Vector3.zero;
            M_Character2.transform.localEulerAngles = Vector3.zero;
            M_Character2.PlayMotionOnHost(hostInfo.motionSingle);

            if (M_Baby2 != null)
            {
                M_Baby2.PlayMotionOnHost(hostInfo.babyMotion_1);
            }
        }


        // Change-all layering is rechecked after seating, which may hide the seated models.
        RefreshChangeAll(M_Character1);
    }

    private void RefreshFollowState(bool value) {
        if (M_Character1 != null)
        {
            M_Character1.SetFollowState(value);
        }

        if (M_Character2 != null)
        {
            M_Character2.SetFollowState(value);
        }
    }

    /// <summary>
    /// Searches obj and all descendants, including inactive ones, and returns the first Transform
    /// whose name matches exactly, or null.
    /// </summary>
    public Transform GetChildObject(GameObject obj, string objName)
    {
        foreach (Transform tran in obj.GetComponentsInChildren<Transform>(true))
        {
            if (tran.name == objName)
            {
                return tran;
            }
        }
        return null;
    }

    /// <summary>
    /// Babies go under m_Babys and others under m_Players; the controller is initialised with the
    /// current m_Layer only when a show rule exists.
    /// </summary>
    private PlayerController CreatePlayer(AvatarInfo aInfo, bool isBaby,int babyIndex=0)
    {
        GameObject character = null;

        GameObject prefab=SingletonBehaviour<RoleFactory>.instance.GetPlayerPrefab(aInfo.M_Gender, isBaby, babyIndex);

        character = Instantiate(prefab) as GameObject;

        PlayerController pControlData = character.AddComponent<PlayerController>();
        character.transform.parent = isBaby ? m_Babys : m_Players;
        character.transform.localPosition = Vector3.zero;
        character.transform.localEulerAngles = Vector3.zero;

        //初始化个性化数据
        if (m_RoleShowRule != null)
        {
            pControlData.Init(aInfo, isBaby, m_Layer);
        }

        return pControlData;
    }

    /// <summary>
    /// Babies never get the membership effect; main roles follow the rule flag.
    /// </summary>
    private void RefreshPlayersAvatar()
    {
        if (m_RoleShowRule != null)
        {
            if (M_Character1 != null)
            {
                M_Character1.RefreshAvatar(m_RoleShowRule.M_bIsShowDefaultMemberShipEffect, m_Main, m_RoleShowRule.M_bShouldRotate, m_RoleShowRule.m_BackScaleFactor,m_Players);
            }

            if (M_Baby1 != null)
            {
                M_Baby1.RefreshAvatar(false, m_Main, m_RoleShowRule.M_bShouldRotate, m_RoleShowRule.m_BackScaleFactor,m_Players);
            }

            if (M_Character2 != null)
            {
                M_Character2.RefreshAvatar(m_RoleShowRule.M_bIsShowDefaultMemberShipEffect, m_Main, m_RoleShowRule.M_bShouldRotate, m_RoleShowRule.m_BackScaleFactor, m_Players);
            }

            if (M_Baby2 != null)
            {
                M_Baby2.RefreshAvatar(false, m_Main, m_RoleShowRule.M_bShouldRotate, m_RoleShowRule.m_BackScaleFactor, m_Players);
            }
        }
    }

    /// <summary>
    /// Badges for role 1 only; shown only when the rule allows badges.
    /// </summary>
    public void SetMainRoleBadges(List<int> badges)
    {
        SetRoleBadges(PLAYER_TYPE.MAIN_ROLE_1, badges);
    }

    /// <summary>
    /// Only MAIN_ROLE_1 and MAIN_ROLE_2 have badges; any other type is ignored.
    /// </summary>
    public void SetRoleBadges(PLAYER_TYPE playType, List<int> badges) {
        if (playType == PLAYER_TYPE.MAIN_ROLE_1)
        {
            if (M_Character1 != null && m_RoleShowRule != null &&  m_RoleShowRule.M_bIsShowBadge)
            {
                M_Character1.InitBadge(badges,m_UI, m_RoleShowRule.GetMainUIDisplayPos());
            }
        }
        else if (playType == PLAYER_TYPE.MAIN_ROLE_2)
        {
            if (M_Character2 != null && m_RoleShowRule != null && m_RoleShowRule.M_bIsShowBadge)
            {
                M_Character2.InitBadge(badges,m_UI, m_RoleShowRule.GetMainUIDisplayPos());
            }
        }
    }

    //添加小孩
    public void AddBaby(BabyDetail babyDetail)
    {
        //判断是否是角色1的宝宝
        if (m_RoleShowRule.M_bIsShowBaby && babyDetail.M_IsShow)
        {
            if (babyDetail.M_UserName == M_Character1.GetCurAvatarInfo().M_Name)
            {
                if (M_Baby1 != null)
                {
                    // The old baby is destroyed at once so the new one can take its slot without a
                    // duplicate in the scene.
                    DestroyImmediate(M_Baby1.gameObject);
                }

                PlayerController baby1 = CreatePlayer(babyDetail.GetAvatarInfo(), true);

                baby1.RefreshAvatar(false, m_Main, m_RoleShowRule.M_bShouldRotate, m_RoleShowRule.m_BackScaleFactor,m_Players);
                AddPlayerControl(PLAYER_TYPE.BABY_1, baby1);
            }
            else if (babyDetail.M_UserName == M_Character2.GetCurAvatarInfo().M_Name)
            {
                if (M_Baby2 != null)
                {
                    DestroyImmediate(M_Baby2.gameObject);
                }


                PlayerController baby2 = CreatePlayer(babyDetail.GetAvatarInfo(), true);

                baby2.RefreshAvatar(false, m_Main, m_RoleShowRule.M_bShouldRotate, m_RoleShowRule.m_BackScaleFactor,m_Players);
                AddPlayerControl(PLAYER_TYPE.BABY_2, baby2);
            }

            // Rotation, names, positions and motions are reapplied afterwards even when no owner
            // matched.
            RefreshBabyRotate();
            RefreshBabysUI();

            RefreshRotation();
            RefreshPos();
        
            InitBabyMotion();
        }
    }

    /// <summary>
    /// 重置动作控制类
    /// </summary>
    private void ResetAllMotionControl() {
        foreach (KeyValuePair<PLAYER_TYPE, PlayerController> pair in m_PlayerControlGroup)
        {
            if (pair.Value != null)
            {
                pair.Value.ResetMotion();
            }
        }
    }

    //遍历分发
	public void Equip(PLAYER_TYPE playType, int itemcode)
	{
        if (itemcode == 0)
        {
            return;
        }

        PlayerController pCon=GetPlayerControllerByType(playType);
        if (pCon != null)
        {
            pCon.Equip(itemcode,0);
            RefreshAll();
        }
	}

	/// <summary>
	/// Zero entries are skipped, yet RefreshAll still runs once after the loop even if every entry
	/// was 0.
	/// </summary>
	public void Equip(PLAYER_TYPE playType, int[] itemcodes)
	{
        PlayerController pCon = GetPlayerControllerByType(playType);
        if (pCon != null)
        {
            for (int i = 0; i < itemcodes.Length; i++)
            {
                if (itemcodes[i] != 0)
                {
                    pCon.Equip(itemcodes[i],0);
                }
            }
            RefreshAll();
        }
    }

	/// <summary>
	/// Resets the Players root to the rule's facing, which discards any turn made by RotatePlayer,
	/// then reruns host, motion, rotation and change-all.
	/// </summary>
	private void RefreshAll()
	{
        m_Players.transform.localEulerAngles = m_RoleShowRule.M_bShouldRotate ? new Vector3(0, 180, 0) : Vector3.zero;
        if (M_Character1 != null)
		{
			M_Character1.transform.localEulerAngles = Vector3.zero;
		}
		if (M_Character2 != null)
		{
			M_Character2.transform.localEulerAngles = Vector3.zero;
		}

        InitHostAndMotion();

		RefreshRotation();
        RefreshChangeAll(M_Character1);
	}

    /// <summary>
    /// Same facing reset as RefreshAll, with a host check but without restarting motions; used
    /// before a fixed motion plays.
    /// </summary>
    private void ResetTemp()
    {
        CheckPreHost();

        m_Players.transform.localEulerAngles = m_RoleShowRule.M_bShouldRotate ? new Vector3(0, 180, 0) : Vector3.zero;
        if (M_Character1 != null)
        {
            M_Character1.transform.localEulerAngles = Vector3.zero;
        }
        if (M_Character2 != null)
        {
            M_Character2.transform.localEulerAngles = Vector3.zero;
        }

        RefreshRotation();
    }

    //遍历分发
    public void UnEquip(PLAYER_TYPE playType, int itemcode, Dictionary<int, int> backItemcodes = null)
    {
        PlayerController pCon = GetPlayerControllerByType(playType);
        if (pCon != null)
        {
            pCon.UnEquip(itemcode, backItemcodes);

            RefreshAll();
        }
    }

    /// <summary>
    /// 获取角色控制类
    /// </summary>
    private PlayerController GetPlayerControllerByType(PLAYER_TYPE playType) {

        if (m_PlayerControlGroup.ContainsKey(playType))
        {
            return m_PlayerControlGroup[playType];
        }

        return null;
    }

    /// <summary>
    /// 判断角色是否装备了itemcode
    /// </summary>
    public bool IsEquip(PLAYER_TYPE playType, int itemcode)
    {
        PlayerController pCon = GetPlayerControllerByType(playType);
        if (pCon != null)
        {
            return pCon.IsEquip(itemcode);
        }

        return false;
    }

    /// <summary>
    /// 修改Avatar信息
    /// </summary>
    private void MotifyAvatarInfo(AvatarInfo aInfoRole) {

        if (aInfoRole != null)
        {
            if (!m_RoleShowRule.M_bIsShowDJ)
            {
                //修改衣服数据
                aInfoRole.RestPart(19);
            }

            if (!m_RoleShowRule.M_bIsShowBadge)
            {
            }

            if (!m_RoleShowRule.M_bIsShowHost)
            {
                //修改衣服数据
                aInfoRole.RestPart(20);
            }

            if (!m_RoleShowRule.M_bIsShowVIPEffect)
            {
                aInfoRole.VIPLevel = 0;
            }

            if (!m_RoleShowRule.M_bIsShowMembershipEffect)
            {
                aInfoRole.Membership = 0;
            }
        }
    }

    //切换角色的信息
    public void ChangeAvatarInfo(PLAYER_TYPE playType, AvatarInfo aInfo,bool shouldRefresh=true)
    {
        PlayerController pCon = GetPlayerControllerByType(playType);
        if (pCon != null)
        {
            // Only the first main role is filtered, and the filter runs on the new info before
            // it replaces the current one.
            if (playType == PLAYER_TYPE.MAIN_ROLE_1)
            {
                MotifyAvatarInfo(aInfo);
            }

            pCon.ChangeCurAvatarInfo(aInfo);      
        }

        // Refresh runs even when the slot is empty, unless the caller passes false.
        if (shouldRefresh)
        {
            RefreshAll();
        }
    }

    /// <summary>
    /// Acts only when the desired host itemcode differs from the current one.
    /// </summary>
    private void CheckPreHost() {
        //先判断host是否存在
        int itemcode = GetHostItemcode();
        if (m_CurHostItemCode != itemcode)
        {

            // Roles are parented to host bones while seated, so they go back to Players before the
            // host is destroyed with them underneath.
            if (m_HostTran != null)
            {
                //角色的父节点切换回根节点
                if (M_Character1 != null)
                {
                    M_Character1.transform.parent = m_Players.transform;
                    M_Character1.transform.localPosition = Vector3.zero;
                }

                if (M_Character2 != null)
                {
                    M_Character2.transform.parent = m_Players.transform;
                    M_Character2.transform.localPosition = Vector3.zero;
                }
            }

            //删除Host
            ResetHost();

            // Assigned after ResetHost because ResetHost sets the field to -1.
            m_CurHostItemCode = itemcode;

            //有的话重新创建
            CreateRoleWithItemcode(m_CurHostItemCode, InitHostMotion);
        }
    }

    /// <summary>
    /// Destroys the spawned model, unloads the asset by its itemcode name, and marks change-all as
    /// none.
    /// </summary>
    private void ResetChangeAllObject() {
        if (m_ChangeTran != null) {
            DestroyImmediate(m_ChangeTran.gameObject);
        }

        if (m_ChangeAllItemcode != -1) {
            Singleton<AssetManager<GameObject>>.instance.Unload(m_ChangeAllItemcode.ToString(), OnLoadFinished);
            m_ChangeAllItemcode = -1;
        }
    }

    /// <summary>
    /// Destroys the host immediately and unloads its asset; -1 afterwards marks no host.
    /// </summary>
    private void ResetHost() {
        if (m_HostTran != null)
        {
            DestroyImmediate(m_HostTran.gameObject);
        }

        //卸载资源
        if (m_CurHostItemCode != -1)
        {
            Singleton<AssetManager<GameObject>>.instance.Unload(m_CurHostItemCode.ToString(), OnLoadFinished);
            m_CurHostItemCode = -1;
        }
    }

    /// <summary>
    /// Does nothing while m_IsAvatarShow is set, when there is no room, or when the player has no
    /// avatar info.
    /// </summary>
    private void RefreshChangeAll(PlayerController curPlayerCtrl) {

        if (curPlayerCtrl == null||m_IsAvatarShow)
            return;

        //无房间情况下不加載
        if(!DataShortcut.M_RoomData.M_HasRoom)
        {
            return;
        }

        AvatarInfo aInfo = curPlayerCtrl.GetCurAvatarInfo();

        if (aInfo == null)
        {
            return;
        }

        // -1 when the avatar has no change-all item, which clears any existing model below.
        int newItemcode = aInfo.HasChangeAll() ? aInfo.GetChangeAllItemCode() : -1;

        //如果新的ChangeAllItemCode和目前的不一致，
        if (newItemcode != m_ChangeAllItemcode)
        {
            //如果有ChangeAll
            ResetChangeAllObject();

            m_ChangeAllItemcode = newItemcode;
            //需要加载并替换ChangeAll,如果新的道具没有ChangeAll则直接清空原道具
            if (newItemcode != -1)
            {
                //如果要加载ChangeTran需要把层判断好
                CreateRoleWithItemcode(m_ChangeAllItemcode, null);
            }
        }

        //这里只设置Layer
        bool isChangeOpen = m_ChangeAllItemcode==-1;

        int layer = 0;
        if (!isChangeOpen)
        {
            //执行模型的隐藏
            layer = LayerMask.NameToLayer("Background");
        }
        else
        {
            layer = LayerMask.NameToLayer("3D");
        }

        SetLayer(layer);
    }

    public Transform GetPlayersNode()
    {
        return m_Players.transform;
    }

	/// <summary>
	/// Toggles names and badges together, since they all live under m_UI.
	/// </summary>
	public void ShowUINode(bool value)
	{
		m_UI.gameObject.SetActive(value);
    }

    /// <summary>
    /// 供脚本调用
    /// </summary>
    public void SetFootFollow()
	{
        if (M_Character1 != null)
		{
			M_Character1.SetFootFollow();
		}
	}

    /// <summary>
    /// 供DanceControl调用
    /// </summary>
    public DanceMotionControl AddDanceMotionControl()
	{
        if (M_Character1 != null)
		{
			return M_Character1.AddDanceMotionControl();
		}
		return null;
    }

    /// <summary>
    /// Requires role 1; otherwise the call on the null controller throws.
    /// </summary>
    public void PlayMotionList(string[] motionList, Action func,string path)
    {
        M_Character1.PlayMotionList(motionList, func, path);
    }

    /// <summary>
    /// 播放当前角色的动作(所有Part都随机)
    /// </summary>
    public void PlayCommonMotion()
    {
        InitHostAndMotion();
    }

    /// <summary>
    /// 播放当前角色的动作(按Part来随机)
    /// </summary>
    public void PlaySpecialPartsMotion()
    {
        if (M_Character1 != null)
        {
            M_Character1.PlayMotionByParts();
        }
    }

    /// <summary>
    /// 播放指定的某个动作，用于动作预览
    /// </summary>
    public void PlaySpecialMotionByName(string motionName, string path)
    {
        if (M_Character1 != null)
        {
            M_Character1.PlayMotionByName(motionName,null, path,null);
        }
    }

    /// <summary>
    /// 播放指定的双人动作
    /// </summary>
    public void PlaySpecialCoupleMotionByName(string motionName1, string motionName2)
    {
        if (M_Character1 != null)
        {
            M_Character1.PlayMotionByName(motionName1,null,"Motion/",null);
        }

        if (M_Character2 != null)
        {
            M_Character2.PlayMotionByName(motionName2, null, "Motion/", null);
        }
    }

	/// <summary>
	/// 游戏旋转角色,外部调用
	/// </summary>
	/// <param name="delta"></param>
	public void RotatePlayer(float delta)
	{
        m_Players.Rotate(0, delta, 0);
	}

	public void SetPlayerRotation(Vector3 value)
	{
        m_Players.transform.localEulerAngles = value;
	}

    /// <summary>
    /// Rings passed to role 1 are also tracked here so ClearRingGroup can detach them later.
    /// </summary>
    private List<Transform> m_RingGroup = new List<Transform>();

    public void AddRingPic(Transform ring)
    {
        M_Character1.AddRingPic(ring);
        m_RingGroup.Add(ring);
    }

    public void AddExTrans(Transform tran)
    {
        M_Character1.AddExTrans(tran);
    }

    /// <summary>
    /// Reuses or adds one UIPlayerRotate and points it at the whole group.
    /// </summary>
    public void AllowScale()
    {
        if (m_CurPlayerRotate == null)
        {
            m_CurPlayerRotate = GetComponent<UIPlayerRotate>();

            if (m_CurPlayerRotate == null)
            {
                m_CurPlayerRotate = gameObject.AddComponent<UIPlayerRotate>();
            }
        }

        m_CurPlayerRotate.target = transform;
    }

    /// <summary>
    /// Same rotator, but aimed at baby 1, and the main role's collider is turned on; nothing
    /// happens without a baby.
    /// </summary>
    public void AllowScaleBaby()
    {

        if (M_Baby1 != null) {

            if (m_CurPlayerRotate == null)
            {
                m_CurPlayerRotate = GetComponent<UIPlayerRotate>();

                if (m_CurPlayerRotate == null)
                {
                    m_CurPlayerRotate = gameObject.AddComponent<UIPlayerRotate>();
                }
            }

            m_CurPlayerRotate.target = M_Baby1.transform;

            //启用BoxCollider
            SetBoxColliderState(true); 
        }
    }

    /// <summary>
    /// Detaches each ring from its parent without destroying it, then forgets them all.
    /// </summary>
    public void ClearRingGroup()
    {
        for (int i = 0; i < m_RingGroup.Count; i++)
        {
            m_RingGroup[i].parent = null;
        }
        m_RingGroup.Clear();
    }

    /// <summary>
    /// m_UI is destroyed separately because Update2DUIPos may have moved it under another parent,
    /// where destroying this object would not reach it.
    /// </summary>
    public void DestroyAll()
    {
        DestroyImmediate(gameObject);
        if (m_UI != null)
        {
            DestroyImmediate(m_UI.gameObject);
        }
    }

    /// <summary>
    /// Sets the layer on the whole hierarchy, then SetLayer stores it and reapplies it per
    /// controller, which keeps hidden babies on their own layer.
    /// </summary>
    public void ChangeLayer(int layer)
    {
        CommonUtil.ChangeLayer(transform, layer);
        SetLayer(layer);
    }

    public void ChangeLayer(string layer)
    {
        int newlayer = LayerMask.NameToLayer(layer);

        ChangeLayer(newlayer);
    }

    /// <summary>
    /// While true, RefreshChangeAll is skipped.
    /// </summary>
    private bool m_IsAvatarShow;

    public void SetAvatarShowState(bool value)
    {
        m_IsAvatarShow = value;
    }

    public void Set2DUIPos(Vector3 pos)
    {
        if (m_UI != null)
        {
            m_UI.position = pos;
        }
    }

    /// <summary>
    /// 更新UI位置
    /// </summary>
    /// <param name="isUpdateRolePos">是否更新角色2dUI的位置</param>
    /// <param name="isUpdateBabyPos">是否更新宝宝2dUI的位置</param>
    public void Update2DUIPos_Room(Transform value, bool isUpdateRolePos, bool isUpdateBabyPos)
    {
        //只有UI节点存在才行
        if (m_UI != null && m_RoleShowRule != null)
        {
            m_UI.parent = value.parent;
            m_UI.localScale = Vector3.one;
            m_UI.localPosition = value.localPosition + new Vector3(0, m_RoleShowRule.M_2DUIPos, -1);

            //检查是否需要转成2D
            Billboard billboardUI = m_UI.gameObject.GetComponent<Billboard>();

            if (billboardUI != null)
            {
                DestroyObject(billboardUI);
            }

            // Only role 1 and baby 1 labels are converted, using the target's layer.
            PlayerController pController = GetPlayerControllerByType(PLAYER_TYPE.MAIN_ROLE_1);

            if (pController != null)
            {
                {
                    RoleUI roleUI = pController.GetRoleUI();

                    if (roleUI != null)
                    {
                        roleUI.ChangeTo2D(isUpdateRolePos, value.gameObject.layer);
                    }
                }
            }

            pController = GetPlayerControllerByType(PLAYER_TYPE.BABY_1);

            if (pController != null)
            {
                {
                    RoleUI roleUI = m_PlayerControlGroup[PLAYER_TYPE.BABY_1].GetRoleUI();

                    if (roleUI != null)
                    {
                        roleUI.ChangeTo2D(isUpdateBabyPos, value.gameObject.layer);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 更新UI位置
    /// </summary>
    /// <param name="isUpdatePos">是否更新2dUI的位置</param>
    public void Update2DUIPos(Transform value,bool isUpdatePos=false,Transform uiNode=null)
    {
        //只有UI节点存在才行
        if (m_UI != null && m_RoleShowRule != null)
        {
            m_UI.parent = value.parent;
            m_UI.localScale = Vector3.one;
            m_UI.localPosition = value.localPosition + new Vector3(0, m_RoleShowRule.M_2DUIPos, -1);

            if (uiNode != null)
            {
                m_UI.parent = uiNode;
            }

            //检查是否需要转成2D
            Billboard billboardUI = m_UI.gameObject.GetComponent<Billboard>();

            if (billboardUI != null)
            {
                DestroyObject(billboardUI);
            }

            RoleUI[] roleUI = m_UI.GetComponentsInChildren<RoleUI>();

            for (int i = 0; i < roleUI.Length; i++)
            {
                roleUI[i].ChangeTo2D(isUpdatePos, value.gameObject.layer);
            }
        }
    }

    /// <summary>
    /// Resets facing first; a directId of 0 or a missing role 1 falls back to the automatic motion
    /// setup.
    /// </summary>
    public void PlayFixedMotionByID(int directId)
    {
        ResetTemp();

        //停止现有的动作
        if (M_Character1 != null && directId!=0)
        {
            M_Character1.PlayDirectIDMotion(directId);
        }
        else {
            AutoPlayMotion();
        }
    }

    /// <summary>
    /// Remembered so later SetLayer calls leave babies on their hidden layer.
    /// </summary>
    private bool m_IsHideBaby;

    public void HideBaby(bool value)
    {
        m_IsHideBaby = value;
        // Hidden babies use "Background" for both model and UI; shown babies use "3D" for the
        // model and "2D" for the UI.
        string baby = !value ? "3D" : "Background";
        Singleton<LogManager>.instance.DebugLog(".............HideBaby:" + baby);

        string ui = !value ? "2D" : "Background";
        if (M_Baby1 != null)
        {
            M_Baby1.SetLayer(LayerMask.NameToLayer(baby));
            M_Baby1.SetUILayer(LayerMask.NameToLayer(ui));
        }

        if (M_Baby2 != null)
        {
            M_Baby2.SetLayer(LayerMask.NameToLayer(baby));
            M_Baby2.SetUILayer(LayerMask.NameToLayer(ui));
        }
    }

    /// <summary>
    /// Last layer applied; CreatePlayer and host spawning read it, so models built later join the
    /// same layer.
    /// </summary>
    private int m_Layer;

    /// <summary>
    /// Applies the layer to the main node and every controller, host included, but skips babies
    /// while they are hidden.
    /// </summary>
    public void SetLayer(int value) {
        m_Layer = value;

        CommonUtil.ChangeLayer(m_Main, m_Layer);
        foreach (KeyValuePair<PLAYER_TYPE,PlayerController> pair in m_PlayerControlGroup)
        {
            if (pair.Value != null)
            {
                if (pair.Key == PLAYER_TYPE.BABY_1 || pair.Key == PLAYER_TYPE.BABY_2)
                {
                    if(!m_IsHideBaby)
                    {
                        pair.Value.SetLayer(value);
                    }
                }
                else
                {
                    pair.Value.SetLayer(value);
                }
            }
        }
    }
}
