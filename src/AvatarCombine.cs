/*
 * Builds one skinned character from numbered parts, loaded as prefabs from AvatarPart/Prefabs, and
 * manages the effects placed around it. Create waits for pending loads, then CreateAvatar compares
 * the new item codes with m_Parts and queues a load for each changed slot. When the last load
 * returns, or at once if nothing changed, RefreshAvatar merges the Bone-type parts into one mesh
 * on BoneRoot's skeleton and places the Appendent-type parts. It then starts the foot, hand, VIP
 * and named effect loads. Those later loads raise m_nCurLoadCount, which DelayCreate also waits
 * on, and the stored layer and visibility are reapplied to each object spawned afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AvatarCombine : MonoBehaviour
{
    /// <summary>
    /// Each part prefab in this folder is named by its item code as a decimal string, so code 1003
    /// loads "1003".
    /// </summary>
    public const string ResourcePath = "AvatarPart/Prefabs";
    private const string EffectPath = "EffectPrefab/composite";
    [HideInInspector]
    public Transform BoneRoot = null;
    private CombineFinish m_CombineFinish;
    /// <summary>
    /// Item code per part slot, with 0 meaning empty; PlayerPart values are used as slot indices.
    /// </summary>
    private int[] m_Parts = new int[23];
    /// <summary>
    /// Kept for unchanged slots, so every refresh rebuilds them without reloading; ParsePart clears
    /// a slot's prefab only when its code changes.
    /// </summary>
    private GameObject[] m_PartPrefabs = new GameObject[23];
    /// <summary>
    /// Effect objects detached from Bone-type part instances during CombineBones; ClearEffects
    /// destroys them on the next create.
    /// </summary>
    private List<GameObject> m_curStateObjs = new List<GameObject>();
    /// <summary>
    /// LoadEffects adds the same objects that m_curStateObjs holds. ClearEffects destroys through
    /// this list first, and Unity's overloaded null check then skips the destroyed entries in the
    /// other list.
    /// </summary>
    private List<GameObject> m_PartAppendentObjs = new List<GameObject>();
    private List<Transform> m_HandBandTrans = new List<Transform>();
    /// <summary>
    /// Keyed by item code. Entry [0] is an empty holder, [1] the main prefab instance, and later
    /// entries are extra per-bone instances or effect children found on it. ResetAppends reparents
    /// them all under [0], so destroying [0] removes the whole set.
    /// </summary>
    private Dictionary<int, List<Transform>> m_AppendTrans = new Dictionary<int, List<Transform>>();
    private Transform m_VIPTran;
    private Transform m_FootHaloTran;
    private SkinnedMeshRenderer m_SkinnedMeshRenderer;
    private Mesh m_CombinedMesh;
    // Number of bone-bound effect children found when each appendent item was spawned.
    private Dictionary<int, int> m_AppendEftCount = new Dictionary<int, int>();
    private List<string> m_RemoveResList = new List<string>();
    //当前需要加载的资源数量
    private int m_nCurLoadCount = 0;
    private int m_nMemberShip;//会员头晕
    private int m_nVIP;//vip头晕
    private bool m_bIsShowDefaultMemberShip;
    private bool m_bShouldRotate;

    //脚踩特效名称
    private string m_FootAssetName = string.Empty;
    private string m_HandAssetName = string.Empty;
    private string m_VipAssetName = string.Empty;

    /// <summary>
    /// DelayCreate waits only while this flag is set and the counter is positive; AddCurLoadCount
    /// sets it again for the effect loads.
    /// </summary>
    private bool m_bIsNeedLoadRes = false;
    private bool m_UpdateWhenOffscreen = true;
    private bool m_IsVisible;
    //组合部件时，绑定特效用的
    private List<Transform> m_Bones = new List<Transform>();
    
    /// <summary>
    /// The membership foot effect and the VIP effect are parented to m_MainParent, and the FootHalo
    /// part goes to m_PlayerParent when it has no dependent bones; SetVisible also reaches under
    /// both.
    /// </summary>
    private Transform m_MainParent;
    private Transform m_PlayerParent;
    private string[] m_EftNames;
    /// <summary>
    /// Membership foot effect instance, which UpdateFootPos moves along x once SetFootFollow has
    /// been called.
    /// </summary>
    private Transform m_FootTrans;
    private Transform m_FootParent;
    /// <summary>
    /// 背景缩放系数
    /// </summary>
    private float m_BackScale = 1f;
    /// <summary>
    /// Applied to objects spawned later through SetObjVisible and CombineBones; SetLayer updates
    /// it.
    /// </summary>
    private int m_Layer = 31;
    private const string CONST_FootBoneName = "Bip01 Footsteps";
    /// <summary>
    /// A renderer added here takes updateWhenOffscreen from m_UpdateWhenOffscreen at once. An
    /// existing one keeps its own setting until CombineBones or MotifyRendererProprety applies the
    /// field. The avatar starts hidden.
    /// </summary>
    void Awake()
    {
        m_SkinnedMeshRenderer = gameObject.GetComponent<SkinnedMeshRenderer>();
        if (m_SkinnedMeshRenderer == null)
        {
            m_SkinnedMeshRenderer = gameObject.AddComponent<SkinnedMeshRenderer>();
            RefresRendererProprety();
        }
        SetVisible(false);
    }

    void Start()
    {
        // Runs for the component's whole life and moves the VIP effect every frame.
        StartCoroutine(UpdateVipEffectPostion());
    }

    private void RefresRendererProprety()
    {
        m_SkinnedMeshRenderer.updateWhenOffscreen = m_UpdateWhenOffscreen;
    }

    /// <summary>
    /// The foot and VIP effects sit under m_MainParent rather than under this transform, so each
    /// tracked object is changed on its own. The stored value then covers objects spawned later.
    /// </summary>
    public void SetLayer(int value)
    {
        CommonUtil.ChangeLayer(transform, value);
        foreach (KeyValuePair<int, List<Transform>> kvp in m_AppendTrans)
        {
            List<Transform> list = kvp.Value;
            // Every entry, the holder as well as each instance or effect, gets the new layer.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    CommonUtil.ChangeLayer(list[i], value);
                }
            }
        }
        if (m_FootTrans != null)
        {
            CommonUtil.ChangeLayer(m_FootTrans, value);
        }
        if (m_VIPTran != null)
        {
            CommonUtil.ChangeLayer(m_VIPTran, value);
        }
        for (int i = 0; i < m_HandBandTrans.Count; i++)
        {
            if (m_HandBandTrans[i] != null)
            {
                CommonUtil.ChangeLayer(m_HandBandTrans[i], value);
            }
        }
        for (int i = 0; i < m_PartAppendentObjs.Count; i++)
        {
            if (m_PartAppendentObjs[i] != null)
            {
                CommonUtil.ChangeLayer(m_PartAppendentObjs[i].transform, value);
            }
        }
        m_Layer = value;
    }

    /// <summary>
    /// Only SkinnedMeshRenderer components are toggled: this object's own, the active ones below
    /// it, and every active one below m_PlayerParent and m_MainParent, whatever it belongs to.
    /// Renderers of other types keep their state. The flag is stored so that later spawns match.
    /// </summary>
    public void SetVisible(bool value)
    {
        m_IsVisible = value;
        m_SkinnedMeshRenderer.enabled = value;
        SkinnedMeshRenderer[] skinmeshs = GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < skinmeshs.Length; ++i)
        {
            skinmeshs[i].enabled = value;
        }
        if (m_PlayerParent != null)
        {
            SkinnedMeshRenderer[] skinPlayersmeshs = m_PlayerParent.GetComponentsInChildren<SkinnedMeshRenderer>();
            for (int i = 0; i < skinPlayersmeshs.Length; ++i)
            {
                skinPlayersmeshs[i].enabled = value;
            }
        }
        if (m_MainParent != null)
        {
            SkinnedMeshRenderer[] skinParentsmeshs = m_MainParent.GetComponentsInChildren<SkinnedMeshRenderer>();

            for (int i = 0; i < skinParentsmeshs.Length; ++i)
            {
                skinParentsmeshs[i].enabled = value;
            }
        }
    }

	/// <summary>
	/// Brings a newly spawned object in line with the avatar: its skinned renderers take the given
	/// state and its hierarchy takes the stored layer.
	/// </summary>
	private void SetObjVisible(GameObject obj, bool isVisible)
	{
        SkinnedMeshRenderer[] skinmeshs = obj.GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < skinmeshs.Length; ++i)
		{
            skinmeshs[i].enabled = isVisible;
		}
        CommonUtil.ChangeLayer(obj.transform, m_Layer);
    }

    /// <summary>
    /// Reads the renderer itself; it matches m_IsVisible after SetVisible or CombineBones.
    /// </summary>
    public bool IsVisible()
    {
        return m_SkinnedMeshRenderer.enabled;
    }

	public void MotifyRendererProprety(bool value)
	{
		m_UpdateWhenOffscreen = value;
		RefresRendererProprety();
	}


	/// <summary>
	/// 创建人物形象
	/// </summary>
	/// <param name="parts">每个部件的编号,以假定以定数编号，另外加载容器namelist中写出，需保证以1-n顺序</param>
	/// <param name="memberShip">用户头晕等特效</param>
	/// <param name="vip">用户VIP等级</param>
	/// <param name="cFinish">合成成功之后的回调</param>
	public void Create(int[] parts, string[] eftNames,int memberShip, int vip, CombineFinish cFinish)
    {
        // Reuses the parents, flags and back scale from the previous full call. Before any such
        // call, both parents are null, the scale is 1 and both flags are false.
        Create(parts, eftNames, memberShip, vip, m_bIsShowDefaultMemberShip, m_MainParent, m_bShouldRotate, cFinish, m_BackScale, m_PlayerParent);
    }
    
    public void Create(int[] parts, string[] eftNames, int memberShip, int vip,
		bool showDefaultMemberShip, Transform mainparent, bool shouldRotate, CombineFinish cFinish, float backFactor, Transform players)
	{
		// The work runs in a coroutine, so this call returns before any pending load has finished.
		StartCoroutine(DelayCreate(parts, eftNames, memberShip, vip, showDefaultMemberShip, mainparent, shouldRotate, cFinish, backFactor, players));
    }

	IEnumerator DelayCreate(int[] parts,string[] eftNames, int memberShip, int vip,
		bool showDefaultMemberShip, Transform mainparent,bool shouldRotate, CombineFinish cFinish, float backFactor, Transform players)
	{
		// Waits one frame at a time while loads from an earlier create are pending, its effect
		// loads included.
		while(m_bIsNeedLoadRes && m_nCurLoadCount > 0)
		{
			yield return 1;
		}
        CreateAvatar(parts,eftNames, memberShip, vip, showDefaultMemberShip, mainparent, shouldRotate, cFinish, backFactor, players);
	}

	void CreateAvatar(int[] parts,string[] eftNames, int memberShip, int vip, bool showDefaultMemberShip, Transform mainparent,bool shouldRotate, CombineFinish cFinish, float backFactor, Transform playerParent)
	{
		// ResetAppends first gathers each appendent set under its holder, so ParsePart can remove
		// a replaced item by destroying one object. ClearEffects must run before ParsePart because
		// it empties m_RemoveResList, which ParsePart then fills.
		ResetAppends();
		ClearEffects();
		m_BackScale = backFactor;
        m_MainParent = mainparent;
        m_PlayerParent = playerParent;
        m_nMemberShip = memberShip;
		m_bIsShowDefaultMemberShip = showDefaultMemberShip;
		m_nVIP = vip;
		m_bShouldRotate = shouldRotate;
        // The callback replaces the previous one, so it runs once, after this combine.
        m_CombineFinish = cFinish;
        m_EftNames = eftNames;
        List<int> changedParts = new List<int>();
        // parts[i] goes to slot i, and only slots that change to a nonzero code get a load.
        for (int i = 0; i < parts.Length; ++i)
        {
            int type = ParsePart(i, parts[i]);
            if (type != -1)
            {
                changedParts.Add(type);
            }
        }
        if (changedParts.Count > 0)
        {
            // The counter is set to the full number of loads before any of them starts, so
            // RefreshAvatar runs once, when the last callback arrives.
            m_bIsNeedLoadRes = true;
            m_nCurLoadCount = changedParts.Count;
            StartCoroutine(DelayLoadAsset(changedParts));
        }
        else
        {
            RefreshAvatar();
        }
    }

    IEnumerator DelayLoadAsset(List<int> changedParts)
    {
        for(int i = 0;i<changedParts.Count;i++)
        {
            // folder is shared state on the singleton, so it is set before every load. The slot
            // index is passed through as the callback argument.
            Singleton<AssetManager<GameObject>>.instance.folder = ResourcePath;
            int part = changedParts[i];
            Singleton<AssetManager<GameObject>>.instance.LoadAsset(this, m_Parts[part].ToString(), OnResLoadFinished, part);
        }
        yield return 1;
    }

    /// <summary>
    /// Returns the slot to load, or -1. Example: slot 5 holding 1002 and set to 1003 queues "1002"
    /// for unload, clears the slot's prefab, destroys the 1002 appendent set, stores 1003 and
    /// returns 5. The same code returns -1, and so does a change to 0, which still clears the old
    /// item.
    /// </summary>
    int ParsePart(int type, int itemcode)
    {
        if (m_Parts[type] != itemcode)
        {
            int oldItemCode = m_Parts[type];
            if (oldItemCode != 0)
            {
                m_RemoveResList.Add(oldItemCode.ToString());
                m_PartPrefabs[type] = null;
                m_Parts[type] = 0;
                if (m_AppendTrans.ContainsKey(oldItemCode))
                {
                    Transform tran = m_AppendTrans[oldItemCode][0];
                    GameObject.DestroyImmediate(tran.gameObject);
                    m_AppendTrans.Remove(oldItemCode);
                }
            }

            if (itemcode != 0)
            {
                m_Parts[type] = itemcode;
                return type;
            }
        }
        return -1;
    }

    void OnResLoadFinished(GameObject asset,params object[] args)
    {
        // The slot index comes back in args[0]. A null asset leaves the slot's prefab null, so the
        // combine and placement steps skip it.
        int type = (int)args[0];
        m_PartPrefabs[type] = asset as GameObject;
        m_nCurLoadCount--;
        if(m_nCurLoadCount == 0)
        {
            RefreshAvatar();
        }
    }

    /// <summary>
    /// Marks one more pending load; each effect callback takes one back.
    /// </summary>
    void AddCurLoadCount()
	{
		m_bIsNeedLoadRes = true;
        ++m_nCurLoadCount;
    }

    /// <summary>
    /// Each nonempty name is loaded from the composite effect folder, and null or empty entries are
    /// skipped.
    /// </summary>
    void LoadSpecialEffects(string[] eftNames)
    {
        for (int i = 0; i < eftNames.Length; ++i)
        {
            if (!string.IsNullOrEmpty(eftNames[i]))
            {
                AddCurLoadCount();
                Singleton<AssetManager<GameObject>>.instance.folder = EffectPath;
                Singleton<AssetManager<GameObject>>.instance.LoadAsset(this, eftNames[i], OnSpecialEftLoadFinish, eftNames[i]);
            }
        }
        
    }
    //加载合成特效
    void OnSpecialEftLoadFinish(GameObject asset, params object[] args)
    {
        m_nCurLoadCount--;
        if (asset == null)
        {
            Singleton<LogManager>.instance.DebugLogError("effName:" + (string)args[0]);
            return;
        }
        GameObject obj = GameObject.Instantiate(asset) as GameObject;
        SetObjVisible(obj, m_IsVisible);
        // Only the prefab's first child is kept: it is detached, the wrapper is destroyed, and the
        // child is attached to a bone taken from its name.
        Transform trans = obj.transform.GetChild(0);
        trans.parent = null;
        GameObject.DestroyImmediate(obj);
        LoadEffect(trans);
    }

    /// <summary>
    /// Entries from index 1 onward go back under holder [0], undoing the bone parenting set by
    /// AddAppendent and LoadEffect.
    /// </summary>
    void ResetAppends()
    {
        foreach (KeyValuePair<int, List<Transform>> kvp in m_AppendTrans)
        {
            List<Transform> list = kvp.Value;
			for(int i = 1, imax = list.Count;i < imax ;i++)
			{
				list[i].parent = list[0];
			}
        }
    }

    void ClearEffects()
    {
        for (int i = 0; i < m_PartAppendentObjs.Count; ++i)
        {
            if (m_PartAppendentObjs[i] != null)
            {
                GameObject.DestroyImmediate(m_PartAppendentObjs[i]);
                m_PartAppendentObjs[i] = null;
            }
        }
        m_PartAppendentObjs.Clear();
        for (int i = 0; i < m_curStateObjs.Count; ++i)
        {
            if (m_curStateObjs[i] != null)
            {
                GameObject.DestroyImmediate(m_curStateObjs[i]);
                m_curStateObjs[i] = null;
            }
        }
        m_curStateObjs.Clear();
        m_RemoveResList.Clear();
    }

    void ClearMainParentObj()
    {
        m_PartAppendentObjs.Clear();
    }

    /// <summary>
    /// Runs after the new mesh is built, unloading the item codes that ParsePart replaced during
    /// this create.
    /// </summary>
    void UnloadRemoveRes()
    {
        for(int i = 0;i<m_RemoveResList.Count;i++)
        {
            Singleton<AssetManager<GameObject>>.instance.Unload(m_RemoveResList[i], OnResLoadFinished);
        }
        m_RemoveResList.Clear();
    }

    /// <summary>
    /// Linear search that returns the first transform whose name matches exactly, or null when none
    /// does.
    /// </summary>
    public Transform GetBoneByName(string boneName)
    {
        for (int i = 0; i < m_Bones.Count;i++ )
        {
            Transform tran = m_Bones[i];
            if(tran.name == boneName)
            {
                return tran;
            }
        }
        return null;
    }
    
    /// <summary>
    /// The bone name is the second '_'-separated piece of the object name, so "fx_Bip01 Head" goes
    /// to bone "Bip01 Head", while "a_b_c" uses "b". With no '_' or no such bone, the object stays
    /// where it is and is not tracked.
    /// </summary>
    void LoadEffect(Transform trans, bool isAddToPartAppendentObjs = true)
    {
        string[] nameParts = trans.name.Split(new char[]{'_'});
        if (nameParts.Length > 1)
        {
            string bname = trans.name.Split(new char[] { '_' })[1];//暂定,部件名称为Dependantbone为配置名
            Transform boneT = GetBoneByName(bname);
            if (boneT != null)
            {
                trans.parent = boneT;
                trans.localPosition = Vector3.zero;
                trans.localEulerAngles = Vector3.zero;
                if (isAddToPartAppendentObjs)
                {
                    m_PartAppendentObjs.Add(trans.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Children whose names contain '_' are taken as effects. show marks where this part's entries
    /// begin, so only they are detached, which lets them survive the DestroyImmediate of the part
    /// instance in CombineBones.
    /// </summary>
    void ParsePartEffect(Transform value)
    {
        List<Transform> toBeRemoved = new List<Transform>();
        int show = m_curStateObjs.Count;
        for (int i = 0, max = value.GetChildCount(); i < max; ++i)
        {
            Transform trans = value.GetChild(i);
            int idx = trans.name.LastIndexOf("_");
            
            if (idx != -1)
            {
                m_curStateObjs.Add(trans.gameObject);
            }
        }
        for(int i = show; i < m_curStateObjs.Count; ++i)
        {
            m_curStateObjs[i].transform.parent = null;
        }
    }

    /// <summary>
    /// Unlike LoadEffect, this takes the bone name from the text after the last '_'. Children whose
    /// bone exists are appended to list and counted, and a nonzero count makes AddAppendent skip
    /// its own placement of the item.
    /// </summary>
    int ParseAppendPartEffect(Transform value, List<Transform> list)
    {
        int count = 0;
        List<Transform> toBeRemoved = new List<Transform>();
        for (int i = 0, max = value.GetChildCount(); i < max; ++i)
        {
            Transform trans = value.GetChild(i);
            int idx = trans.name.LastIndexOf("_");
            if (idx != -1)
            {
                string bname = trans.name.Substring(idx+1);//暂定,部件名称为Dependantbone为配置名
                Transform boneT = GetBoneByName(bname);
                if (boneT != null)
                {
                    list.Add(trans);
                    count++;
                }
            }
        }
        return count;
    }
    

    /// <summary>
    /// Destroys each appendent holder and unloads every nonzero item code. Passing empty names to
    /// the three setters makes each destroy its current effect and unload its asset.
    /// </summary>
    void OnDestroy()
    {
        ClearEffects();
        ClearMainParentObj();
		foreach(KeyValuePair<int, List<Transform>> kvp in m_AppendTrans)
		{
			List<Transform> list = kvp.Value;
			if(list != null && list.Count > 0 && list[0] != null)
			{
				GameObject.DestroyImmediate(list[0].gameObject);
			}
		}
        foreach (int kvp in m_Parts)
        {
            if (kvp != 0)
                Singleton<AssetManager<GameObject>>.instance.Unload(kvp.ToString(), OnResLoadFinished);
        }
        SetVIPAsset(string.Empty);
        SetFootAsset(string.Empty, false);
        SetHandAsset(string.Empty);
    }

    /// <summary>
    /// CombineBones must run first because it rebuilds m_Bones, which appendents, hand bands and
    /// effects all look up by name. The callback fires before the effect loads started here have
    /// returned.
    /// </summary>
    void RefreshAvatar()
    {
		m_bIsNeedLoadRes = false;
		m_nCurLoadCount = 0;
        CombineBones();
        AddAppendent();
        AddMemberShipEffect();
        AddVIPEffect();
        LoadSpecialEffects(m_EftNames);
        UnloadRemoveRes();

        if (m_CombineFinish != null)
            m_CombineFinish();
    }

    /// <summary>
    /// Attaches each state effect to its bone and also records it in m_PartAppendentObjs.
    /// </summary>
    void LoadEffects()
    {
        for (int i = 0; i < m_curStateObjs.Count; i++ )
        {
            LoadEffect(m_curStateObjs[i].transform);
        }
    }

    /// <summary>
    /// Membership effects are shown only while the matching part slot is empty. A VIPManager entry
    /// for m_nMemberShip other than "0" selects the member effect; otherwise the default effect is
    /// used when the flag allows it.
    /// </summary>
    void AddMemberShipEffect()
    {
        string curfoot = string.Empty;//脚踩特效赋值
        //设置会员
        bool isDefaultEffect = false;
        if (m_Parts[(int)PlayerPart.FootHalo] == 0)
        {
            if (m_nMemberShip > 0 && Singleton<VIPManager>.instance.strFoothalo[m_nMemberShip] != "0")
            {
                curfoot = "jiaoxia_yinfu_p3";
            }
            else if (m_bIsShowDefaultMemberShip)
            {
                curfoot = "jiaodiguanghuan002";
                isDefaultEffect = true;
            }
        }
        // The default foot effect passes true here, which gives it full scale, while the member
        // effect is shown at half scale.
        SetFootAsset(curfoot, isDefaultEffect);

        //设置手环
        string curHand = string.Empty;
        if (m_Parts[(int)PlayerPart.HandBand] == 0)
        {
            if (m_nMemberShip > 0 && Singleton<VIPManager>.instance.strHandhalo[m_nMemberShip] != "0")
            {
                curHand = "tuoweiyangpin2";
            }
            else if (m_bIsShowDefaultMemberShip)
            {
                curHand = "Guangdai001";
            }
        }
        SetHandAsset(curHand);
    }

	/// <summary>
	/// Acts only when the name changes, so the same effect across creates keeps its instance. The
	/// old instance is destroyed and its asset unloaded before the new load, and an empty name only
	/// removes.
	/// </summary>
	void SetFootAsset(string curFoot, bool isDefaultEffect)
	{
		if (m_FootAssetName != curFoot)
		{
		if(!string.IsNullOrEmpty(m_FootAssetName))
		{
			if(m_FootTrans != null)
			{
				GameObject.DestroyImmediate(m_FootTrans.gameObject);
			}
			Singleton<AssetManager<GameObject>>.instance.Unload(m_FootAssetName, OnMemberShipResLoadFinished);
		}
		m_FootAssetName = curFoot;
		if(!string.IsNullOrEmpty(m_FootAssetName))
		{
            AddCurLoadCount();
			Singleton<AssetManager<GameObject>>.instance.folder = "EffectPrefab";
			Singleton<AssetManager<GameObject>>.instance.LoadAsset(this, m_FootAssetName, OnMemberShipResLoadFinished, PlayerPart.FootHalo, curFoot, isDefaultEffect);
		}
		}
	}

	/// <summary>
	/// Same pattern as SetFootAsset, except that every hand band instance is destroyed and the
	/// extra flag is always false.
	/// </summary>
	void SetHandAsset(string curHand)
	{
		if (m_HandAssetName != curHand)
		{
		if(!string.IsNullOrEmpty(m_HandAssetName))
		{
			for (int i = 0, imax = m_HandBandTrans.Count; i < imax; ++i)
			{
				if (m_HandBandTrans[i] != null)
				{
					GameObject.DestroyImmediate(m_HandBandTrans[i].gameObject);
				}
			}
			m_HandBandTrans.Clear();
			Singleton<AssetManager<GameObject>>.instance.Unload(m_HandAssetName, OnMemberShipResLoadFinished);
		}
		m_HandAssetName = curHand;
		if(!string.IsNullOrEmpty(m_HandAssetName))
		{
            AddCurLoadCount();
			Singleton<AssetManager<GameObject>>.instance.folder = "EffectPrefab";
			Singleton<AssetManager<GameObject>>.instance.LoadAsset(this, m_HandAssetName, OnMemberShipResLoadFinished, PlayerPart.HandBand, curHand, false);
		}
		}
	}

    public void SetFootFollow()
    {
        // Started by name so that StopCoroutine(string) can stop the running copy first; this
        // keeps a single follower running.
        StopCoroutine("UpdateFootPos");
        StartCoroutine("UpdateFootPos");
    }
    /// <summary>
    /// Each frame the halo takes the foot bone's world x and keeps its own y and z. The bone is
    /// looked up until it is found, then cached.
    /// </summary>
    IEnumerator UpdateFootPos()
    {
        while (true)
        {
            yield return 1;
            if(m_FootTrans != null)
            {
                if(m_FootParent == null)
                {
                    m_FootParent = GetBoneByName(CONST_FootBoneName);
                }
                if (m_FootParent != null)
                {
                    m_FootTrans.position = new Vector3(m_FootParent.position.x, m_FootTrans.position.y, m_FootTrans.position.z);
                }
            }
            
        }
    }
    
    /// <summary>
    /// args arrive as the setters passed them: [0] the part, [1] the asset name and [2] the default
    /// flag.
    /// </summary>
    void OnMemberShipResLoadFinished(GameObject asset, params object[] args)
	{
		m_nCurLoadCount--;
		if(asset == null)
		{
			Singleton<LogManager>.instance.DebugLog("OnMemberShipResLoadFinished:" + (string)args[1]);
			return;
		}
        PlayerPart part = (PlayerPart)((int)args[0]);
        bool show = (bool)args[2];

        if (part == PlayerPart.FootHalo)
        {
            Transform fhT = (GameObject.Instantiate(asset) as GameObject).transform;
            SetObjVisible(fhT.gameObject, m_IsVisible);
            fhT.parent = m_MainParent;
            fhT.localPosition = new Vector3(transform.localPosition.x, 0f, 0f);
            fhT.localScale = show ? Vector3.one : Vector3.one * 0.5f;
            fhT.localEulerAngles = new Vector3(0f, 0f, 0f);
            m_FootTrans = fhT;
        }
        else if (part == PlayerPart.HandBand)
        {
            // One hand band is created per dependent bone, at 0.01 scale. When a bone is not
            // found, that instance is left with no parent.
            string[] bonenamed = AvatarUtil.GetDependBoneName((int)part);
            if (bonenamed != null)
            {
                for (int i = 0; i < bonenamed.Length; ++i)
                {
                    Transform trans = (GameObject.Instantiate(asset) as GameObject).transform;
					SetObjVisible(trans.gameObject, m_IsVisible);
                    trans.parent = GetBoneByName(bonenamed[i]);
                    trans.localPosition = Vector3.zero;
                    trans.localScale = Vector3.one * 0.01f;
                    m_HandBandTrans.Add(trans);
                }
            }
        }
    }

    /// <summary>
    /// Level 3, for example, loads "vip_round3"; a level of 0 or below removes the effect.
    /// </summary>
    void AddVIPEffect()
    {
        string curVip = string.Empty;
        if (m_nVIP > 0)
        {
            curVip = "vip_round" + m_nVIP.ToString();
        }
        //设置VIP
        SetVIPAsset(curVip);
    }

    void OnVIPEffectLoadFinish(GameObject asset, object[] args)
    {
        m_nCurLoadCount--;
        if (asset != null)
        {
            Transform vipT = (GameObject.Instantiate(asset) as GameObject).transform;
            SetObjVisible(vipT.gameObject, m_IsVisible);
            vipT.parent = m_MainParent;
            vipT.localScale = Vector3.one;
            vipT.localEulerAngles = new Vector3(0f, 180f, 0f);
            // Sets only the first placement; UpdateVipEffectPostion overrides the world position
            // every frame.
            vipT.localPosition = new Vector3(transform.localPosition.x, 0.1f, 0f);
            m_VIPTran = vipT;
        }
    }
    
    void SetVIPAsset(string curVIP)
    {
        if (m_VipAssetName != curVIP)
        {
            if (!string.IsNullOrEmpty(m_VipAssetName))
            {
                if(m_VIPTran != null)
                {
                    GameObject.DestroyImmediate(m_VIPTran.gameObject);
                }
				else
				{
					Singleton<LogManager>.instance.DebugLog("m_VIPTran Error");
				}
                Singleton<AssetManager<GameObject>>.instance.Unload(m_VipAssetName, OnVIPEffectLoadFinish);
            }
            m_VipAssetName = curVIP;
            if (!string.IsNullOrEmpty(m_VipAssetName))
            {
                AddCurLoadCount();
                Singleton<AssetManager<GameObject>>.instance.folder = "EffectPrefab";
                Singleton<AssetManager<GameObject>>.instance.LoadAsset(this, m_VipAssetName, OnVIPEffectLoadFinish);
            }
        }
    }

    /// <summary>
    /// Each frame the VIP effect takes BoneRoot's x and m_MainParent's z, and sits 0.1 above
    /// m_MainParent.
    /// </summary>
    IEnumerator UpdateVipEffectPostion()
    {
        while (true)
        {
            yield return 1;
            if(null != BoneRoot && null != m_MainParent && null != m_VIPTran)
            {
                m_VIPTran.position = new Vector3(BoneRoot.position.x, m_MainParent.position.y + 0.1f, m_MainParent.position.z);
            }
        }
    }

    /// <summary>
    /// Places every loaded Appendent-type part as a separate object, reusing the set of an item
    /// that did not change, since ParsePart removed only the replaced ones.
    /// </summary>
    void AddAppendent()
    {
        for (int idx = 0; idx < m_PartPrefabs.Length; ++idx)
        {
            GameObject prefab = m_PartPrefabs[idx] as GameObject;
            if (prefab == null)
                continue;

            if (PartProperty.GetPartType(idx) == PartType.Appendent)
            {
                int key = m_Parts[idx];
                Transform trans;
                List<Transform> list;
                int count = 0;
                // An item that is already spawned is reused. Entry [1] is its main instance, and
                // count is the number of effect children found when it was spawned.
                if (m_AppendTrans.ContainsKey(key))
                {
                    list = m_AppendTrans[key];
                    trans = list[1];
                    count = m_AppendEftCount.ContainsKey(key) ? m_AppendEftCount[key] : 0;
                }
                else
                {
                    list = new List<Transform>();
                    GameObject g = new GameObject(key.ToString());
					list.Add(g.transform);

                    trans = (GameObject.Instantiate(prefab) as GameObject).transform;
                    SetObjVisible(trans.gameObject, m_IsVisible);
                    list.Add(trans);
                    m_AppendTrans.Add(m_Parts[idx], list);
                    count = ParseAppendPartEffect(trans, list);
                    m_AppendEftCount[key] = count;
                }
				// Placement runs only when no bone-bound effects were found. Items without
				// dependent bones are placed under a parent with the prefab's local pose.
				if(count == 0)
				{
					string[] bonenamed = AvatarUtil.GetDependBoneName(idx);
					if (bonenamed == null)
					{
                        // Without dependent bones, the foot halo goes under the player parent and
                        // every other part goes under the main parent. The foot halo is also
                        // never flipped by the rotation flag.
                        if (idx == (int)PlayerPart.FootHalo)
                        {
                            trans.parent = m_PlayerParent;
                        }
                        else
                        {
                            trans.parent = m_MainParent;
                        }
						trans.localPosition = prefab.transform.localPosition;
						trans.localScale = prefab.transform.localScale;
                        if (idx == (int)PlayerPart.Back)
                        {
                            // Only the Back part is scaled by the back factor given to Create.
                            trans.localScale *=  m_BackScale;
                        }
                        trans.localEulerAngles = AvatarUtil.GetPartAngle(idx);
						if (m_bShouldRotate && idx != (int)PlayerPart.FootHalo)
						{
							trans.Rotate(new Vector3(0f, 180f, 0f));
						}
					}
					else if (bonenamed.Length > 0)
					{
						if (list.Count == 1)
						{
							GameObject holder = new GameObject(key.ToString());
							list.Insert(0, holder.transform);
						}
						// With two dependent bones and list [holder, instance], i = 0 reuses
						// list[1] because 2 - 2 is not below 0, while i = 1 adds a new instance as
						// list[2]. A reused set already holds both, so it is only reparented. Each
						// copy takes the prefab's local pose and a per-bone angle.
						for (int i = 0; i < bonenamed.Length; ++i)
						{
							if (list.Count - 2 < i)
							{
								trans = (GameObject.Instantiate(prefab) as GameObject).transform;
                                SetObjVisible(trans.gameObject, m_IsVisible);
								list.Add(trans);
							}
							else
							{
								trans = list[i + 1];
							}
							trans.parent = GetBoneByName(bonenamed[i]);//"Bip01", "Bip01 Head"
							trans.localPosition = prefab.transform.localPosition;
							trans.localScale = prefab.transform.localScale;
							trans.localEulerAngles = AvatarUtil.GetPartAngle(idx, i);
						}
					}
				}
                
                // Attaches instances and effects whose names name a bone, without adding them to
                // m_PartAppendentObjs. ClearEffects therefore leaves them, and they are destroyed
                // only through their holder.
                for(int i = 1;i<list.Count;i++)
				{
					LoadEffect(list[i],false);
				}
            }
        }
    }

    /// <summary>
    /// Merges every Bone-type part into this object's renderer, bound to BoneRoot's skeleton, and
    /// keeps the effect children found on them.
    /// </summary>
    void CombineBones()
    {
        List<CombineInstance> combineList = new List<CombineInstance>();
        List<Material> matList = new List<Material>();
        List<Transform> boneList = new List<Transform>();

        for (int idx = 0; idx < m_PartPrefabs.Length; ++idx)
        {
            GameObject prefab = m_PartPrefabs[idx] as GameObject;

            if (prefab == null)
                continue;

            if (PartProperty.GetPartType(idx) == PartType.Bone)
            {
                // The instance is temporary: it is read and then destroyed once its effects are
                // detached.
                Transform trans = (GameObject.Instantiate(prefab) as GameObject).transform;
                trans.parent = transform;
                trans.localEulerAngles = trans.localEulerAngles;
                trans.localScale = trans.localScale;
                SkinnedMeshRenderer skinged = trans.GetComponentInChildren<SkinnedMeshRenderer>();
                if (skinged == null)
                {
                    Singleton<LogManager>.instance.DebugLog("no SkinnedMeshRenderer");
                    continue;
                }
                int numSubMeshes = skinged.sharedMesh.subMeshCount;
                int bonesPerSubMesh = skinged.bones.Length;
                // The array holds the part's bone list once per submesh, block by block. With 2
                // submeshes and 30 bones it has 60 entries, and bone i sits at i and i + 30. A
                // bone with no namesake under BoneRoot leaves null in each of its slots.
                Transform[] bones = new Transform[bonesPerSubMesh * numSubMeshes];
                for (int i = 0; i < bonesPerSubMesh; i++)
                {
                    string boneName = skinged.bones[i].name;
                    Transform[] trans1 = BoneRoot.GetComponentsInChildren<Transform>();
                    Transform anotherBone = System.Array.Find<Transform>(trans1, x => x.name == boneName);
                    if (anotherBone == null)
                    {  //bone is missing
                        continue;
                    }

                    for (int j = 0; j < numSubMeshes; j++)
                    {
                        bones[i + (bonesPerSubMesh * j)] = anotherBone;
                    }
                }
                // One CombineInstance per submesh. mergeSubMeshes false keeps them separate, and
                // useMatrices false takes the vertices without applying any transform; the part's
                // materials are appended in step.
                for (int i = 0; i < numSubMeshes; i++)
                {
                    var ci = new CombineInstance();
                    ci.mesh = skinged.sharedMesh;
                    ci.subMeshIndex = i;
                    combineList.Add(ci);
                }
                matList.AddRange(skinged.materials);
                boneList.AddRange(bones);
                ParsePartEffect(trans);
                GameObject.DestroyImmediate(trans.gameObject);
            }
        }

        // The previous combined mesh is destroyed before it is replaced; Destroy takes effect at
        // the end of the frame.
        if (m_CombinedMesh != null)
        {
            GameObject.Destroy(m_CombinedMesh);
        }
        m_CombinedMesh = new Mesh();
        m_SkinnedMeshRenderer.sharedMesh = m_CombinedMesh;
        m_SkinnedMeshRenderer.sharedMesh.CombineMeshes(combineList.ToArray(), false, false);
        m_SkinnedMeshRenderer.bones = boneList.ToArray();
        m_SkinnedMeshRenderer.materials = matList.ToArray();
        m_SkinnedMeshRenderer.enabled = m_IsVisible;
		RefresRendererProprety();

        // m_Bones is rebuilt before LoadEffects, so effect names resolve against the current
        // skeleton.
        m_Bones.Clear();
        foreach (Transform bone in BoneRoot.GetComponentsInChildren<Transform>())
        {
            m_Bones.Add(bone);
        }
        LoadEffects();

        CommonUtil.ChangeLayer(transform, m_Layer);
    }

    /// <summary>
    /// Gives each loaded part, of any type, its own renderer copy under this transform instead of
    /// merging. Bones are remapped by name to BoneRoot, and those with no namesake are left out;
    /// rootBone is remapped the same way. Instantiating the component clones its whole object, so
    /// the instantiated holder can be destroyed afterwards.
    /// </summary>
    void Combine_1()
    {
        foreach (GameObject prefab in m_PartPrefabs)
        {
            if (prefab == null)
                continue;

            GameObject holder = GameObject.Instantiate(prefab) as GameObject;
            SkinnedMeshRenderer fromSMR = holder.GetComponentInChildren<SkinnedMeshRenderer>();

            SkinnedMeshRenderer smr = GameObject.Instantiate(fromSMR) as SkinnedMeshRenderer;
            smr.transform.parent = transform;
            smr.transform.localPosition = fromSMR.transform.localPosition;
            smr.transform.localEulerAngles = fromSMR.transform.localEulerAngles;
            smr.transform.localScale = fromSMR.transform.localScale;

            Transform[] oldBones = BoneRoot.GetComponentsInChildren<Transform>();
            List<Transform> boneList = new List<Transform>();
            foreach (Transform bone in smr.bones)
            {
                Transform anotherBone = System.Array.Find<Transform>(oldBones, x => x.name == bone.name);
                if (anotherBone != null)
                    boneList.Add(anotherBone);
            }
            smr.bones = boneList.ToArray();
            smr.rootBone = System.Array.Find<Transform>(oldBones, x => x.name == smr.rootBone.name);

            GameObject.DestroyImmediate(holder);
        }

        CommonUtil.ChangeLayer(transform, transform.parent.gameObject.layer);
    }


    /// <summary>
    /// Called with no arguments at the end of RefreshAvatar.
    /// </summary>
    public delegate void CombineFinish();
}
