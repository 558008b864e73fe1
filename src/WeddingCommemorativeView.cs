/*
 * Shows the commemorative list in a UIDataView and asks for the next page as the user touches
 * cells in the later half of what is loaded. Awake and OnDestroy announce the view's open and
 * close on the game event bus. The control then pushes results back through RefreshDataView and
 * OnDataRequestFailed. m_requestedPage remembers the last page asked for, so repeated touches do
 * not resend the same request.
 */
using UnityEngine;

public class WeddingCommemorativeView : BaseView {

    [SerializeField]
    private UIDataView m_dataview;

    private int m_requestedPage;

    private void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDINGCOMMEMORATIVE_VIEW_OPEN,this);
    }

    private void OnDestroy() {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDINGCOMMEMORATIVE_VIEW_CLOSE);
    }

    void Start () {
        m_dataview.ItemTouched += OnItemTouched;
	}

    public void RefreshDataView(CommemorativeModel commemorativemodel) {

        // The first call binds the model. Later calls receive the same reused model object and
        // only call AcceptChanges on it.
        if (m_dataview.DataCollection == null) {
            m_dataview.DataCollection = commemorativemodel;
        }
        else {
            commemorativemodel.AcceptChanges();
        }
    }

    /// <summary>
    /// A failed page reply lets the next touch ask for that page again.
    /// </summary>
    public void OnDataRequestFailed() {
        m_requestedPage = 0;
    }

    private void OnItemTouched(int temp,int cellindex,string msg)
    {
        // Example: with current page 2 and 10 per page, the threshold is 2*10/2 = 10, so only
        // touches on cell 11 or beyond go on to the page check.
        if (cellindex > (DataShortcut.M_WeddingCommemorativeData.GetCurrentPage() * DataShortcut.M_WeddingCommemorativeData.GetPrePageCount() / 2))
        {
            // A page is requested only while pages remain and the next page is beyond the one
            // already requested. For example, after page 3 has been requested, touches do nothing
            // until the page info reports page 3 as current.
            if (DataShortcut.M_WeddingCommemorativeData.GetCurrentPage() < DataShortcut.M_WeddingCommemorativeData.GetMaxPage()
                && DataShortcut.M_WeddingCommemorativeData.GetCurrentPage() + 1 > m_requestedPage)
            {
                m_requestedPage = DataShortcut.M_WeddingCommemorativeData.GetCurrentPage() + 1;
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDINGCOMMEMORATIVE_GETDATA, DataShortcut.M_WeddingCommemorativeData.GetCurrentPage()+1);
            }
        }
    }
}
