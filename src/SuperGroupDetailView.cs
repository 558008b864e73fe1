/*
 * Shows the member detail popup and turns button presses into events for SuperGroupDetailControl.
 * Awake parents the popup under the object tagged PopupNode, registers it with PopupMask and
 * raises the open event with itself, which is how the control gets its view. OnDestroy undoes the
 * mask entry and raises the close event. The control fills the labels through the public Refresh
 * methods, and the three praise handlers raise the click event with kinds 0, 1 and 2.
 */
using UnityEngine;

public class SuperGroupDetailView : BaseView
{
    [SerializeField]
    private UIPhoto                 m_Photo;
    [SerializeField]
    private UISprite                m_VipLevel;
    [SerializeField]
    private UISprite                m_MemberShip;
    [SerializeField]
    private UISprite                m_Sex;
    [SerializeField]
    private UILabel                 m_NickName;
    [SerializeField]
    private UILabel                 m_Level;
    [SerializeField]
    private UILabel                 m_Constellation;
    [SerializeField]
    private UILabel                 m_Province;
    [SerializeField]
    private UILabel                 m_CoupleName;
    [SerializeField]
    private UILabel                 m_PraiseValue;

    /// <summary>
    /// The three praise buttons are shown or hidden only through their sprite alpha.
    /// </summary>
    [SerializeField]
    private UISprite                m_PraiseBtnCnt1;
    [SerializeField]
    private UISprite                m_PraiseBtnCnt10;
    [SerializeField]
    private UISprite                m_PraiseBtnCnt100;

    [SerializeField]
    private UILabel                 m_PraiseCnt10Cost;
    [SerializeField]
    private UILabel                 m_PraiseCnt100Cost;

    [SerializeField]
    private UILabel                 m_SelfPraiseCnt;

    void Awake()
    {
        // FindWithTag returns null when no active object carries the tag, so a PopupNode must
        // exist before this prefab is instantiated.
        GameObject _Temp = GameObject.FindWithTag("PopupNode");
        TransCache.parent = _Temp.transform;
        TransCache.localScale = Vector3.one;

        PopupMask.instance.Add(TransCache, "Dialog1");

        // Passing this lets the control take this instance as its view and run OnInitView.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPDETAIL_VIEW_OPEN, this);
    }

    void Update()
    {
        // Checked every frame; as soon as PopupMask reports selected, the whole popup is
        // destroyed.
        if(PopupMask.selected)
        {
            OnCloseClick();
        }
    }

    void OnDestroy()
    {
        // Done here so the mask entry is cleared however the object gets destroyed.
        PopupMask.instance.Remove(TransCache);

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPDETAIL_VIEW_CLOSE);
    }

    public void RefreshUserDetail(string photo, int vipLv, int memberShip, Gender sex, string nickName, int level, string constellation,
                                    string province, string city, string coupleName, int praiseValue, int selfPraised)
    {
        m_Photo.textureName = photo;
        // Sprite names append the number, so VIP level 3 gives "vipnew3" and membership 2 gives
        // "vip2"; any gender other than Male shows G_Woman.
        m_VipLevel.spriteName = "vipnew" + vipLv;
        m_MemberShip.spriteName = "vip" + memberShip;
        m_Sex.spriteName = sex == Gender.Male ? "G_Man" : "G_Woman";
        m_NickName.text = nickName;

        string _return3 = UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_MANGER_PROVINCE_TIP1];

        string _return5 = UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_DETAIL_UNKNOWN];

        m_Level.text = level.ToString();
        m_Constellation.text = constellation;
        // A null or empty couple name shows the localized SUPER_GROUP_DETAIL_SINGLE text instead.
        m_CoupleName.text = string.IsNullOrEmpty(coupleName) ? UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_DETAIL_SINGLE] : coupleName;
        m_PraiseValue.text = praiseValue.ToString();
        // If either field equals the PROVINCE_TIP1 text, that text alone is shown, and this check
        // wins over the unknown text; only when neither placeholder matches are province and city
        // formatted together.
        m_Province.text = (province == _return3 || city == _return3) ? _return3 :
                                        (province == _return5 || city == _return5) ? _return5 :
                         string.Format(UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_PROVINCE], province, city);
        m_PraiseCnt10Cost.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_PRAISE_CNT10_COST],
                                    Singleton<GlobalManager>.instance.M_SuperGroupPraiseSDiamond);
        m_PraiseCnt100Cost.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_PRAISE_CNT100_COST],
                                    Singleton<GlobalManager>.instance.M_SuperGroupPraiseBDiamond);
        m_SelfPraiseCnt.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_LAST_PRAISE], selfPraised);

        RefreshSelfPraiseCnt(selfPraised);
    }

    /// <summary>
    /// The control calls this after a free praise is acknowledged.
    /// </summary>
    public void RefreshSelfPraiseCnt(int selfPraise)
    {
        m_SelfPraiseCnt.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_LAST_PRAISE], selfPraise);
    }

    public void RefreshPraiseValue(int praiseValue)
    {
        m_PraiseValue.text = praiseValue.ToString();
    }

    public void RefreshPraiseOneState(bool state)
    {
        // Only the alpha changes; the button's GameObject stays active.
        m_PraiseBtnCnt1.alpha = state ? 1f : 0f;
    }

    public void RefreshPraiseTenState(bool state)
    {
        m_PraiseBtnCnt10.alpha = state ? 1f : 0f;
    }

    public void RefreshPraiseHunState(bool state)
    {
        m_PraiseBtnCnt100.alpha = state ? 1f : 0f;
    }

    private void OnPraiseOneClick()
    {
        // The control checks kind 0 against the player's remaining free praises before it sends
        // anything.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPDETAIL_PRAISE_CLICK, 0);
    }

    private void OnPraiseTenClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPDETAIL_PRAISE_CLICK, 1);
    }

    private void OnPraiseHunClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPDETAIL_PRAISE_CLICK, 2);
    }

    private void OnCloseClick()
    {
        // Destroying the object runs OnDestroy, which clears the mask entry and raises the close
        // event for the control.
        DestroyImmediate(gameObject);
    }
}
