/// <summary>
/// 单按钮确定，双按钮选择，无按钮
/// </summary>
public enum NoticeDlgState
{
    STATE_OK_ONLY,
    STATE_CHOOSE,
    STATE_NO_BTN
}
