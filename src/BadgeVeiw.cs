/*
 * Unity view that shows a rotatable role model wearing badges. On Start it subscribes to drag
 * events and raises BADGE_VIEW_OPEN with itself as the argument. OnDestroy unsubscribes and raises
 * BADGE_VIEW_CLOSE.
 */
using UnityEngine;
using System.Collections.Generic;

public class BadgeVeiw : BaseView
{
    [SerializeField]
    private RoleShowRule showRule;
    [SerializeField]
    private RenderShow renderShow;
    [SerializeField]
    private UIPlayerRotate playerRotate;
    [SerializeField]
    private UIEventListener m_BtnRoleRotate;

    RoleGroup roleGroup;

    [SerializeField]
    private float m_Offset = 1.0f;

    private void Start()
    {
        m_BtnRoleRotate.onDrag += OnAvatarDrag;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.
            TriggerEvent(GameEvent.BADGE_VIEW_OPEN, this);
    }

    void OnDestroy()
    {
        m_BtnRoleRotate.onDrag -= OnAvatarDrag;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.
            TriggerEvent(GameEvent.BADGE_VIEW_CLOSE);
    }

    public void CreatRole(RoleInfo roleInfo)
    {
        // Builds the role group and links it to renderShow. EquipBadge does nothing until this has
        // run.
        roleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleInfo, true, showRule);
        RoleShowHelper.Link(roleGroup, renderShow);
    }

    public void EquipBadge(List<int> badges)
    {
        if(roleGroup != null)
            roleGroup.SetRoleBadges(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1, badges);
    }

    private void OnAvatarDrag(GameObject obj, Vector2 delta)
    {
        // For example, a drag of 10 px to the right with m_Offset 1 rotates the player by -10.
        // This needs CreatRole to have run first.
        roleGroup.RotatePlayer(-delta.x * m_Offset);
    }
}
