/*
 * Binds the game setting view to game events and turns user toggles into save-config requests.
 * AddEvent registers the create, open and close view events, plus handlers for invite, tip and
 * music changes and a refresh event. On view init, the current GameSettingData drives the invite
 * and tip widgets. Each change handler sends background volume, invite state and tip state
 * together in one OnSaveConfigReq, swapping in only the value carried by the event.
 */
using UnityEngine;

/// <summary>
/// Game setting control
/// </summary>
public class GameSettingControl : BaseViewControl<GameSettingView>
{
    #region Init
	/// <summary>
	/// Raises the init event.
	/// </summary>
	protected override void OnInit()
	{
	}
	#endregion

	#region Add Event Delegate
	/// <summary>
	/// Add event delegates to event delegate table container.
	/// </summary>
	protected override void AddEvent()
	{
		AddCreateViewEvent(GameEvent.GAMESETTING_VIEW_CREATE);
		AddOpenViewEvent(GameEvent.GAMESETTING_VIEW_OPEN);
		AddCloseViewEvent(GameEvent.GAMESETTING_VIEW_CLOSE);

        AddCustomerEvent(GameEvent.GAMESETTING_FORBIT_INVITE_STATE_CHANGE, OnForbitInviteStateChange);
        AddCustomerEvent(GameEvent.GAMESETTING_TIP_STATE_CHANGE, OnTipStateChange);
		AddCustomerEvent(GameEvent.GAMESETTING_MUSIC_STATE_CHANGE, OnMusicStateChange);
        AddSingleViewEvent(GameEvent.GAMESETTING_REFRESH, RefreshUI);
    }
    #endregion

    #region Create View
    /// <summary>
    /// Raises the create view event.
    /// </summary>
    /// <param name="objs">Objects.</param>
    protected override void OnCreateView(params object[] objs)
    {
    }
    #endregion
	
	#region Init View
    /// <summary>
    /// Raises the init view event.
    /// </summary>
    /// <param name="objs">Objects.</param>
    protected override void OnInitView(params object[] objs)
    {
        if (kg != null)
        {
            RefreshUI();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("GameSetting View Missing!");
        }
    }
	#endregion

    #region 数据
    private void RefreshUI(params object[] objs)
    {
        // Invite widgets show "on" when invites are not forbidden, hence the negation, while tip
        // widgets follow IsPopupTip directly.
        kg.RefreshInviteWidgets(!DataShortcut.M_GetGameSettingData.IsForbidInvite());
        kg.RefreshTipWidgets(DataShortcut.M_GetGameSettingData.IsPopupTip());
	}
    #endregion
	// Update is called once per frame
	protected override void OnUpdate()
	{
	}

	#region Reset
	/// <summary>
	/// Reset Model Data.
	/// </summary>
	public override void Reset()
	{
		
	}
	#endregion

	#region Setting Change Handlers


    private void OnForbitInviteStateChange(params object[] objs)
    {
        // Invite changes are dropped entirely until the player guide reports invites as enabled.
        if (!SingletonBehaviour<NewPlayerGuideManager>.instance.isInviteOn) return;

        // The payload is cast straight to int, so anything other than a boxed int in objs[0]
        // throws here.
        int OpenOnOff = (int)objs[0];

        GameSettingData gameData = DataShortcut.M_GetGameSettingData;

        // Volume comes back as float and is truncated to byte, e.g. 50.0 becomes 50.
        GameCommonMessage.OnSaveConfigReq((byte)gameData.GetBGVolume(), (byte)OpenOnOff, gameData.GetTipState());
    }

    private void OnTipStateChange(params object[] objs)
    {
        // The view sends 1 for its tip-off widget and 0 for tip-on, and that value is forwarded
        // unchanged as the tip byte.
        int isOn = (int)objs[0];

        GameSettingData gameData = DataShortcut.M_GetGameSettingData;
        GameCommonMessage.OnSaveConfigReq((byte)gameData.GetBGVolume(), gameData.GetForbidInviteStateByte(), (byte)isOn);
    }

    private void OnMusicStateChange(params object[] objs)
    {
        GameSettingData gameData = DataShortcut.M_GetGameSettingData;
        // Resends the stored values unchanged and never reads the event payload.
        GameCommonMessage.OnSaveConfigReq((byte)gameData.GetBGVolume(), gameData.GetForbidInviteStateByte(), gameData.GetTipState());
    }
    #endregion
}
