/*
 * Stores families by id for the ranking list, the invitation list and the player's own family,
 * along with the paging state of the last list reply. FAMILY_GET_FAMILY_LIST_ACK decodes that
 * reply in order: total count, the player's family block when its id is not negative, the page
 * fields, then one block per entry. It updates FamilyManager's membership flags along the way. The
 * families property picks the invitation or ranking id list by FamilyManager's invitation flag,
 * and FamilyInformation derives its display values from its fields, experienceTable and
 * FamilyManager.
 */
using System.Collections.Generic;
using Common.Utility;
using UnityEngine;

public class FamilyInformationManager : Singleton<FamilyInformationManager>, ICollectionSingleton
{
	public class FamilyInformation
	{
		public int id;
		public string name;
		public int rank;
		public string leader;
		public int experience;
		public byte level = 1;
		public byte insignia;
		public int membership;
		public int memberMax;
		public byte apply;
		public string announcement;

        public int TransferUserIndex;
        public int TransferMinutes;

		public FamilyInformation(string name, int rank)
		{
			this.name = name;
			this.rank = rank;
		}

		/// <summary>
		/// Gives the two-digit insignia followed by level / 5, capped at 4. Insignia 3 at level 12
		/// gives "032", and at level 27 it gives "034".
		/// </summary>
		public string insigniaICON
		{
			get 
            {
                int value = level / 5;
                if (value > 4) value = 4;
                string icon = insignia.ToString().PadLeft(2, '0') + value;
				
                return icon;
            }
		}

		public string members
		{
			get
			{
				return membership + "/" + memberMax;
			}
		}

		/// <summary>
		/// Needs level from 1 to experienceTable.Length - 1, or an index throws. At level 2 with
		/// experience 1000 this is (1000 - 650) / (1365 - 650), about 0.49, clamped to 0..1.
		/// </summary>
		public float upgradeProgress
		{
			get
			{
				float current = experience - experienceTable[level - 1];
				float total = experienceTable[level] - experienceTable[level - 1];

				return Mathf.Clamp01(current / total);
			}
		}

		public string upgradeProgressText
		{
			get
			{
				int current = experience - experienceTable[level - 1];
				int total = experienceTable[level] - experienceTable[level - 1];

				// At the last table level the text shows the previous entry over itself,
				// 2786485/2786485, instead of the gap to the final entry.
				if (level == experienceTable.Length - 1)
				{
					current = experienceTable[level - 1];
					total = experienceTable[level - 1];
				}

				return current + "/" + total;
			}
		}

		/// <summary>
		/// Ranks above 3 become three-digit text, so 7 gives "007", while placePicture below
		/// returns a blank for them; ranks up to 3 go to the picture instead.
		/// </summary>
		public string place
		{
			get
			{
				return rank > 3 ? rank.ToString().PadLeft(3, '0') : string.Empty;
			}
		}

		public string placePicture
		{
			get
			{
				return rank > 3 ? " " : rank.ToString();
			}
		}

		/// <summary>
		/// All three flags require the player to have no family and this family not to be theirs.
		/// Outside invitation mode, applied and notApplied split on apply, and canOperate also
		/// holds in invitation mode.
		/// </summary>
		public bool applied
		{
			get
			{
				return Singleton<FamilyManager>.instance.myFamily != id && Singleton<FamilyManager>.instance.noFamily && !Singleton<FamilyManager>.instance.invitation && apply != 0;
			}
		}

		public bool notApplied
		{
			get
			{
				return Singleton<FamilyManager>.instance.myFamily != id && Singleton<FamilyManager>.instance.noFamily && !Singleton<FamilyManager>.instance.invitation && apply == 0;
			}
		}

		public bool canOperate
		{
			get
			{
				return Singleton<FamilyManager>.instance.myFamily != id && Singleton<FamilyManager>.instance.noFamily && (Singleton<FamilyManager>.instance.invitation || apply == 0);
			}
		}

        public int TransferHours
        {
            get
            {
                // Whole hours rounded down with a floor of 1, so 30 minutes gives 1 and 150 gives
                // 2.
                int hours = Mathf.Max(1, TransferMinutes / 60);
                return hours;
            }
        }

		/// <summary>
		/// Leaves id, level, leader, member maximum, apply and announcement untouched.
		/// </summary>
		public void SetInfo(string familyName, int rank, int exp, byte medal, int count)
		{
			this.name = familyName;
			this.rank = rank;
			this.experience = exp;
			this.insignia = medal;
			this.membership = count;
		}
	}

    /// <summary>
    /// Indexed by level. Progress at level n reads entries n - 1 and n, so the 41 entries allow
    /// levels 1 to 40.
    /// </summary>
    public static readonly int[] experienceTable = new int[]
    {
        0,
        650,      1365,     2925,     4615,     7345,
        10270,    13390,    17810,    22490,    28665,
        36465,    46020,    57460,    70915,    86515,
        106015,   129675,   157755,   190515,   231985,
        282685,   341185,   407485,   481585,   563485,
        653185,   750685,   855985,   972985,   1101685,
        1242085,  1394185,  1557985,  1733485,  1920685,
        2119585,  2330185,  2552485,  2786485,  99470000
    };

    public Dictionary<int, FamilyInformation> _familyInformations = new Dictionary<int, FamilyInformation>();
    public List<int> _rankFamilies = new List<int>();
    public List<int> _rankFamiliesTemp = new List<int>();
    public int FamilyCost;
    public List<int> _invitationFamilies = new List<int>();

    private int m_CurPage;
    private int m_MaxPage;
    private int m_CountPerPage = 30;

    private FamilyInformation m_MyFamilyInfo;

    public FamilyInformation M_MyFamilyInfo
    {
        get { return m_MyFamilyInfo; }
    }

    public int M_CurPage
    {
        get { return m_CurPage; }
    }

    public int M_MaxPage
    {
        get { return m_MaxPage; }
    }

    public int M_CountPerPage
    {
        get { return m_CountPerPage; }
    }

	public FamilyInformation this[int id]
	{
		get
		{
			return _familyInformations.ContainsKey(id) ? _familyInformations[id] : null;
		}
	}

	public List<int> families
	{
		get
		{
			// The setter always replaces the invitation list, whichever list the getter would
			// return.
			return Singleton<FamilyManager>.instance.invitation ? _invitationFamilies : _rankFamilies;
		}
        set
        {
            _invitationFamilies = value;
        }
	}

	public int count
	{
		get
		{
			return families.Count;
		}
	}

	/// <summary>
	/// Clear keeps _rankFamiliesTemp, while ClearFamilyList keeps _invitationFamilies.
	/// </summary>
	public void Clear()
	{
		_familyInformations.Clear();
		_rankFamilies.Clear();
		_invitationFamilies.Clear();
	}

    public void ClearFamilyList()
    {
        _familyInformations.Clear();
        _rankFamilies.Clear();
        _rankFamiliesTemp.Clear();
    }

	public void AddInfo(int familyID, string familyName, int rank, int exp, byte medal, int count)
	{
		// A new entry starts from constructor defaults, including level 1, for every field SetInfo
		// does not set.
		if (!_familyInformations.ContainsKey(familyID))
		{
			FamilyInformation info = new FamilyInformation(familyName, rank);
			info.SetInfo(familyName, rank, exp, medal, count);
			_familyInformations.Add(familyID, info);
		}
		else
		{
			_familyInformations[familyID].SetInfo(familyName, rank, exp, medal, count);
		}
	}

    public void FAMILY_GET_FAMILY_LIST_ACK(Message msg)
    {
        msg.Clear();

        int allCount = 0;
        int userindex = 0;
        byte state = 0;
        int familyid = 0;
        int rank = 0;
        string name = string.Empty;
        int exp = 0;
        string leader = string.Empty;
        int dayexp = 0;
        int membership = 0;
        int maxexp = 0;
        byte isapplyon = 0;
        byte medal = 0;

        msg.Pop(ref allCount).Pop(ref familyid);

        // The player's own family is kept only in m_MyFamilyInfo; it is not added to the
        // dictionary or the ranking list here.
        if (familyid >= 0)
        {
            msg.Pop(ref rank).Pop(ref name).Pop(ref exp).Pop(ref leader).Pop(ref dayexp)
                .Pop(ref membership).Pop(ref maxexp).Pop(ref isapplyon).Pop(ref medal);
            
            //如果玩家已入家族
            m_MyFamilyInfo = new FamilyInformation(name, rank);
            Singleton<FamilyManager>.instance.myFamily = familyid;
            Singleton<FamilyManager>.instance.hasFamily = true;

            m_MyFamilyInfo.id = familyid;
            m_MyFamilyInfo.name = name;
            m_MyFamilyInfo.rank = rank;
            m_MyFamilyInfo.leader = leader;
            m_MyFamilyInfo.level = (byte)Singleton<FamilyManager>.instance.GetLevel(dayexp);
            m_MyFamilyInfo.experience = dayexp;
            m_MyFamilyInfo.insignia = medal;
            m_MyFamilyInfo.membership = membership;
            m_MyFamilyInfo.memberMax = maxexp;
            m_MyFamilyInfo.apply = isapplyon;
            m_MyFamilyInfo.announcement = string.Empty;
        }
        else
        {
            // m_MyFamilyInfo keeps whatever it held before.
            Singleton<FamilyManager>.instance.myFamily = 0;
            Singleton<FamilyManager>.instance.hasFamily = false;
        }

        //当前第几页 
        msg.Pop(ref m_MaxPage).Pop(ref m_CurPage).Pop(ref m_CountPerPage);

        FamilyCost = allCount;

        // Page 0 starts a new list; later pages add on, and a repeat family id replaces its entry.
        if (m_CurPage == 0)
        {
            _familyInformations.Clear();
            _rankFamilies.Clear();
        }


        // Each block builds a new object that replaces any entry with the same id, while
        // _rankFamilies keeps first-arrival order with no repeats. The invitation list is left
        // alone.
        for (int i = 0; i < m_CountPerPage; ++i)
        {
            msg.Pop(ref familyid).Pop(ref rank).Pop(ref name).Pop(ref exp).Pop(ref leader).Pop(ref dayexp)
                .Pop(ref membership).Pop(ref maxexp).Pop(ref isapplyon).Pop(ref medal);

            FamilyInformation info = new FamilyInformation(name, rank);
            info.id = familyid;
            info.name = name;
            info.rank = rank;
            info.leader = leader;
            info.level = (byte)Singleton<FamilyManager>.instance.GetLevel(dayexp);
            info.experience = dayexp;
            info.insignia = medal;
            info.membership = membership;
            info.memberMax = maxexp;
            info.apply = isapplyon;
            info.announcement = string.Empty;
            _familyInformations[familyid] = info;
            if (!_rankFamilies.Contains(familyid))
                _rankFamilies.Add(familyid);
        }

    }

}
