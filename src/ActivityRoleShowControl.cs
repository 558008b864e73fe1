/// <summary>
/// Control for the activity role preview: the create event carries the item code to show, and once
/// the view is initialised the local player's role is built wearing that item.
/// </summary>
public class ActivityRoleShowControl : BaseViewControl<ActivityRoleShowView>
{
    private int m_ItemCode;

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.ACTIVITYROLESHOW_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.ACTIVITYROLESHOW_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.ACTIVITYROLESHOW_VIEW_CLOSE);
    }

    protected override void OnCreateView(params object[] objs)
    {
        // objs[0] must be a boxed int; any other type makes this cast throw.
        m_ItemCode = (int)objs[0];
    }

    protected override void OnInitView(params object[] objs)
    {
        // When kg is null, no role is built and an error is logged instead.
        if (kg != null)
        {
            kg.CreateRole(DataShortcut.M_UserData.GetRoleInfoByNickName(DataShortcut.GetMyDetail().M_NickName), m_ItemCode);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("ActivityRoleShow View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }
}
