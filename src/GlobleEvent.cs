/// <summary>
/// Kinds of global events; the twelve members take values 0 to 11 in order.
/// </summary>
public enum GlobleEvent
{
    TaskStatusChange,
    LeaveScene,
    EnterScene,
    UIWidgetStart,
    UIWidgetEnable,
    ForceGuideState,
    OpenDlg,
    RayCastOnCollider,
    PopUpOpen,
    PopUpClose,
    FirstPopUpOpen,
    AllPopUpClosed,
}
