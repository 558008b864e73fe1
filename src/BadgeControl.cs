/*
 * Binds the badge view to game events: open and close events show and hide it, and each server ack
 * passes data to kg once its result code matches. Opening the view with kg set also triggers a
 * player-info refresh.
 */
using UnityEngine;

public class BadgeControl : BaseViewControl<BadgeVeiw>
{
    #region member
    #endregion

    #region function
    public BadgeControl()
    {
    }

    protected override void OnInit()
    {
        
    }

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.BADGE_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.BADGE_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.BADGE_ALLINFOCHECK_ACK, OnAllInfoCheckAck);
        AddSingleViewEvent(GameEvent.BADGE_EQUIPUSE_ACK, OnBadgeChange);
        AddSingleViewEvent(GameEvent.BADGE_REMOVEUSE_ACK, OnBadgeChange);
        AddSingleViewEvent(GameEvent.BADGE_UPGRADE_ACK, OnBadgeUpgradeAck);
    }

    protected override void OnInitView(params object[] objs)
    {
        if (null != kg)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFOMAIN_REFRESH);
            Reset();
        }
    }

    protected override void OnUpdate()
    {

    }

    public override void Reset()
    {
    }

    /// <summary>
    /// 探针返回
    /// 刷新角色装备
    /// </summary>
    /// <param name="objs"></param>
    void OnAllInfoCheckAck(params object[] objs)
    {
        // The first argument is the result code; 0 rebuilds the role from the local user's role
        // info.
        int result = (int)objs[0];
        if (result == 0)
        {
            RoleInfo roleinfo = DataShortcut.M_UserData.GetMyRoleInfo(false);
            kg.CreatRole(roleinfo);
        }
    }

    void OnBadgeChange(params object[] objs)
    {
        int result = (int)objs[0];
        if (result == 0)
        {
            kg.EquipBadge(Singleton<BadgeSystemManager>.instance.adornBadgeArray);
        }
    }
    void OnBadgeUpgradeAck(params object[] objs)
    {
        int result = (int)objs[0];
        // The upgrade ack acts only on result 20, where the equip and remove acks use 0. In both
        // cases the worn badges are redrawn from the manager's adornBadgeArray.
        if (result == 20)
        {
            kg.EquipBadge(Singleton<BadgeSystemManager>.instance.adornBadgeArray);
        }
    }


    #endregion

    

}
