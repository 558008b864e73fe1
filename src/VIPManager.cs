/*
 * Holds VIP data in two forms. Per-slot VIPInfo records live in a dictionary filled by
 * AddChannelInfo. Per-level settings live in parallel five-entry arrays filled from a binary table
 * through the streamReader setter. VIPInfo turns its level index and up to three reward entries
 * into display strings, using ItemInformationManager for item names and the language table for
 * texts.
 */
using System.Collections.Generic;
using UnityEngine;
public class VIPManager : StateManager<VIPManager>,ICollectionSingleton {
	/// <summary>
	/// Indexed by VIPInfo.index: index 0 gives an empty string, index 3 gives "3", and an index of
	/// 10 or more throws.
	/// </summary>
	private static string[] strsrights = { "", "1", "2", "3", "4", "5", "6", "7", "8", "9" };

	private static string[] strsgifts = { "", "1", "2", "3", "4", "5", "6", "7", "8", "9" };

	private Dictionary<int,  VIPManager.VIPInfo> _VIPInfo = new Dictionary<int, VIPManager.VIPInfo>();

	/// <summary>
	/// Parallel arrays: entry j of each one comes from record j of the streamReader data.
	/// </summary>
	public int[] byPrice = new int[5];
	public bool[] isChat = new bool[5];
	public int[] nGifts = new int[5];
	public bool[] isExpression = new bool[5];
	public string[] strColor = new string[5];
	public bool[] isPaid = new bool[5];
	public string[] strFoothalo = new string[5];
	public bool[] isListBack = new bool[5];
	public bool[] isRoomIntoMusic = new bool[5];
	public string[] strHandhalo = new string[5];
	public bool[] isWaitMotion = new bool[5];
	public bool[] isRoomsListTop = new bool[5];
	public bool[] isVIPRoom = new bool[5];
	public string[] strLabaBack = new string[5];
	public string[] strDes = new string[5];
	public static int[] nVipLevelTab = new int[]{ 0, 1, 50, 100, 200, 500, 1000, 2000, 5000, 10000 };

	public VIPManager.VIPInfo this[int bySlot]
	{
		get
		{
			// An unknown slot returns null rather than throwing, so callers must check the result.
			return (!this._VIPInfo.ContainsKey(bySlot)) ? null : this._VIPInfo[bySlot];
		}
	}

	public void clear()
	{
		this._VIPInfo.Clear();
	}

	public void AddChannelInfo(int bySlot, int nowValue, byte index, byte RewardState, byte RewardCount, VIPManager.ItemCode[] RewardLists, GameObject parent)
	{
		// The first call for a slot creates its record; later calls overwrite that record's fields
		// in place.
		if (!this._VIPInfo.ContainsKey(bySlot))
		{
			this._VIPInfo[bySlot] = new VIPManager.VIPInfo();
		}
		this._VIPInfo[bySlot].nowValue = nowValue;
		this._VIPInfo[bySlot].index = index;
		this._VIPInfo[bySlot].RewardState = RewardState;
		this._VIPInfo[bySlot].RewardCount = RewardCount;
		this._VIPInfo[bySlot].parent = parent;
		// Rewards are copied by position into the record's three slots; slots past the incoming
		// array's length keep whatever they held.
		for (int i = 0; i < RewardLists.Length; i++)
		{
			this._VIPInfo[bySlot].RewardLists[i] = RewardLists[i];
		}
	}

	public int VIPCount
	{
		get
		{
			return this._VIPInfo.Count;
		}
	}

	/// <summary>
	/// Write-only: assigning a byte array parses it. The layout is a 32-bit record count, a 32-bit
	/// size, that many single bytes, then the records. BytesReader.readFields reads each record
	/// using the byte block and size. E.g. count 2 and size 3 consume 4+4+3 bytes before the first
	/// record.
	/// </summary>
	public byte[] streamReader
	{
		set
		{
			byte[] streamSrc = value;
			int num = 0;
			int num2 = BytesReader.ReadInt32(streamSrc, ref num);
			int size = BytesReader.ReadInt32(streamSrc, ref num);
			byte[] array = new byte[size];
			for (int i = 0; i < size; i++)
			{
				array[i] = BytesReader.ReadUInt8(streamSrc, ref num);
			}
			for (int j = 0; j < num2; j++)
			{
				VIPManager.ReadHelper readHelper = new VIPManager.ReadHelper();
				// A record that readFields rejects leaves index j's previous values in every
				// array.
				if (BytesReader.readFields(readHelper, streamSrc, ref num, array, size))
				{
					// Price, dailyReward, the strings and the flags are stored; exp, gold and
					// login are not copied.
					this.byPrice[j] = readHelper.price;
					this.nGifts[j] = readHelper.dailyReward;
					// Integer flags become true only when equal to 1; 0 and 2 both give false.
					this.isChat[j] = (readHelper.remind == 1);
					this.isExpression[j] = (readHelper.face == 1);
					this.strColor[j] = readHelper.color;
					this.isPaid[j] = (readHelper.pay == 1);
					this.strFoothalo[j] = readHelper.foot;
					this.isListBack[j] = (readHelper.listback == 1);
					this.isRoomIntoMusic[j] = (readHelper.se == 1);
					this.strHandhalo[j] = readHelper.handShow;
					this.isWaitMotion[j] = (readHelper.motion == 1);
					this.isRoomsListTop[j] = (readHelper.roomList == 1);
					this.isVIPRoom[j] = (readHelper.scene == 1);
					this.strLabaBack[j] = readHelper.noticeBack;
					this.strDes[j] = readHelper.desc;
				}
			}
		}
	}

	public class VIPInfo
	{
		public byte index;

		public int nowValue;

		public byte RewardState;

		public byte RewardCount;

		public GameObject parent;

		public VIPManager.ItemCode[] RewardLists = new VIPManager.ItemCode[3];

		/// <summary>
		/// Built from the level index, e.g. index 4 gives "VNum4" here and "vip4" in indexVip.
		/// </summary>
		public string indexVipNum
		{
			get
			{
				return "VNum" + this.index;
			}
		}

		public string indexVip
		{
			get
			{
				return "vip" + this.index;
			}
		}

		public string rights
		{
			get
			{
				return strsrights[(int)this.index];
			}
		}

        public string gifts
		{
			get
			{
                return strsgifts[(int)this.index];
			}
		}

        /// <summary>
        /// Each RewardItem property returns its reward slot's item code as text, or an empty string
        /// for an empty slot.
        /// </summary>
        public string RewardItem0
        {
            get
            {
                if (this.RewardLists[0] != null)
                {
                    return this.RewardLists[0].nItemcode.ToString();
                }
                return string.Empty;
            }
        }

        public string RewardItem1
        {
            get
            {
                if (this.RewardLists[1] != null)
                {
                    return this.RewardLists[1].nItemcode.ToString();
                }
                return string.Empty;
            }
        }

        public string RewardItem2
        {
            get
            {
                if (this.RewardLists[2] != null)
                {
                    return this.RewardLists[2].nItemcode.ToString();
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Names come from ItemInformationManager by item code; an empty slot gives an empty
        /// string.
        /// </summary>
        public string RewardItemName0
        {
            get
            {
                if (this.RewardLists[0] != null)
                {                    
                    return Singleton<ItemInformationManager>.instance[this.RewardLists[0].nItemcode].itemName;
                }
                return string.Empty;
            }
        }

        public string RewardItemName1
        {
            get
            {
                if (this.RewardLists[1] != null)
                {
                    return Singleton<ItemInformationManager>.instance[this.RewardLists[1].nItemcode].itemName;
                }
                return string.Empty;
            }
        }

        public string RewardItemName2
        {
            get
            {
                if (this.RewardLists[2] != null)
                {
                    return Singleton<ItemInformationManager>.instance[this.RewardLists[2].nItemcode].itemName;                    
                }
                return string.Empty;
            }
        }

		/// <summary>
		/// -1 marks an unset part. Both -1 gives the VIP_MANAGER_REWARD_1 text. Only nTimes -1
		/// gives the days plus VIP_MANAGER_REWARD_2, e.g. nDays 7 gives "7" and that text. Only
		/// nDays -1 gives "X" and the count, e.g. nTimes 3 gives "X3". Neither -1 gives an empty
		/// string.
		/// </summary>
		public string RewardCount0
		{
			get
			{
                if (this.RewardLists[0] == null)
				{
					return string.Empty;
				}
				if (this.RewardLists[0].nTimes == -1 && this.RewardLists[0].nDays == -1)
				{
                    return UserMgr.getInstance.languageReader[LanguageKey.VIP_MANAGER_REWARD_1];
				}
				if (this.RewardLists[0].nTimes == -1)
				{
                    return this.RewardLists[0].nDays.ToString() + UserMgr.getInstance.languageReader[LanguageKey.VIP_MANAGER_REWARD_2];
				}
				if (this.RewardLists[0].nDays == -1)
				{
                    return "X" + this.RewardLists[0].nTimes.ToString();
				}
                
                return string.Empty;
			}
		}

		/// <summary>
		/// Same rules as RewardCount0, applied to reward slot 1.
		/// </summary>
		public string RewardCount1
		{
			get
			{
                if (this.RewardLists[1] == null)
				{
					return string.Empty;
				}
				if (this.RewardLists[1].nTimes == -1 && this.RewardLists[1].nDays == -1)
				{
                    return UserMgr.getInstance.languageReader[LanguageKey.VIP_MANAGER_REWARD_1];
				}
				if (this.RewardLists[1].nTimes == -1)
				{
                    return this.RewardLists[1].nDays.ToString() + UserMgr.getInstance.languageReader[LanguageKey.VIP_MANAGER_REWARD_2];
				}
				if (this.RewardLists[1].nDays == -1)
				{
                    return "X" + this.RewardLists[1].nTimes.ToString();
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Same rules as RewardCount0, applied to reward slot 2.
		/// </summary>
		public string RewardCount2
		{
			get
			{
                if (this.RewardLists[2] == null)
				{
					return string.Empty;
				}
				if (this.RewardLists[2].nTimes == -1 && this.RewardLists[2].nDays == -1)
				{
                    return UserMgr.getInstance.languageReader[LanguageKey.VIP_MANAGER_REWARD_1];
				}
				if (this.RewardLists[2].nTimes == -1)
				{
                    return this.RewardLists[2].nDays.ToString() + UserMgr.getInstance.languageReader[LanguageKey.VIP_MANAGER_REWARD_2];
				}
				if (this.RewardLists[2].nDays == -1)
				{
                    return "X" + this.RewardLists[2].nTimes.ToString();
				}
				return string.Empty;
			}
		}
	}

	/// <summary>
	/// One reward entry; nTimes and nDays use -1 as the marker that the RewardCount properties test
	/// for.
	/// </summary>
	public class ItemCode
	{
		public int nItemcode;

		public int nTimes;

		public int nDays;
	}

	/// <summary>
	/// Target filled by BytesReader.readFields; its string fields start as empty strings rather
	/// than null.
	/// </summary>
	private class ReadHelper
	{
		public int price;

		public int exp;

		public int gold;

		public int remind;

		public int dailyReward;

		public int face;

		public string color = string.Empty;

		public int pay;

		public string foot = string.Empty;

		public int listback;

		public int se;

		public string handShow = string.Empty;

		public int motion;

		public int roomList;

		public int scene;

		public int login;

		public string noticeBack = string.Empty;

		public string desc = string.Empty;
	}
}
