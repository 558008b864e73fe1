/// <summary>
/// Forwards notice-dialog requests to the control it wraps. Each PopUpNoticeDlg sets the button
/// colour, then calls the matching ShowNoticeDlg; since isYellow defaults to false, any call that
/// omits it shows the pink button. The state overload passes no cancel callback. SetParam stores
/// the string handed to a parameterised callback when its button is clicked.
/// </summary>
public class NoticeSystem : BaseSystem<NoticeDlgControl>
{
    public NoticeSystem(NoticeDlgControl noticeDlgControl) : base (noticeDlgControl)
    {}

    public void PopUpNoticeDlg(string title,string content,NoticeDlgControl.NoticeBtnClick confirmCallBack = null,NoticeDlgControl.NoticeBtnClick cancelCallBack = null,bool isYellow = false)
    {
        control.SetButtonColor(isYellow);
        control.ShowNoticeDlg(title,content,confirmCallBack,cancelCallBack);
    }
    
    public void PopUpNoticeDlg(string title, string content, string layerName,NoticeDlgControl.NoticeBtnClick confirmCallBack = null,NoticeDlgControl.NoticeBtnClick cancelCallBack = null,bool isYellow = false)
    {
        control.SetButtonColor(isYellow);
        control.ShowNoticeDlg(title,content,layerName,confirmCallBack,cancelCallBack);
    }

    public void PopUpNoticeDlg(string title, string content, NoticeDlgState noticeState, NoticeDlgControl.NoticeBtnClick confirmCallBack = null,bool isYellow = false)
    {
        control.SetButtonColor(isYellow);
        control.ShowNoticeDlg(title, content,noticeState, confirmCallBack);
    }

    /// <summary>
    /// confirmCallBack has no default here, so a call giving no callbacks binds to the
    /// plain-callback overloads.
    /// </summary>
    public void PopUpNoticeDlg(string title,string content,NoticeDlgControl.NoticeBtnClickWithParam confirmCallBack,NoticeDlgControl.NoticeBtnClickWithParam cancelCallBack = null,bool isYellow = false)
    {
        control.SetButtonColor(isYellow);
        control.ShowNoticeDlg(title,content,confirmCallBack,cancelCallBack);
    }
    
    public void PopUpNoticeDlg(string title, string content, string layerName,NoticeDlgControl.NoticeBtnClickWithParam confirmCallBack,NoticeDlgControl.NoticeBtnClickWithParam cancelCallBack = null,bool isYellow = false)
    {
        control.SetButtonColor(isYellow);
        control.ShowNoticeDlg(title,content,layerName,confirmCallBack,cancelCallBack);
    }

    public void SetParam(string param)
    {
        control.SetCallBackParam(param);
    }
}
