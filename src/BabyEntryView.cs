/*
 * View for the baby entry screen. It reports its own enabling and disabling as game events so the
 * control can attach, and it exposes the refresh methods that the control calls. CreatePlayer
 * rebuilds the figure groups from the player's role info. Without a baby it adds boy and girl
 * sample figures for choosing. With a baby it shows the main group and pushes the baby's name.
 * Button clicks become game events and are not handled here.
 */
using UnityEngine;

public class BabyEntryView : BaseView
{
    #region Field
    [SerializeField]
    private RoleShowRule roleShowRule;
    [SerializeField]
    private UISprite babyShowSprite;
    [SerializeField]
    private RenderShow renderShow;
    [SerializeField]
    private RenderShow renderShowSelect;
    [SerializeField]
    private RenderShow renderShowBoy;
    [SerializeField]
    private RenderShow renderShowGirl;
    [SerializeField]
    private GameObject m_AdoptionAnim;
    [SerializeField]
    private UILabel m_BabyName;

    #endregion
    RoleGroup roleGroupMain;
    RoleGroup roleGroupBoy;
    RoleGroup roleGroupGirl;

    private void OnEnable()
    {
        // Passes itself with the open event, so the control gets a reference to this view.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BABY_ENTRY_VIEW_OPEN, this);
    }

    private void OnDisable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BABY_ENTRY_VIEW_CLOSE);
    }

    public void CreatePlayer(bool hasBaby)
    {
        RoleInfo roleinfo = DataShortcut.M_UserData.GetMyRoleInfo(true);
        // Only a name that is set but empty is replaced with the localized default name. A null
        // name is left as it is.
        if (roleinfo.M_BabyAvatar != null && roleinfo.M_BabyAvatar.M_Name != null && System.String.IsNullOrEmpty(roleinfo.M_BabyAvatar.M_Name))
        {
            roleinfo.M_BabyAvatar.ChangeName(UserMgr.getInstance.languageReader[LanguageKey.BABYNAME_ORIGINAL]);
        }
        // The old figure groups are deleted first so rebuilding does not stack figures.
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(roleGroupMain);
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(roleGroupBoy);
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(roleGroupGirl);
        roleGroupBoy = null;
        roleGroupGirl = null;
        // The main group is rebuilt every time. The boy and girl groups are nulled above and
        // recreated only when no baby is owned.
        roleGroupMain = SingletonBehaviour<RoleFactory>.instance.CreateRoles(roleinfo, null, roleShowRule, true);

        if (!hasBaby)
        {
            RoleInfo roleinfoBoy = new RoleInfo();
            // Sex 1 is the boy and 0 the girl, matching the coding noted on BabyInfoData.baby_sex.
            roleinfoBoy.InitBabyInfo(1, "Boy");
            roleGroupBoy = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleinfoBoy, true, roleShowRule);
            RoleShowHelper.Link(roleGroupBoy, renderShowBoy);
            RoleInfo roleinfoGirl = new RoleInfo();
            roleinfoGirl.InitBabyInfo(0, "Girl");
            roleGroupGirl = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleinfoGirl, true, roleShowRule);
            RoleShowHelper.Link(roleGroupGirl, renderShowGirl);

            // Without a baby the main figures render in the selection slot. With a baby they
            // render in renderShow below.
            RoleShowHelper.Link(roleGroupMain, renderShowSelect);
        }
        else
        {
            // The name goes out through an event that the control handles by calling
            // RefreshBabyName.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BABY_REFRESH_NAME, roleinfo.M_BabyAvatar.M_Name);
            RoleShowHelper.Link(roleGroupMain, renderShow);
        }
        
    }
    /**按下宝宝头像按钮**/
    void OnClickShowBabyBtn()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BABY_ONCLICKSHOWBABY);
    }

    public void RefreshBabyWidget()
    {
        BabyDetail babyDetail = DataShortcut.M_UserData.GetMyBabyDetail();
        if (babyDetail != null)
        {
            // Alpha 0 hides the sprite without deactivating it. M_IsShow is updated by the
            // hide/show ack.
            babyShowSprite.alpha = babyDetail.M_IsShow ? 1f : 0f;
        }
    }

    public void RefreshAdoptionAnim(bool b)
    {
        SetGameObjectActive(m_AdoptionAnim, b);
    }

    void OnClickAdoption()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BABY_ONCLICK_ADOPTION);
    }

    public void RefreshBabyName(string nickName)
    {
        m_BabyName.text = nickName;
    }
}
