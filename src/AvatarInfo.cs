/*
 * Keeps one avatar's outfit state: a name, a gender, five default part codes, and a dictionary
 * that maps equipped item codes to quality. Equipping or unequipping edits only that dictionary
 * and then calls Refresh. Refresh rebuilds the per-slot arrays from scratch: it clears every slot,
 * lays down the defaults, then lets each equipped item clear the slots its parts cover and write
 * its own slot. Slot values come from the item information manager singleton, looked up by item
 * code and quality, and slots flagged in the hide array are skipped on every rebuild.
 */
using System;
using System.Collections.Generic;

public class AvatarInfo
{
    private int m_UserIndex;
    private string m_Name;
    private Gender m_Gender = Gender.Male;

    /// <summary>
    /// Default part codes in the order hair, face, coat, pants, shoes, as the five-argument
    /// SetDefaultParts fills them; EquipDefaultParts lays them down first on every Refresh.
    /// </summary>
    private int[] m_DefaultParts = new int[5];

    /// <summary>
    /// Per-slot values rebuilt by Refresh, indexed by an item's smallType % 100, so types 0 to 22
    /// fit. GetCurParts returns this same array, so callers who write to it change this state until
    /// the next Refresh.
    /// </summary>
    private int[] m_CurParts = new int[23];
    /// <summary>
    /// Effect name per slot, kept in step with m_CurParts: ResetParts empties it and SetItem fills
    /// it.
    /// </summary>
    private string[] m_EftPartsName = new string[23];

    /// <summary>
    /// Maps an equipped item code to its quality. A quality of 0 means the item's own quality is
    /// looked up when its slot is written.
    /// </summary>
    private Dictionary<int, int> m_ItemcodeList = new Dictionary<int, int>();
    /// <summary>
    /// Flags set by RestPart; SetItem leaves a flagged slot at 0. Nothing in this class sets a flag
    /// back to false, and the copy constructor carries the flags over.
    /// </summary>
    private bool[] m_HideState = new bool[23];

    /// <summary>
    /// Returns the first equipped item whose smallType % 100 equals type, in dictionary enumeration
    /// order, or 0 when none matches.
    /// </summary>
    public int GetOldItemcode(int type)
    {
        foreach (int itmcode in m_ItemcodeList.Keys)
        {
            int itemcode = itmcode;
            int tmptype = Singleton<ItemInformationManager>.instance[itemcode].smallType % 100;
            if (type == tmptype)
            {
                return itemcode;
            }
        }
        return 0;
    }

    public List<int> GetEquipItems()
    {
        return new List<int>(m_ItemcodeList.Keys);
    }

    /// <summary>
    /// Returns a separate dictionary, so callers can change it without touching the equipped list.
    /// </summary>
    public Dictionary<int, int> GetEquipItemsDic()
    {
        Dictionary<int, int> dic = new Dictionary<int, int>();
        foreach (KeyValuePair<int, int> kv in m_ItemcodeList)
        {
            dic.Add(kv.Key, kv.Value);
        }
        return dic;
    }

    public bool IsEquip(int itemcode)
    {
        return m_ItemcodeList.ContainsKey(itemcode);
    }

    /// <summary>
    /// Has a side effect: if slot 20 holds an item whose own type is not 20, the slot is zeroed
    /// before the check, so the result for it is false.
    /// </summary>
    public bool HasHost()
    {
        int hostCode = m_CurParts[20];
		if(hostCode != 0)
		{
			int hostType = Singleton<ItemInformationManager>.instance [hostCode].smallType % 100;
			if(hostType != 20)
			{
				m_CurParts[20] = 0;
			}
		}
        return m_CurParts[20] != 0;
    }

    public bool HasBack()
    {
        return m_CurParts[21] != 0;
    }

    public bool HasChangeAll()
    {
        return m_CurParts[22] != 0;
    }

    /// <summary>
    /// Returns -1 rather than 0 when slot 20 is empty.
    /// </summary>
    public int GetHostItemCode()
    {
        int hostCode = m_CurParts[20];

        return hostCode == 0 ? -1 : hostCode;
    }

    public int GetChangeAllItemCode()
    {
        return m_CurParts[22];
    }

    public string M_Name
    {
        get { return m_Name; }
    }

    public int M_UserIndex
    {
        get { return m_UserIndex; }
    }

    public Gender M_Gender
    {
        get { return m_Gender; }
    }

    public int VIPLevel { get; set; }
    public int Membership { get; set; }
    public AvatarInfo()
    {
    }

    /// <summary>
    /// Copies the arrays and rebuilds the dictionary, then calls Refresh. Refresh recomputes the
    /// slots and effect names from the copied defaults, items and hide flags.
    /// </summary>
    public AvatarInfo(AvatarInfo aInfo)
    {
        m_UserIndex = aInfo.m_UserIndex;
        m_Name = aInfo.m_Name;
        m_Gender = aInfo.m_Gender;

        Array.Copy(aInfo.m_DefaultParts, m_DefaultParts, aInfo.m_DefaultParts.Length);
        Array.Copy(aInfo.m_CurParts, m_CurParts, aInfo.m_CurParts.Length);
        Array.Copy(aInfo.m_HideState, m_HideState, aInfo.m_HideState.Length);
        Array.Copy(aInfo.m_EftPartsName, m_EftPartsName, aInfo.m_EftPartsName.Length);

        m_ItemcodeList.Clear();
        foreach (KeyValuePair<int, int> kv in aInfo.m_ItemcodeList)
        {
            m_ItemcodeList.Add(kv.Key, kv.Value);
        }
        VIPLevel = aInfo.VIPLevel;
        Membership = aInfo.Membership;
        Refresh();
    }

    /// <summary>
    /// Zeroes every slot and empties every effect name; the hide flags and the equipped list are
    /// left as they are.
    /// </summary>
    public void ResetParts()
    {
        for (int i = 0; i < m_CurParts.Length; i++)
        {
            m_CurParts[i] = 0;
            m_EftPartsName[i] = string.Empty;
        }
    }

    /// <summary>
    /// The int is cast straight to Gender with no range check.
    /// </summary>
    public void Init(int sex, string cname = "Default")
    {
        m_Gender = (Gender)sex;
        m_Name = cname;
    }

    public void Init(Gender sex, string cname = "Default")
    {
        m_Gender = sex;
        m_Name = cname;
    }

    public void ChangeName(string value)
    {
        m_Name = value;
    }

    #region Parts
    /// <summary>
    /// Drops every equipped item, so after Refresh only the default parts remain.
    /// </summary>
    public void EquipDefaultAvatar()
    {
        ClearItemList();
        Refresh();
    }


    public void SetDefaultParts(int hair, int face, int coat, int pants, int shoes)
    {
        m_DefaultParts[0] = hair;
        m_DefaultParts[1] = face;
        m_DefaultParts[2] = coat;
        m_DefaultParts[3] = pants;
        m_DefaultParts[4] = shoes;
    }

    public void ClearItemList()
    {
        m_ItemcodeList.Clear();
    }

    /// <summary>
    /// Passes quality 0, so each default part is written with its item's own quality; SetItem skips
    /// codes that have no item information.
    /// </summary>
    private void EquipDefaultParts()
    {
        for (int i = 0; i <= 4; ++i)
        {
            SetItem(m_DefaultParts[i], 0);
        }
    }

    /// <summary>
    /// Copies exactly five entries; Array.Copy throws if parts holds fewer.
    /// </summary>
    public void SetDefaultParts(int[] parts)
    {
        Array.Copy(parts, m_DefaultParts, m_DefaultParts.Length);
    }
    public int[] GetCurParts()
    {
        return m_CurParts;
    }

    public int[] GetDefaultParts()
    {
        return m_DefaultParts;
    }

    public string[] GetEftNames()
    {
        return m_EftPartsName;
    }

    /// <summary>
    /// Marks the slot hidden and rebuilds, so the slot reads 0 from then on, even when an item or a
    /// default covers it.
    /// </summary>
    public void RestPart(int type)
    {
        m_HideState[type] = true;
        Refresh();
    }

    private void RemoveItem(int itemCode)
    {
        m_ItemcodeList.Remove(itemCode);
    }

    /// <summary>
    /// Code 0 is ignored. Dictionary.Add throws if the code is already a key, so callers must
    /// remove it first, as EquipItem does.
    /// </summary>
    private void AddItem(int itemCode, int quality)
    {
        if (itemCode == 0)
            return;
        m_ItemcodeList.Add(itemCode, quality);
    }

    /// <summary>
    /// Removes the item, then re-adds each backItemcodes entry that shares at least one part type
    /// with it, keeping that entry's quality. Example: removing an item with parts {2,3}, with
    /// backups A having parts {2} and B having parts {5}, re-adds only A.
    /// </summary>
    public void UnEquipItem(int itemCode, Dictionary<int, int> backItemcodes = null)
    {
        RemoveItem(itemCode);

        if (backItemcodes != null)
        {
            int[] types = AvatarUtil.GetParts(itemCode);

            foreach (KeyValuePair<int, int> kv in backItemcodes)
            {
                int orgItemCode = kv.Key;
                int[] orgTypes = AvatarUtil.GetParts(orgItemCode);
                for (int i = 0; i < orgTypes.Length; i++)
                {
                    if (IsRelatedType(orgTypes[i], types))
                    {
                        AddItem(orgItemCode, kv.Value);
                        break;
                    }
                }
            }
        }

        Refresh();
    }


    /// <summary>
    /// Zero codes are skipped; every other code is equipped with quality 0 in array order, so a
    /// later code displaces an earlier one that shares a part.
    /// </summary>
    public void EquipItems(int[] itemcodes)
    {
        for (int i = 0; i < itemcodes.Length; ++i)
        {
            if (itemcodes[i] != 0)
            {
                EquipItem(itemcodes[i], 0);
            }
        }
    }
    public void EquipItems(List<int> itemcodes)
    {
        for (int i = 0; i < itemcodes.Count; ++i)
        {
            if (itemcodes[i] != 0)
            {
                EquipItem(itemcodes[i], 0);
            }
        }
    }


    /// <summary>
    /// First removes every equipped item that shares a part type with the new one, which also
    /// removes an earlier copy of the same code when its parts list is not empty. The codes are
    /// gathered into a list first because the dictionary can't change while it is enumerated.
    /// </summary>
    public void EquipItem(int itemCode, int quality)
    {
        //get the equip type
        int[] types = AvatarUtil.GetParts(itemCode);

        List<int> removeList = new List<int>();
        foreach (KeyValuePair<int, int> kv in m_ItemcodeList)
        {
            int[] orgTypes = AvatarUtil.GetParts(kv.Key);
            foreach (int tmptype in orgTypes)
            {
                if (IsRelatedType(tmptype, types))
                {
                    removeList.Add(kv.Key);
                    break;
                }
            }
        }

        for (int i = 0; i < removeList.Count; i++)
        {
            RemoveItem(removeList[i]);
        }

        removeList.Clear();
        removeList = null;

        AddItem(itemCode, quality);

        Refresh();
    }
    /// <summary>
    /// Linear membership test of type in newtypes.
    /// </summary>
    private bool IsRelatedType(int type, int[] newtypes)
    {
        for (int i = 0; i < newtypes.Length; i++)
        {
            if (type == newtypes[i])
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region refresh


    /// <summary>
    /// Order matters: defaults go in first, then equipped items in dictionary order, so items
    /// overwrite defaults. Each item clears its part slots before writing its own. Example: a
    /// default coat fills its slot; an equipped item whose parts list includes that slot clears it,
    /// then writes the slot for its own type.
    /// </summary>
    public void Refresh()
    {
        ResetParts();

        EquipDefaultParts();

        foreach (KeyValuePair<int, int> kv in m_ItemcodeList)
        {
            int[] orgTypes = AvatarUtil.GetParts(kv.Key);
            foreach (int tmptype in orgTypes)
            {
                if (m_CurParts[tmptype] != 0)
                {
                    m_CurParts[tmptype] = 0;
                    m_EftPartsName[tmptype] = string.Empty;
                }
            }
            SetItem(kv.Key, kv.Value);

        }
    }

    /// <summary>
    /// Writes one slot, whose index is smallType % 100 and whose value is the item's entry for the
    /// given quality. Unknown codes and hidden slots are left untouched.
    /// </summary>
    private void SetItem(int itemID, int quality)
    {
        if (Singleton<ItemInformationManager>.instance[itemID] == null)
            return;
        int type = Singleton<ItemInformationManager>.instance[itemID].smallType % 100;

        if (m_HideState[type])
            return;
        if (quality == 0)
        {
            quality = Singleton<ItemInformationManager>.instance[itemID].quality;
        }

        m_EftPartsName[type] = string.Empty;

        ItemInformationManager.ItemInformation item = Singleton<ItemInformationManager>.instance[itemID];

        // An effect name is kept only when the item's hasEffect is 0 and the lookup returns a
        // non-empty value other than "0"; otherwise the slot's name stays empty.
        string partEft = Singleton<ItemInformationManager>.instance.Eft(itemID, quality);
        if (item.hasEffect == 0 && !string.IsNullOrEmpty(partEft) && partEft != "0")
        {
            m_EftPartsName[type] = partEft;
        }

        if (item != null)
        {
            m_CurParts[type] = item[quality];
        }
    }
    #endregion

    /// <summary>
    /// Replaces the outfit with the gender-specific wedding set from GlobalManager. It then
    /// re-equips the items whose direct model has directType 4, so they take back any slots they
    /// share with the set. int.Parse throws if an equipped item's directIds is not a plain integer.
    /// </summary>
    public void MotifyRoleInfoWhenWedding()
    {
        string partIds = M_Gender == Gender.Female ? Singleton<GlobalManager>.instance.Bride : Singleton<GlobalManager>.instance.Bridegroom;
        int[] parts = CommonUtil.GetArrayByString(partIds);


        List<int> remainParts = new List<int>();
        List<int> itemcodes = GetEquipItems();
        for (int i = 0; i < itemcodes.Count; i++)
        {
            int itemcode = itemcodes[i];
            int directid = int.Parse(Singleton<ItemInformationManager>.instance[itemcode].directIds);
            if (directid != 0)
            {
                int directType = Singleton<DirectModel>.instance[directid].directType;
                if (directType == 4)
                {
                    remainParts.Add(itemcode);
                }
            }
        }
        EquipItems(parts);
        EquipItems(remainParts);
        remainParts.Clear();
        remainParts = null;
    }
}
