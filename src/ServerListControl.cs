/*
 * Controls the server list view, wiring its create, open and close events through the base
 * view-control class. Creating the view activates the object passed with the event, and
 * initialising it only checks that kg is present.
 */
using UnityEngine;

public class ServerListControl : BaseViewControl<ServerListView>
{
    public ServerListControl()
    {
        return;
    }

    protected override void AddEvent()
    {
        this.AddCreateViewEvent(GameEvent.SERVERLIST_VIEW_CREATE);
        this.AddOpenViewEvent(GameEvent.SERVERLIST_VIEW_OPEN);
        this.AddCloseViewEvent(GameEvent.SERVERLIST_VIEW_CLOSE);
        return;
    }

    protected override void OnCreateView(params object[] objs)
    {
        // The create event must carry the view's GameObject as its first argument, or this cast
        // fails.
        GameObject obj2 = (GameObject)objs[0];
        obj2.SetActive(true);
        return;
    }

    protected override void OnInitView(params object[] objs)
    {
        // This only logs when kg is missing; nothing else is set up here.
        if (base.kg == null)
        {
            Singleton<LogManager>.instance.DebugLogError("ServerList View Missing!");
        }
        return;
    }

    protected override void OnInit()
    {
        return;
    }

    public override void Reset()
    {
        return;
    }

    protected override void OnUpdate()
    {
        return;
    }
}
