/*
 * Groups a main avatar, an optional baby avatar and a badge record for one displayed role.
 * CreateRoleInfo and InitMainRoleInfo(AvatarInfo) take copies through the copy constructors, while
 * InitBabyInfo(AvatarInfo) stores the caller's instance. ChangeByShowRule trims the role for
 * display by dropping avatars, hiding slots and zeroing VIP and membership levels. Most operations
 * use the avatars without null checks, so the matching Init method must run first.
 */
using System.Collections.Generic;
public class RoleInfo
{
    private AvatarInfo m_MainAvatar;
    private AvatarInfo m_BabyAvatar;

    private BadgeDetail m_MainBadgeDetail;

    public RoleInfo()
    {

    }

    public void Reset()
    {

    }

    /// <summary>
    /// Deep copy: each non-null member is copied through its copy constructor, and null members
    /// stay null.
    /// </summary>
    public static RoleInfo CreateRoleInfo(RoleInfo rInfo)
    {
        RoleInfo info = new RoleInfo();
        if (rInfo.m_MainAvatar != null)
        {
            info.m_MainAvatar = new AvatarInfo(rInfo.m_MainAvatar);
        }

        if (rInfo.m_BabyAvatar != null)
        {
            info.m_BabyAvatar = new AvatarInfo(rInfo.m_BabyAvatar);
        }

        if (rInfo.m_MainBadgeDetail != null)
        {
            info.m_MainBadgeDetail = new BadgeDetail(rInfo.m_MainBadgeDetail);
        }
        return info;
    }

    public AvatarInfo M_MainAvatar
    {
        get { return m_MainAvatar; }
    }

    public AvatarInfo M_BabyAvatar
    {
        get {
            return m_BabyAvatar;
        }
    }

	/// <summary>
	/// Null when no badge record has been set.
	/// </summary>
	List<int> M_BadgeList
	{
			get
			{
				if (m_MainBadgeDetail != null)
				{
					return m_MainBadgeDetail.GetBadgesEquiped();
				}
				return null;
			}
    }

    /// <summary>
    /// Always returns a new list, empty when there are no badges, so callers need no null check and
    /// may change it freely.
    /// </summary>
    public List<int> GetBadgeList()
    {
		List<int> ids = new List<int>();
		if (M_BadgeList != null)
            ids.AddRange(M_BadgeList);
        return ids;
    }

    public bool HasBadge()
    {
		return M_BadgeList != null && M_BadgeList.Count > 0;
    }

    public bool HasBaby()
    {
        return m_BabyAvatar != null;
    }

    /// <summary>
    /// Reads slot 20 directly, without the type check and reset that AvatarInfo.HasHost performs.
    /// </summary>
    public bool HasHost()
    {
        return m_MainAvatar != null && m_MainAvatar.GetCurParts()[20] != 0;
    }

    public bool HasMainAvatar()
    {
        return m_MainAvatar != null;
    }

    public void InitMainRoleInfo(AvatarInfo aInfo)
    {
        m_MainAvatar = new AvatarInfo(aInfo);
    }

    public void InitBadgeInfo(BadgeDetail badgeDetail)
    {
        m_MainBadgeDetail = new BadgeDetail(badgeDetail);
    }

    /// <summary>
    /// Stores the reference itself, so changes made through either holder reach the same avatar.
    /// </summary>
    public void InitBabyInfo(AvatarInfo aInfo)
    {
        m_BabyAvatar = aInfo;
    }


    #region MainRole Operations
    /// <summary>
    /// Creates the avatar on first use; later calls only reset its name and gender and keep its
    /// equipped items.
    /// </summary>
    public void InitMainRoleInfo(int gender, string cName)
    {
        if (m_MainAvatar == null)
        {
            m_MainAvatar = new AvatarInfo();
        }
        m_MainAvatar.Init(gender, cName);
    }

    public void InitMainRoleInfo(Gender gender, string cName)
    {
        if (m_MainAvatar == null)
        {
            m_MainAvatar = new AvatarInfo();
        }
        m_MainAvatar.Init(gender, cName);
    }

    public void EquipMainRoleDefaultParts(int hair, int face, int coat, int pants, int shoes)
    {
        m_MainAvatar.SetDefaultParts(hair, face, coat, pants, shoes);
        m_MainAvatar.EquipDefaultAvatar();
    }

    public void EquipMainRolePart(int itemcode, int quality)
    {
        m_MainAvatar.EquipItem(itemcode, quality);
    }

    public void UnequipMainrolePart(int itemcode)
    {
        m_MainAvatar.UnEquipItem(itemcode);
    }
    #endregion

    #region Baby Operations

    public int[] GetBabyParts()
    {
        return m_BabyAvatar.GetCurParts();
    }


    /// <summary>
    /// Takes defaults from AvatarUtil for the given sex and clears equipped items, so the baby
    /// shows only default parts.
    /// </summary>
    public void InitBabyInfo(int sex, string babyName)
    {
        if (m_BabyAvatar == null)
        {
            m_BabyAvatar = new AvatarInfo();
        }

        m_BabyAvatar.Init(sex, babyName);
        m_BabyAvatar.SetDefaultParts(AvatarUtil.GetDefaultBabyPartBySex(sex));
        m_BabyAvatar.EquipDefaultAvatar();
    }

    public void SetBabyPart(int value, int quality)
    {
        m_BabyAvatar.EquipItem(value, quality);
    }
    #endregion

    #region Rule Operations

    /// <summary>
    /// A null rule changes nothing. Avatars are set to null rather than emptied, so HasMainAvatar
    /// and HasBaby turn false. Hiding goes through RestPart, which rebuilds the avatar and keeps
    /// the slot at 0 on later rebuilds.
    /// </summary>
    public void ChangeByShowRule(RoleShowRule rule)
    {
        if (rule != null)
        {
            if (!rule.M_bIsShowMain)
            {
                m_MainAvatar = null;
            }

            if (!rule.M_bIsShowBaby)
            {
                m_BabyAvatar = null;
            }

            if (m_MainAvatar != null)
            {
                if (!rule.M_bIsShowDJ)
                {
                    m_MainAvatar.RestPart(19);
                }

                if (!rule.M_bIsShowBadge)
                {
                }

                if (!rule.M_bIsShowHost)
                {
                    m_MainAvatar.RestPart(20);
                }

                if (!rule.M_bIsShowVIPEffect)
                {
                    m_MainAvatar.VIPLevel = 0;
                }
                if (!rule.M_bIsShowMembershipEffect)
                {
                    m_MainAvatar.Membership = 0;
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Throws if no main avatar has been set.
    /// </summary>
    public void MotifyRoleInfoWhenWedding()
    {
        m_MainAvatar.MotifyRoleInfoWhenWedding();
    }
}
