/*
 * Shows the current player's name, level, silver, diamonds, head photo, VIP digits and membership
 * animation. It also decides which touch areas respond. Its enable and disable hooks raise the
 * open and close events, so the control can fill it. Values come either from the user detail, read
 * by RefreshInfo and RefreshHead, or as numbers pushed through InitMoney and RefreshMoney.
 * Inspector flags turn each collider, and some currency icons, on or off.
 */
using UnityEngine;
/// <summary>
/// 信息面板顶部面板
/// </summary>
public class PlayerInfoMainView : BaseView
{
    private const string m_Num = "G_Num";
    private const string m_sVip = "vip";
    public UILabel M_UserName;
    public UILabel M_UserLevel;
    public UILabel M_GCash;
    public UILabel M_MCash;
    public UIPhoto M_UserPhoto;
    public UISprite M_Vip1;
    public UISprite M_Vip2;
    public UISprite M_Vip3;
    public UISpriteAnimation M_SVipAnin;
    /// <summary>
    /// 玩家头像触发碰撞
    /// </summary>
    [SerializeField]
    private BoxCollider m_BoxPhoto;
    /// <summary>
    /// 玩家体力值碰撞
    /// </summary>
    [SerializeField]
    private BoxCollider m_BoxEnergy;
    /// <summary>
    /// 玩家银币碰撞
    /// </summary>
    [SerializeField]
    private BoxCollider m_BoxGold;
    /// <summary>
    /// 玩家钻石碰撞
    /// </summary>
    [SerializeField]
    private BoxCollider m_BoxDiammond;
    /// <summary>
    /// 玩家VIP碰撞
    /// </summary>
    [SerializeField]
    private BoxCollider m_BoxVip;

    [SerializeField]
    private UISprite m_SpriteGold;
    [SerializeField]
    private UISprite m_SpriteDiammond;
    [SerializeField]
    private UISprite m_SpriteEnergy;
	/// <summary>
	/// 弹出窗
	/// </summary>
	[SerializeField]
	private Popup m_PlayerPopup;
	
    /// <summary>
    /// These flags default to true. SetBoxColliderActive copies each one onto its collider, and the
    /// gold, diamond and energy flags also show or hide their icon sprites; the photo and VIP flags
    /// affect only colliders.
    /// </summary>
    [SerializeField]
    private bool m_BPhoto = true;
    [SerializeField]
    private bool m_BEnergy = true;
    [SerializeField]
    private bool m_BGold = true;
    [SerializeField]
    private bool m_BDiammond = true;
    [SerializeField]
    private bool m_BVip = true;	
	private void OnEnable ()
	{
        // Raising the open event here, before the colliders are set, lets the control bind this
        // view each time it is shown (OnDisable unbinds it).
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFOMAIN_VIEW_OPEN, this);
		// This runs on every enable, so flags changed while the panel was hidden take effect the
		// next time it is shown.
		SetBoxColliderActive();
	}
    void OnDisable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFOMAIN_VIEW_CLOSE, this);
    }
	/// <summary>
	/// 设置按钮碰撞是否可以触发
	/// </summary>
	public void SetBoxColliderActive ()
	{
		m_BoxPhoto.enabled = m_BPhoto;
		m_BoxEnergy.enabled = m_BEnergy;
		m_BoxGold.enabled = m_BGold;
		m_BoxDiammond.enabled = m_BDiammond;
		m_BoxVip.enabled = m_BVip;

        m_SpriteGold.enabled = m_BGold;
        m_SpriteDiammond.enabled = m_BDiammond;
        m_SpriteEnergy.enabled = m_BEnergy;
	}
	
	/// <summary>
	/// 初始化数值
	/// </summary>
	/// <param name="level">玩家当前等级</param>
	/// <param name="gold">玩家目前下的银币数量</param>
	/// <param name="diamond">玩家目前的钻石数量</param>
	public void InitMoney (int level, int gold, int diamond)
	{
		M_UserLevel.text = level.ToString ();
		M_GCash.text = gold.ToString ();
		M_MCash.text = diamond.ToString ();
	}

    /// <summary>
    /// Only silver, diamonds and level are shown here; any other property value is ignored.
    /// </summary>
    public void RefreshMoney(userProperty property,int value)
    {
        if (property == userProperty.GCash)
        {
            M_GCash.text = value.ToString();
            return;
        }
        if (property == userProperty.MCash)
        {
            M_MCash.text = value.ToString();
            return;
        }
        if (property == userProperty.Level)
        {
            M_UserLevel.text = value.ToString();
            return;
        }
    }
    public void RefreshInfo()
    {
        UserDetail detail = DataShortcut.GetMyDatail();
        M_UserName.text = detail.M_NickName;
        M_UserLevel.text = detail.M_Level.ToString();
        RefreshHead();
        //vip
        int vip = detail.M_VIPLevel;
        // VIP levels are drawn as digit sprites named "G_Num" plus the digit. Level 7 shows only
        // M_Vip1 as "G_Num7". Level 12 hides M_Vip1 and sets M_Vip2 to "G_Num1" and M_Vip3 to
        // "G_Num2". The sprites are hidden through alpha, not disabled.
        if (vip < 10)
        {
            M_Vip1.alpha = 1f;
            M_Vip2.alpha = 0f;
            M_Vip3.alpha = 0f;
            M_Vip1.spriteName = m_Num + vip;
        }
        else
        {
            M_Vip1.alpha = 0f;
            M_Vip2.alpha = 1f;
            M_Vip3.alpha = 1f;
            string strVip = vip.ToString();
            // Only the first two characters of the level string are used for the two digit
            // sprites.
            string strVip1 = strVip.Substring(0, 1);
            string strVip2 = strVip.Substring(1, 1);
            M_Vip2.spriteName = m_Num + strVip1;
            M_Vip3.spriteName = m_Num + strVip2;
        }
        // The membership animation uses frames whose names begin with "vip" plus the membership
        // value, so membership 2 gives the prefix "vip2".
        M_SVipAnin.namePrefix = m_sVip + detail.M_Membership.ToString();
    }

    public void RefreshHead()
    {
        UserDetail detail = DataShortcut.GetMyDatail();
        // The photo texture is chosen by the user detail's strHeadTime value.
        M_UserPhoto.textureName = detail.strHeadTime;
    }

    private void OnClickPlayer()
    {
        UserDetail detail = DataShortcut.GetMyDatail();
        // Asks for the base info panel as the Player type with the player's nickname, then opens
        // the popup.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_BASE_OPEN,CommonData.ShowPanelType.Player,detail.M_NickName);
        m_PlayerPopup.Open();
    }
}
