/*
 * Links the player info top panel to game events and pushes the current user's data into it. The
 * view raises the open and close events itself when it is enabled or disabled, and that binds it
 * here. On first setup, or on a refresh event, the panel is filled from the user detail.
 * Property-change and icon events then update single labels or the head photo.
 */
using System;
using UnityEngine;
/// <summary>
/// 信息面板顶部面板
/// </summary>
public class PlayerInfoMainControl : BaseViewControl<PlayerInfoMainView>
{
	public PlayerInfoMainControl ()
	{		
	}

	protected override void OnInit ()
	{		
	}
		
	#region add Event
	protected override void AddEvent ()
	{		
		AddOpenViewEvent (GameEvent.PLAYERINFOMAIN_VIEW_OPEN);
	    AddCloseViewEvent(GameEvent.PLAYERINFOMAIN_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.PLAYERINFOMAIN_REFRESH, RefreshWidgt);
        AddSingleViewEvent(GameEvent.USER_PROPERTY_CHANGE, PropertyChange);
        AddSingleViewEvent(GameEvent.PLAYERINFO_UPDATE_ICON, UpdateIcon);
	}
    protected override void OnInitView(params System.Object[] objs)
    {
        if (View != null)
        {
            RefreshWidgt();
        }
    }
	#endregion	

	public override void Reset ()
	{		
	}

	#region update
	protected override void OnUpdate ()
	{	
	}
    private void RefreshWidgt(params System.Object[] objs)
    {
        UserDetail detail = DataShortcut.GetMyDatail();
        // When no user detail is available, nothing on the panel changes.
        if (detail != null)
        {
            View.InitMoney(detail.M_Level, detail.M_GoldCash, detail.M_DiamondCash);
            View.RefreshInfo();
        }
    }
    private void PropertyChange(params System.Object[] objs)
    {
        // The sender must pass two boxed ints, the property id first and then the new value, or
        // these casts throw InvalidCastException.
        int property = (int)objs[0];
        int value = (int)objs[1];
        View.RefreshMoney((userProperty)property, value);
    }
    private void UpdateIcon(params System.Object[] objs)
    {
        View.RefreshHead();
    }
	#endregion
}
