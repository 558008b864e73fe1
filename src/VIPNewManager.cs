/*
 * Keeps VIP tier rows parsed from a binary table and keyed by level, plus per-slot reward entries
 * whose description lines come from localized text. The streamReader setter fills the tier map,
 * and the indexer and GetVIPLevle read it, mapping an accumulated value to the highest level it
 * reaches. AddRewardInfo and getRewardInfo manage the separate reward map, which clear leaves
 * untouched.
 */
using System;
using System.Collections.Generic;
public class VIPNewManager :StateManager<VIPNewManager>,ICollectionSingleton
{
    private Dictionary<int, VIPNewInfo> _VIPNewInfos = new Dictionary<int, VIPNewInfo>();
    //奖励
    private Dictionary<int, RewardInfo> _VIPNewInfosReward = new Dictionary<int, RewardInfo>();

   /// <summary>
   /// Localized description keys indexed by reward slot; AddRewardInfo only accepts slots 0 to 15,
   /// and any other slot throws when indexing this array.
   /// </summary>
   private LanguageKey[] lk = new LanguageKey[]{
        LanguageKey.VIPNEW_DES_00,
        LanguageKey.VIPNEW_DES_01,
        LanguageKey.VIPNEW_DES_02,
        LanguageKey.VIPNEW_DES_03,
        LanguageKey.VIPNEW_DES_04,
        LanguageKey.VIPNEW_DES_05,
        LanguageKey.VIPNEW_DES_06,
        LanguageKey.VIPNEW_DES_07,
        LanguageKey.VIPNEW_DES_08,
        LanguageKey.VIPNEW_DES_09,
        LanguageKey.VIPNEW_DES_10,
        LanguageKey.VIPNEW_DES_11,
        LanguageKey.VIPNEW_DES_12,
        LanguageKey.VIPNEW_DES_13,
        LanguageKey.VIPNEW_DES_14,
        LanguageKey.VIPNEW_DES_15,
    };

    public int nReceive = 0;
    public bool hasReceive
    {
        get
        {
            if (nReceive>0)
            {
                return true;
            }
            return false; 
        }
    }
    public VIPNewInfo this[int bySlot]
    {
        // Returns null instead of throwing when no tier with that level was loaded.
        get { return _VIPNewInfos.ContainsKey(bySlot) ? _VIPNewInfos[bySlot] : null; }
    }
    public void clear()
    {
        _VIPNewInfos.Clear();
    }
    public int VIPNewCount
    {
        get { return _VIPNewInfos.Count; }
    }

    public class VIPNewInfo
    {
     public int Lv;
     public int cost;
     public int power;
     public int gold;
     public int buypower;
     public int refresh;
     public int goldadd;
     public int reborn;
     public int restart;
     public int eggshow;
     public int egg;

     public int friend;
     public int photo;
     public int strengthen;
     public int sweep;
     public int times1;
     public int times2;
     public int plus;
     public string gift = string.Empty;
    }
    /// <summary>
    /// Layout: an int32 row count, an int32 string-table length, that many bytes of string data,
    /// then the rows, each read field by field with the string table for lookups. Earlier tiers are
    /// cleared first, so each assignment replaces the whole set.
    /// </summary>
    public byte[] streamReader
    {
        set
        {
            _VIPNewInfos.Clear();

            byte[] stream = value;
            int currentIndex = 0;
            int nVipLevel = BytesReader.ReadInt32(stream, ref currentIndex);
            int stringLen = BytesReader.ReadInt32(stream, ref currentIndex);

            byte[] strdataTemp = new byte[stringLen];

            for (int i = 0; i < stringLen; i++)
            {
                strdataTemp[i] = BytesReader.ReadUInt8(stream, ref currentIndex);
            }
            for (int i = 0; i < nVipLevel; i++)
            {
                VIPNewInfo item = new VIPNewInfo();
                // Rows that fail to read are skipped, and a later row with the same Lv overwrites
                // an earlier one.
                if (BytesReader.readFields(item, stream, ref currentIndex, strdataTemp, stringLen))
                {
                    _VIPNewInfos[item.Lv] = item;
                }
            }
        }
    }
    public void AddRewardInfo(int nSlot, RewardInfo rewardInfo)
    {
        if (!_VIPNewInfosReward.ContainsKey(nSlot))
        {
            _VIPNewInfosReward[nSlot] = new RewardInfo();
        }

      
        // The description text is split on semicolons, e.g. "a;b;c" fills strDes[0] to strDes[2]
        // and leaves the other entries as they were.
        string[] strdes = UserMgr.getInstance.languageReader[lk[nSlot]].Split(';');

       // Stops after seven pieces because strDes holds exactly seven entries; extra pieces are
       // dropped.
       for (int i = 0; i != strdes.Length && i != 7; ++i)
       {
            rewardInfo.strDes[i] = strdes[i];
        }
       
        _VIPNewInfosReward[nSlot] = rewardInfo;
    }
    public RewardInfo getRewardInfo(int nSlot)
    {
        return _VIPNewInfosReward.ContainsKey(nSlot) ? _VIPNewInfosReward[nSlot] : null;
    }

    public int GetVIPLevle(int expvalue)
    {
        // Returns the highest level key whose cost expvalue reaches.
        // This assumes cost rises with the level. Level 0 is never tested and
        // is the fallback. For example, with costs 0/100/300, expvalue 250 gives 1.
        int level = 0;
        foreach (KeyValuePair<int, VIPNewInfo> kv in _VIPNewInfos)
        {
            // Visiting order does not matter: level only grows, so the result is the largest key
            // that qualifies.
            if (kv.Key > level && expvalue >= kv.Value.cost)
            {
                level = kv.Key;
            }
        }
        return level;
    }

 
    public class ItemInfo
    {
        public int nItemcode;
        public int nTimes = -1;
        public int nDays = -1;
    }
    
    public class RewardInfo
    {
        public byte byState;
        public List<ItemInfo> itemInfos = new List<ItemInfo>();
        public string[] strDes = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
    }
}
