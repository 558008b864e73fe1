/*
 * Drives one character's avatar. It holds the current AvatarInfo and asks the sibling
 * AvatarCombine to rebuild the mesh whenever equipment or info changes. After each rebuild,
 * OnCombineFinish sets up face motion and re-anchors the name and badge UI to the head bone.
 * Motions go through a FixedMotionControl added in Awake; host motions set m_IsInHost, which a
 * coroutine polls each frame to offset the root against the bone root. Init must store the
 * AvatarInfo before names, face setup or motions are used, since several of those read it without
 * a null check.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// 用来控制主角的一个组件。所有跟主角状态，属性相关的都应该在这里
/// </summary>
public class PlayerController : MonoBehaviour {

    private const string VIP_BONE_NAME = "Bip01 Footsteps";

    /// <summary>
    /// Supplies parts, effects, membership, VIP level, gender and name to almost every method here.
    /// </summary>
    private AvatarInfo m_CurAvatarInfo;
    private string m_DefaultMotion = null;
    private AvatarCombine m_AvatarCombine;
    private SkinnedMeshRenderer m_SkinnedMeshRenderer;
    /// <summary>
    /// Looks up the first child SkinnedMeshRenderer on demand and caches it; only used to toggle
    /// visibility when there is no AvatarCombine.
    /// </summary>
    private SkinnedMeshRenderer M_SkinnedMeshRenderer{
        get{
            if(m_SkinnedMeshRenderer == null)
            {
                m_SkinnedMeshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
            }
            return m_SkinnedMeshRenderer;
        }

    }

    #region VIP对象
    private int m_nCurVipLevel = 0;
    private Transform m_VipEffect;  // VIP脚底光效果
    private Transform m_VipPart;	// VIP变身卡幻化的VIP身体
    #endregion

    private RoleUI m_PlayerUIDisplay = null;
    /// <summary>
    /// Requires Init or ChangeCurAvatarInfo to have set the info first.
    /// </summary>
    public string GetPlayerName() { return m_CurAvatarInfo.M_Name;}

    //是否是宝宝
    bool m_bIsBaby = false;
    private FixedMotionControl m_FixedMotionControl = null;
    /// <summary>
    /// True while a host motion plays; StartMotifyPosYield keeps running only as long as this stays
    /// true.
    /// </summary>
    private bool m_IsInHost = false;

    /// <summary>
    /// AvatarCombine may be absent, and later calls check for that; a new FixedMotionControl is
    /// always added, and the avatar starts hidden until SetAvatarVisible is called.
    /// </summary>
    private void Awake() {
        m_AvatarCombine = gameObject.GetComponent<AvatarCombine>();
        
        m_FixedMotionControl = gameObject.AddComponent<FixedMotionControl>();
        SetAvatarInvisible() ;
    }

    private void Start()
    {
    }

    /// <summary>
    /// The RoleUI is built from RoleFactory's prefab only on the first call, with its visibility
    /// copied from the avatar. Every call reparents it under parent, keeps only this transform's
    /// local x, resets scale and rotation, sets the follow offset and rebinds it to the head bone.
    /// </summary>
    private void RefreshPlayerUIDisplay(Transform parent, Vector3 pos)
    {
        if (m_PlayerUIDisplay == null)
        {
            GameObject prefab = RoleFactory.instance.UIInfoPrefab;
            Transform trn = (Instantiate(prefab) as GameObject).transform;
            m_PlayerUIDisplay = trn.GetComponent<RoleUI>();
            if (m_PlayerUIDisplay != null && m_AvatarCombine != null)
            {
                m_PlayerUIDisplay.SetVisible(m_AvatarCombine.IsVisible());
            }
        }

        if (m_PlayerUIDisplay != null)
        {
            Transform trn = m_PlayerUIDisplay.transform;
            trn.parent = parent;
            trn.localPosition = new Vector3(transform.localPosition.x, 0, 0);
            trn.localScale = Vector3.one;
            trn.localEulerAngles = Vector3.zero;
            m_PlayerUIDisplay.SetFollowMarkerOffset(pos);
            UpdateUIMaker();
        }
    }

    public void SetFollowState(bool value)
    {
        if (m_PlayerUIDisplay != null)
            m_PlayerUIDisplay.SetFollowState(value);
    }

    /// <summary>
    /// A null badge list does nothing, not even create the UI; otherwise the UI is ensured first
    /// because InitBadges is called on it directly.
    /// </summary>
    public void InitBadge(List<int> badges, Transform parent, Vector3 uiPos)
    {
        if (badges != null)
        {
            RefreshPlayerUIDisplay(parent, uiPos);
            m_PlayerUIDisplay.InitBadges(badges);
        }
    }

    public void InitPlayerName(Transform parent, int parentMemberShip, Vector3 uiPos)
    {
        RefreshPlayerUIDisplay(parent, uiPos);
        // A baby shows the membership passed in from its parent rather than its own.
        m_PlayerUIDisplay.InitPlayerName(m_bIsBaby ? parentMemberShip : m_CurAvatarInfo.Membership,
            m_CurAvatarInfo.M_Name);
    }

    public AvatarInfo GetCurAvatarInfo()
    {
        return m_CurAvatarInfo;
    }

    /// <summary>
    /// Does nothing without an AvatarInfo; otherwise changes the info and then rebuilds the mesh,
    /// and UnEquip follows the same order.
    /// </summary>
    public void Equip(int itemCode, int quality)
    {
        if (m_CurAvatarInfo != null)
        {
            m_CurAvatarInfo.EquipItem(itemCode, quality);
            UpdateAvatarCombine();
        }
    }

    public void UnEquip(int itemCode, Dictionary<int, int> backItemcodes = null)
    {
        if (m_CurAvatarInfo != null)
        {
            m_CurAvatarInfo.UnEquipItem(itemCode, backItemcodes);
            UpdateAvatarCombine();
        }
    }

    public bool IsEquip(int itemcode)
    {
        if (m_CurAvatarInfo != null)
        {
            return m_CurAvatarInfo.IsEquip(itemcode);
        }

        return false;
    }

    /// <summary>
    /// Setting a new info rebuilds at once; null just clears it, because UpdateAvatarCombine then
    /// skips.
    /// </summary>
    public void ChangeCurAvatarInfo(AvatarInfo aInfo)
    {
        m_CurAvatarInfo = aInfo;
        UpdateAvatarCombine();
    }

    //用于纯换装的
    void UpdateAvatarCombine()
    {
        // Needs both the info and an AvatarCombine; OnCombineFinish is passed as the completion
        // callback.
        if (m_CurAvatarInfo != null && m_AvatarCombine != null)
        {
            m_AvatarCombine.Create(m_CurAvatarInfo.GetCurParts(), m_CurAvatarInfo.GetEftNames(), 
                m_CurAvatarInfo.Membership, m_CurAvatarInfo.VIPLevel, OnCombineFinish);
        }
    }

    //用于有过场动作角色creator
    public void Init(AvatarInfo aInfo, bool isbaby, int layer)
    {
        // Only stores data and applies the layer; no mesh is built until RefreshAvatar.
        m_CurAvatarInfo = aInfo;
        m_bIsBaby = isbaby;
        SetLayer(layer);
   }
    
    //用于有过场动作角色creator
    public void RefreshAvatar(bool showDefaultMembership, Transform mainParent, 
        bool shouldRotate, float backFactor, Transform players)
    {
        if (m_CurAvatarInfo != null)
        {
            // Unlike UpdateAvatarCombine, this requires an AvatarCombine on the object.
            m_AvatarCombine.Create(m_CurAvatarInfo.GetCurParts(), m_CurAvatarInfo.GetEftNames(), 
                m_CurAvatarInfo.Membership, m_CurAvatarInfo.VIPLevel, 
                showDefaultMembership, mainParent, shouldRotate, OnCombineFinish, backFactor, players);
        }
    }

    //从对象池里面取出来被调用
    public void Reset()
    {
    }


    /// <summary>
    /// Runs after each combine: face materials are set again and the UI marker is bound to the head
    /// bone of the rebuilt avatar.
    /// </summary>
    public void OnCombineFinish()
    {
        InitFaceMotion();
        UpdateUIMaker();

    }

    private void UpdateUIMaker()
    {
        if (m_PlayerUIDisplay != null)
        {
            m_PlayerUIDisplay.SetFollowMarker(GetBoneByName("Bip01 Head"));
        }
    }

    /// <summary>
    /// Reuses an existing FaceMotionControl or adds one, then gives it the material, happy and
    /// normal texture names picked by gender and baby flag.
    /// </summary>
    public void InitFaceMotion()
    {
        FaceMotionControl faceMotionControl = GetComponent<FaceMotionControl>();
        if (faceMotionControl == null)
        {
            faceMotionControl = gameObject.AddComponent<FaceMotionControl>();
        }

        faceMotionControl.Init(AvatarUtil.GetMaterialNameByGender(m_CurAvatarInfo.M_Gender, m_bIsBaby), AvatarUtil.GetHappyTexNameByGender(m_CurAvatarInfo.M_Gender, m_bIsBaby), AvatarUtil.GetNormalTexNameByGender(m_CurAvatarInfo.M_Gender, m_bIsBaby));
    }

    /// <summary>
    /// With no AvatarCombine the avatar is reported visible whatever the renderer state.
    /// </summary>
    public bool IsAvatarVisible()
    {
        if (m_AvatarCombine != null)
        {
            return m_AvatarCombine.IsVisible();
        }

        return true;
    }

    /// <summary>
    /// AvatarCombine takes precedence, and the child renderer is toggled only when it is missing;
    /// the UI follows in either case. SetAvatarInvisible mirrors this.
    /// </summary>
    public void SetAvatarVisible()
    {
        if (m_AvatarCombine != null)
        {
            m_AvatarCombine.SetVisible(true);
        }
        else if (M_SkinnedMeshRenderer != null)
        {
            M_SkinnedMeshRenderer.enabled = true;
        }

        if (m_PlayerUIDisplay != null)
            m_PlayerUIDisplay.SetVisible(true);
    }

    public void SetAvatarInvisible()
    {
        if (m_AvatarCombine != null)
        {
            m_AvatarCombine.SetVisible(false);
        }
        else if (M_SkinnedMeshRenderer != null)
        {
            M_SkinnedMeshRenderer.enabled = false;
        }

        if (m_PlayerUIDisplay != null)
            m_PlayerUIDisplay.SetVisible(false);


    }

    /// <summary>
    /// An empty value or "0" falls back to part-based motion. Otherwise entries are separated by
    /// ';': two entries mean male then female, so "a;b" plays b for a female, while one entry is
    /// used for both. Any other count plays nothing.
    /// </summary>
    public void PlayMotionOnHost(string value)
    {
        if (string.IsNullOrEmpty(value) || value == "0")
        {
            PlayMotionByParts();
            ForceUpdateUI();
        }
        else
        {
            string[] motions = value.Split(new char[] { ';' });
            if (motions.Length == 2)
            {
                string motion = m_CurAvatarInfo.M_Gender == Gender.Male ? motions[0] : motions[1];
                PlayFixedMotion(motion, 0, "Motion/Item", HostMotionEnd, true, ForceUpdateUI);
            }
            else if (motions.Length == 1)
            {
                PlayFixedMotion(motions[0], 0, "Motion/Item", HostMotionEnd, true, ForceUpdateUI);
            }
        }

       
    }


    private void ForceUpdateUI()
    {
        if (m_PlayerUIDisplay != null)
        {
            m_PlayerUIDisplay.ForceUpdate();
        }
    }

    /// <summary>
    /// Requires an AvatarCombine, whose bone root the coroutine tracks.
    /// </summary>
    private void HostMotionEnd()
    {
        StartCoroutine(StartMotifyPosYield(m_AvatarCombine.BoneRoot));
    }

    /// <summary>
    /// Waits two frames, then places this transform opposite the bone root's local position, and
    /// repeats each frame while m_IsInHost holds. For example, a bone root at (0,0.1,0.5) puts this
    /// at (0,-0.1,-0.5). ResetMotion or any non-host PlayFixedMotion ends the loop.
    /// </summary>
    IEnumerator StartMotifyPosYield(Transform tran)
    {
        float curTime = Time.time;
        yield return 1;
        yield return 1;
        transform.localPosition = Vector3.zero - tran.localPosition;

        while (m_IsInHost)
        {
            transform.localPosition = Vector3.zero - tran.localPosition;
            yield return 1;
        }
    }

    public void MotifyUpadteAnimProperty(bool value)
    {
        if (m_AvatarCombine != null)
        {
            m_AvatarCombine.MotifyRendererProprety(value);
        }
    }

    /// <summary>
    /// Passes loop 254 where PlayMotionByName passes 0; both wrap func so a null is tolerated and
    /// both clear the host flag.
    /// </summary>
    public void PlaySingleMotionByName(string value, Action func, string path, Action func2)
    {
        PlayFixedMotion(value, 254, path, () => { if (func != null) func(); }, false, func2);
    }

    public void PlayMotionByName(string value, Action func, string path, Action func2 = null)
    {
        PlayFixedMotion(value, 0, path, () => { if (func != null) func(); }, false, func2);
    }

    //自动播放
    public void PlayMotionByParts()
    {
        // Walks slot indices in priority order and plays the first equipped item with an
        // Avatar-type direct id. For example, with priority [5,2], an empty slot 5 yields 0, and a
        // slot-2 item whose directIds are "0;12" with 12 of Avatar type plays 12.
        int[] motionPriorList = AvatarUtil.GetMotionPrior();
        
        string motionName = string.Empty;
        int id = 0;
        for (int i = 0; i < motionPriorList.Length; i++)
        {
            int itemcode = m_CurAvatarInfo.GetCurParts()[motionPriorList[i]];
            int directId = GetDirectIDByItemcode(itemcode);
            if (directId != 0)
            {
                id = directId;
                break;
            }
        }
        
        if (id != 0)
        {
            PlayDirectIDMotion(id);
        }
        else
        {
            // With no such item, the gender and baby idle list from "Motion/" plays; this goes
            // straight to FixedMotionControl, so m_IsInHost keeps its previous value.
            m_FixedMotionControl.Init(MotionConfig.GetIdleAnimNames(m_CurAvatarInfo.M_Gender,m_bIsBaby), null, null, "Motion/", true);
        }
    }

    public void PlayFixedMotion(string motionList, byte loop, string path, Action func, bool isHost = false, Action func2 = null)
    {
        // Set before starting the motion, since the host coroutine reads it.
        m_IsInHost = isHost;
        m_FixedMotionControl.Init(motionList, loop, () => { if (func != null) func(); }, path, func2);
    }

    public void PlayDirectIDMotion(int directId)
    {
        // param is the motion name and param2 an optional loop count parsed as a byte; an empty
        // param2 gives 0, and the motion never plays as host.
        string motionName = Singleton<DirectModel>.instance[directId].param;
        string loopStr = Singleton<DirectModel>.instance[directId].param2;
        byte loop = 0;
        if (!string.IsNullOrEmpty(loopStr))
        {
            loop = byte.Parse(loopStr);
        }

        PlayFixedMotion(motionName, loop, "Motion/Item", null);
    }

    public void PlayDirectIDMotionByItemcode(int itemcode)
    {
        int avatarMotionId = GetDirectIDByItemcode(itemcode);
        if (avatarMotionId != 0)
        {
            PlayDirectIDMotion(avatarMotionId);
        }
    }

    /// <summary>
    /// An itemcode of 0 returns 0 without a lookup; otherwise the item's directIds are split on ';'
    /// and the first nonzero id of Avatar type is returned, else 0. Each part must parse as an int.
    /// </summary>
    private int GetDirectIDByItemcode(int itemcode)
    {
        if (itemcode != 0)
        {
            string ids = Singleton<ItemInformationManager>.instance[itemcode].directIds;
            string[] directIds = ids.Split(new char[] { ';' });

            for (int i = 0; i < directIds.Length; i++)
            {
                int directId = int.Parse(directIds[i]);

                if (directId != 0 && Singleton<DirectModel>.instance[directId].directType == DirectModel.DirectType.Avatar)
                {
                    return directId;
                }
            }
        }


        return 0;
    }


    /// <summary>
    /// Requires an AvatarCombine; UpdateUIMaker relies on this whenever the UI exists.
    /// </summary>
    public Transform GetBoneByName(string boneName)
    {
        return m_AvatarCombine.GetBoneByName(boneName);
    }

    public void SetFootFollow()
    {
        if (m_AvatarCombine != null)
        {
            m_AvatarCombine.SetFootFollow();
        }
    }

    /// <summary>
    /// Goes straight to FixedMotionControl with no loop value, so m_IsInHost is left unchanged.
    /// </summary>
    public void PlayMotionList(string[] motionList, Action func, string path)
    {
        m_FixedMotionControl.Init(motionList, null, func, path, false);
    }

    /// <summary>
    /// Needs the UI created first by InitBadge or InitPlayerName, as does AddExTrans.
    /// </summary>
    public void AddRingPic(Transform ring)
    {
        m_PlayerUIDisplay.AddRingPic(ring);
    }

    public void AddExTrans(Transform ring)
    {
        m_PlayerUIDisplay.AddExTrans(ring);
    }

    /// <summary>
    /// Reuses or adds a DanceMotionControl; unless HasChangeAll is true, SetAvatarVisible is
    /// registered as its load-finished callback.
    /// </summary>
    public DanceMotionControl AddDanceMotionControl()
    {
        DanceMotionControl danceEngine = null;
        danceEngine = gameObject.GetComponent<DanceMotionControl>();

        if (danceEngine == null)
        {
            danceEngine = gameObject.AddComponent<DanceMotionControl>();
        }
        if (!m_CurAvatarInfo.HasChangeAll())
        {
            danceEngine.InitMotionLoadFinished(SetAvatarVisible);
        }

        return danceEngine;
    }

    /// <summary>
    /// Delegates to AvatarCombine when present; otherwise the layer is changed from this transform
    /// down.
    /// </summary>
    public void SetLayer(int layer)
    {
        if (m_AvatarCombine != null)
        {
            m_AvatarCombine.SetLayer(layer);
        }
        else
        {
            CommonUtil.ChangeLayer(transform, layer);
        }
    }

    public void SetUILayer(int layer)
    {
        if (m_PlayerUIDisplay != null)
        {
            CommonUtil.ChangeLayer(m_PlayerUIDisplay.transform, layer);
        }
    }

    /// <summary>
    /// Clearing the flag stops the host-offset coroutine on its next frame.
    /// </summary>
    public void ResetMotion()
    {
        m_IsInHost = false;
    }

    public RoleUI GetRoleUI()
    {
        return m_PlayerUIDisplay;
    }
}
