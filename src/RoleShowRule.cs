/*
 * Holds display switches for a role as a component. RoleInfo.ChangeByShowRule reads the main,
 * baby, DJ, host, VIP and membership switches, and Init copies one rule's settings into another.
 */
using UnityEngine;

public class RoleShowRule : MonoBehaviour
{
    public bool M_bIsShowMain = true;
    public bool M_bIsShowBaby = true;
    public bool M_bIsShowBadge = true;
    public bool M_bIsShowDJ = true;
    public bool M_bIsShowHost = true;
    public bool M_bIsShowDefaultMemberShipEffect = false;
    public bool M_bIsShowVIPEffect = true;
    public bool M_bIsShowMembershipEffect = true;
    public bool M_bIsShowBabyName = false;
    public bool M_bIsShowPlayerName = false;
    public bool M_bIsShowCouple = true;
    public bool M_bShouldRotate = true;

    public bool M_bShowMembershipMotion = false;
    public bool M_bIsHideBack = false;

    public Vector3 m_UIDisplayPos = new Vector3(0, 0.2f, 0);
    public float m_BackScaleFactor = 1;
    /// <summary>
    /// Stays at 150 because it has no setter and Init does not copy it.
    /// </summary>
    private float m_2DUIPos = 150;
    public float M_2DUIPos
    {
        get { return m_2DUIPos; }
    }

    public Vector3 GetMainUIDisplayPos()
    {
        return m_UIDisplayPos;
    }

    /// <summary>
    /// Copies each public field one by one; m_2DUIPos is not among them. Any new field must be
    /// added here to be copied.
    /// </summary>
    public void Init(RoleShowRule rule)
    {
        this.M_bIsShowMain = rule.M_bIsShowMain;
        this.M_bIsShowBaby = rule.M_bIsShowBaby;
        this.M_bIsShowBadge = rule.M_bIsShowBadge;
        this.M_bIsShowDJ = rule.M_bIsShowDJ;
        this.M_bIsShowHost = rule.M_bIsShowHost;
        this.M_bIsShowDefaultMemberShipEffect = rule.M_bIsShowDefaultMemberShipEffect;
        this.M_bIsShowVIPEffect = rule.M_bIsShowVIPEffect;
        this.M_bIsShowMembershipEffect = rule.M_bIsShowMembershipEffect;
        this.M_bIsShowBabyName = rule.M_bIsShowBabyName;
        this.M_bIsShowPlayerName = rule.M_bIsShowPlayerName;
        this.M_bIsShowCouple = rule.M_bIsShowCouple;
        this.M_bShouldRotate = rule.M_bShouldRotate;
        this.M_bShowMembershipMotion = rule.M_bShowMembershipMotion;
        this.M_bIsHideBack = rule.M_bIsHideBack;
        this.m_UIDisplayPos = rule.m_UIDisplayPos;
        this.m_BackScaleFactor = rule.m_BackScaleFactor;
    }
}
