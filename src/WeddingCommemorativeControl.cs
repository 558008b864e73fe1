//数据模块
public class CommemorativeInfo {

    /// <summary>
    /// Position of the record in the list it was built from. GetWeddingCommemorativeData sets it to
    /// the loop index and also uses that index as the model key.
    /// </summary>
    public int m_index;
    public string m_MasterName;
    public string m_CoupleName;
    public string m_WeddingDate;
    public string m_Blessing;

    /// <summary>
    /// Each of these four properties only returns its matching field; none of them assigns
    /// anything.
    /// </summary>
    public string SetMasterName {
        get { return m_MasterName; }
    }
    public string SetCoupleName {
        get { return m_CoupleName; }
    }
    public string SetWeddingDate {
        get { return m_WeddingDate; }
    }
    public string SetBlessing {
        get { return m_Blessing; }
    }

}

/// <summary>
/// A collection keyed by int. GetWeddingCommemorativeData fills it using each record's list
/// position as the key.
/// </summary>
public class CommemorativeModel : DataCollection<CommemorativeInfo, int> { }

public class WeddingCommemorativeControl : BaseViewControl<WeddingCommemorativeView> {

    protected override void OnInit() {
    }

    protected override void AddEvent() {

        AddOpenViewEvent(GameEvent.WEDDINGCOMMEMORATIVE_VIEW_OPEN); 
        AddCloseViewEvent(GameEvent.WEDDINGCOMMEMORATIVE_VIEW_CLOSE);
        // Both data events come to this control. GETDATA carries the page number to request, and
        // ON_GETDATA_FINISHED carries an error code.
        AddSingleViewEvent(GameEvent.WEDDINGCOMMEMORATIVE_GETDATA,GetCommemorativeData);
        AddSingleViewEvent(GameEvent.WEDDINGCOMMEMORATIVE_ON_GETDATA_FINISHED, OnGetCommemorativeDataFinished);
    }



    protected override void OnInitView(params object[] objs) {

        if (kg != null) {
            // The list is emptied before page 0 is requested. The model handed to kg right after
            // therefore holds only what has been stored by then, and a successful reply refreshes
            // it again.
            DataShortcut.M_WeddingCommemorativeData.ClearWeddingCommemorativeData();
            GetCommemorativeData(0);
            var data = DataShortcut.M_WeddingCommemorativeData.GetWeddingCommemorativeData();
            kg.RefreshDataView(data);
        }
        else {
            Singleton<LogManager>.instance.DebugLogError("WeddingCommemorative View Missing!");
        }
    }

    protected override void OnUpdate() { }

    public override void Reset() { }

    private void GetCommemorativeData(params object[] objs) {
        // objs[0] must be a boxed int page number, so a missing or non-int argument throws here.
        // The view sends the current page plus one.
        int page = (int)objs[0];
        LoversMessage.MR_CHECK_RECORD_REQ(page);
    }

    private void OnGetCommemorativeDataFinished(params object[] objs) 
    {
        // Zero means success and triggers a refresh. Any other value shows a prompt and resets the
        // view's requested page, so the same page can be asked for again.
        int errorCode = (int)objs[0];

        if (errorCode == 0) {
            var data = DataShortcut.M_WeddingCommemorativeData.GetWeddingCommemorativeData();
            if (kg != null) {
                kg.RefreshDataView(data);
            }
        }
        else {
            PromptDlg.getInstance.initSimple(LanguageKey.LANGUUAGE_KEY_36, -250f);
            if (kg != null) {
                kg.OnDataRequestFailed();
            }
        }
    }
}
