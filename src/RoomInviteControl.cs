/*
 * Connects the room invite view to game events. It registers the view's create, open and close
 * events and a settings-refresh handler. On refresh, and when the view is initialised, it updates
 * the invite widgets.
 */
using UnityEngine;

public class RoomInviteControl : BaseViewControl<RoomInviteView> {

	public RoomInviteControl() 
	{
  	}

	protected override void OnInit()
	{
    }

	protected override void AddEvent()
	{
		AddCreateViewEvent(GameEvent.ROOMINVITE_VIEW_CREATE);
		AddOpenViewEvent(GameEvent.ROOMINVITE_VIEW_OPEN);
		AddCloseViewEvent(GameEvent.ROOMINVITE_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.GAMESETTING_REFRESH, new EventHandler(RefreshUI));
    }

    void RefreshUI(params object[] objs)
    {
        // The widgets are shown as on exactly when the game settings do not forbid invites.
        kg.RefreshInviteWidgets(!DataShortcut.M_GetGameSettingData.IsForbidInvite());
    }

	protected override void OnCreateView(params object[] objs)
	{
	}

	protected override void OnInitView(params object[] objs)
	{
		if (kg != null)
		{
            RefreshUI();
        }
		else 
		{
			Singleton<LogManager>.instance.DebugLogError ("RoomInvite View Missing!");
		}
	}
	

	protected override void  OnUpdate()
	{
	}

	public override void Reset()
	{
	}
	
	
	
	
}
