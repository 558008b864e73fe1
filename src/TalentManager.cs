/*
 * Holds the rows of a ranking list, keyed by zero-based rank index, and the ranking category
 * currently shown. Each AddChannelInfo* method creates the row for an index the first time it is
 * used. It then overwrites only the fields that its category carries, so a row is reused across
 * categories until Clear empties the table. The display properties on each row read the
 * singleton's talentKind at the moment they are accessed. Setting talentKind before binding rows
 * therefore decides which value and label text every row shows. The indexer returns null for an
 * index that was never filled.
 */
using System.Collections.Generic;
using UnityEngine;

public class TalentManager : Singleton<TalentManager>, ICollectionSingleton
{
    public List<string> strTalentName = new List<string> { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
    /// <summary>
    /// Decides which field strTalentInfoValue and strTalentInfoSprite report for every row.
    /// Talent_Wedding has no case there and falls through to their default branches.
    /// </summary>
    public TalentKind talentKind;
    /// <summary>
    /// Index 0 is first place, as the sprite and color properties show. Rows are filled by the
    /// AddChannelInfo* methods and removed only by Clear.
    /// </summary>
    private Dictionary<int, TalentInformation> _talentInformations = new Dictionary<int, TalentInformation>();

    /// <summary>
    /// One ranking row. Only the fields written by the method that last filled it are current. The
    /// other fields keep their defaults or values from an earlier category, because rows are not
    /// reset between calls.
    /// </summary>
    public class TalentInformation
    {
        public string nickname = string.Empty;
        public string nicknameCouple = string.Empty;
        public string strFamilyName = string.Empty;
        public int nIndex;
        public byte byVIP;
        public byte byVIPNew;
        public int nCoin;
        public int nExp;
        public int nCouple;
        public int nCharm;
        public bool isSelect;
        public byte bFamilyMedal;
        public int nAddFamilyExp = 0;
        public int nFamilyExp = 0;
        public int blessing = 0;
        public string weddingTime = string.Empty;
        public int m_RingLevel = 0;

        /// <summary>
        /// Two-digit medal number followed by a level digit taken from FamilyManager. For example,
        /// medal 3 with family level 5 gives "03" plus (5 % 10 - 1) = 4, producing "034".
        /// </summary>
        public string strMedalICON { get { return bFamilyMedal.ToString().PadLeft(2, '0') + (Singleton<FamilyManager>.instance.GetLevel(nFamilyExp) % 10 -1 ).ToString(); } }
        public string strFamilyNameDeal
        {
            get
            {
                return strFamilyName;
            }
        }

        public string strTalentInfoValue
        {
            get
            {
                // Switches on the shared singleton's kind, not on anything in the row, so all rows
                // change their value together when talentKind changes. Talent_Wedding and any
                // unlisted value return an empty string.
                switch ((int)Singleton<TalentManager>.instance.talentKind)
                {
                    case (int)TalentManager.TalentKind.Talent_Consumption:
                        return nCoin.ToString();
                    case (int)TalentManager.TalentKind.Talent_Level:
                        return nExp.ToString();
                    case (int)TalentManager.TalentKind.Talent_Charm:
                        return nCharm.ToString();
                    case (int)TalentManager.TalentKind.Talent_Family:
                        return nAddFamilyExp.ToString();
                    case (int)TalentManager.TalentKind.Talent_Couple:
                        return nCouple.ToString();
                    default:
                        return string.Empty;
                }
            }
        }

        public string strTalentInfoSprite
        {
            get
            {
                // Same category switch as strTalentInfoValue, but it returns localized text for
                // the category. Unmatched kinds, including Talent_Wedding, return the literal
                // "Empty".
                switch ((int)Singleton<TalentManager>.instance.talentKind)
                {
                    case (int)TalentManager.TalentKind.Talent_Consumption:
                        return UserMgr.getInstance.languageReader[LanguageKey.TALENT_MANAGER_SPRITE_1];
                    case (int)TalentManager.TalentKind.Talent_Level:
                        return UserMgr.getInstance.languageReader[LanguageKey.TALENT_MANAGER_SPRITE_2];
                    case (int)TalentManager.TalentKind.Talent_Charm:
                        return UserMgr.getInstance.languageReader[LanguageKey.TALENT_MANAGER_SPRITE_3];
                    case (int)TalentManager.TalentKind.Talent_Family:
                        return UserMgr.getInstance.languageReader[LanguageKey.TALENT_MANAGER_SPRITE_4];
                    case (int)TalentManager.TalentKind.Talent_Couple:
                        return UserMgr.getInstance.languageReader[LanguageKey.TALENT_MANAGER_SPRITE_5];
                    default:
                        return "Empty";
                }
            }
        }

        public string strVIP { get { return "vip" + byVIP; } }
        public string strVIPNew { get { return "vipnew" + byVIPNew; } }
        /// <summary>
        /// Rank 0 gets the first-place background, ranks 1 and 2 share the second one, and every
        /// other rank uses the generic one.
        /// </summary>
        public string strBackSprite { get { return nIndex == 0 ? "No1" : (nIndex == 1 || nIndex == 2) ? "No2" : "NoOther"; } }
        /// <summary>
        /// Ranks 0, 1 and 2 each map to their own sprite name. Every other rank uses one shared
        /// sprite, and strIndexLabel supplies the number shown on it.
        /// </summary>
        public string strIndexSprite { get { return nIndex == 0 ? "第1" : nIndex == 1 ? "第2" : nIndex == 2 ? "第3" : "圆框"; } }
        /// <summary>
        /// Shows a one-based number only for ranks without their own sprite. Index 3 shows "4";
        /// indexes 0 to 2 show nothing.
        /// </summary>
        public string strIndexLabel { get { return nIndex < 3 ? string.Empty : (nIndex + 1).ToString(); } }
        public string strValueBackSprite { get { return nIndex == 0 ? "back1" : (nIndex == 1 || nIndex == 2) ? "back2" : "backother"; } }
        /// <summary>
        /// Only first place gets the first color; every other rank uses the second.
        /// </summary>
        public Color colorName { get { return nIndex == 0 ? new Color(0.447f, 0.243f, 0.0862f, 1f) : new Color(0.2784f, 0.0941f, 0.5451f, 1f); } }
        public string M_RingSpriteName
        {
            get
            {
                // Zero-padded to at least two digits: ring level 3 gives "03", and level 12 stays
                // "12".
                return m_RingLevel.ToString().PadLeft(2, '0');
            }
        }
    }
    #region 排名信息
    public TalentInformation this[int index]
    {
        get
        {
            // Returns null instead of throwing for a rank that was never filled, so callers must
            // check for null.
            return _talentInformations.ContainsKey(index) ? _talentInformations[index] : null;
        }
    }

    /// <summary>
    /// Creates the row on first use, then writes the identity fields and the coin value. A reused
    /// row keeps whatever other category fields it already had.
    /// </summary>
    public void AddChannelInfoCoin(int nIndex, string nickname, byte byVIP, byte byVIPNew, int nCoin)
    {
        if (!_talentInformations.ContainsKey(nIndex))
        {
            _talentInformations[nIndex] = new TalentInformation();
        }

        _talentInformations[nIndex].nIndex = nIndex;
        _talentInformations[nIndex].nickname = nickname;
        _talentInformations[nIndex].byVIP = byVIP;
        _talentInformations[nIndex].byVIPNew = byVIPNew;
        _talentInformations[nIndex].nCoin = nCoin;
    }

    public void AddChannelInfoExp(int nIndex, string nickname, byte byVIP, byte byVIPNew, int nExp)
    {
        if (!_talentInformations.ContainsKey(nIndex))
        {
            _talentInformations[nIndex] = new TalentInformation();
        }

        _talentInformations[nIndex].nIndex = nIndex;
        _talentInformations[nIndex].nickname = nickname;
        _talentInformations[nIndex].byVIP = byVIP;
        _talentInformations[nIndex].byVIPNew = byVIPNew;
        _talentInformations[nIndex].nExp = nExp;
    }

    /// <summary>
    /// Besides the shared identity fields, stores the partner's nickname next to the couple value.
    /// </summary>
    public void AddChannelInfoCouple(int nIndex, string nickname, byte byVIP, byte byVIPNew, int nCouple, string nicknameCouple)
    {
        if (!_talentInformations.ContainsKey(nIndex))
        {
            _talentInformations[nIndex] = new TalentInformation();
        }

        _talentInformations[nIndex].nIndex = nIndex;
        _talentInformations[nIndex].nickname = nickname;
        _talentInformations[nIndex].byVIP = byVIP;
        _talentInformations[nIndex].byVIPNew = byVIPNew;
        _talentInformations[nIndex].nCouple = nCouple;
        _talentInformations[nIndex].nicknameCouple = nicknameCouple;

    }

    public void AddChannelInfoCharm(int nIndex, string nickname, byte byVIP, byte byVIPNew, int nCharm)
    {
        if (!_talentInformations.ContainsKey(nIndex))
        {
            _talentInformations[nIndex] = new TalentInformation();
        }

        _talentInformations[nIndex].nIndex = nIndex;
        _talentInformations[nIndex].nickname = nickname;
        _talentInformations[nIndex].byVIP = byVIP;
        _talentInformations[nIndex].byVIPNew = byVIPNew;
        _talentInformations[nIndex].nCharm = nCharm;
    }

    /// <summary>
    /// Sets the medal, family name and both experience values but not the VIP bytes. A row reused
    /// from another category therefore keeps its earlier VIP values.
    /// </summary>
    public void AddChannelInfoFamily(int nIndex, string nickname,  byte bFamilyMedal, string strFamilyName, int nAddFamilyExp, int nFamilyExp)
    {
        if (!_talentInformations.ContainsKey(nIndex))
        {
            _talentInformations[nIndex] = new TalentInformation();
        }

        _talentInformations[nIndex].nIndex = nIndex;
        _talentInformations[nIndex].nickname = nickname;
        _talentInformations[nIndex].bFamilyMedal = bFamilyMedal;
        _talentInformations[nIndex].strFamilyName = strFamilyName;
        _talentInformations[nIndex].nFamilyExp = nFamilyExp;
        _talentInformations[nIndex].nAddFamilyExp = nAddFamilyExp;
    }

    /// <summary>
    /// Stores the ring level byte in an int field. VIP bytes and the numeric ranking values are
    /// left untouched.
    /// </summary>
    public void AddChannelInfoWedding(int nIndex, string nickNameMain, string nickNameCouple, int blessing, string weddingTime, byte ringLevel)
    {
        if (!_talentInformations.ContainsKey(nIndex))
        {
            _talentInformations[nIndex] = new TalentInformation();
        }

        _talentInformations[nIndex].nIndex = nIndex;
        _talentInformations[nIndex].nickname = nickNameMain;
        _talentInformations[nIndex].nicknameCouple = nickNameCouple;
        _talentInformations[nIndex].blessing = blessing;
        _talentInformations[nIndex].weddingTime = weddingTime;
        _talentInformations[nIndex].m_RingLevel = ringLevel;
    }

    /// <summary>
    /// Needed before filling a new list: otherwise, rows at higher indexes from a longer earlier
    /// list remain and are still counted by count.
    /// </summary>
    public void Clear()
    {
        _talentInformations.Clear();
    }

    /// <summary>
    /// Counts stored rows. This equals the highest index plus one only when indexes were filled
    /// without gaps starting at 0.
    /// </summary>
    public int count
    {
        get
        {
            return _talentInformations.Count;
        }
    }
    #endregion

    public enum TalentKind
    {
        Talent_Consumption,
        Talent_Level,
        Talent_Charm,
        Talent_Family,
        Talent_Couple,
        Talent_Wedding,
    };


}
