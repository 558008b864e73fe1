/*
 * Unity view that shows the player's role model for an activity preview. It announces itself on
 * Awake, builds a role through RoleFactory in CreateRole, and on destroy deletes that role and
 * announces that it is closing.
 */
using UnityEngine;

public class ActivityRoleShowView : BaseView
{
    [SerializeField]
    private RoleShowRule m_RoleShowRule;
    [SerializeField]
    private RenderShow m_RenderShow;

    private RoleGroup m_RoleGroup;		

    private void Awake()
    {
        // Passes the view itself as the event argument.
        Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVITYROLESHOW_VIEW_OPEN, this);
    }

    private void OnDestroy()
	{
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);
        Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVITYROLESHOW_VIEW_CLOSE);
	}

	public void CreateRole(RoleInfo roleInfo, int itemCode)
	{
        // A null roleInfo builds nothing and leaves m_RoleGroup unset.
        if (roleInfo != null)
		{
            m_RoleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleInfo, true, m_RoleShowRule);
            m_RoleGroup.Equip(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1, itemCode);
            // Zeroed local position and rotation put the role at its parent's origin before it is
            // linked to m_RenderShow.
            m_RoleGroup.transform.localPosition = Vector3.zero;
            m_RoleGroup.transform.localEulerAngles = Vector3.zero;

			RoleShowHelper.Link(m_RoleGroup, m_RenderShow, null);
		}
	}
}
