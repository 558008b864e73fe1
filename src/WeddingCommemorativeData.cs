/*
 * Stores the commemorative records received so far, plus the paging counts, and turns the records
 * into the CommemorativeModel the view binds to. AddWeddingCommemorativeList appends records in
 * arrival order until Reset or ClearWeddingCommemorativeData empties the list. SetPageInfo only
 * stores the counts, which the view reads to decide when to ask for the next page.
 * GetWeddingCommemorativeData rebuilds one reused model from the list on each call.
 */
using System.Collections.Generic;


//数据模块
public class WeddingCommemorativeData:BaseData {

    private int m_currentPage;
    private int m_maxPage;
    private int m_perPageCount;
    private List<Commemorative> m_WeddingCommemorativeList = new List<Commemorative>();

    /// <summary>
    /// A single instance is reused for every call, so a view that bound it once keeps the same
    /// object across refreshes.
    /// </summary>
    private CommemorativeModel model = new CommemorativeModel();

    public void Reset() {
        m_WeddingCommemorativeList.Clear();
    }

    public void SetPageInfo(int currentPage,int maxPage,int perpagecount) {
        m_currentPage = currentPage;
        m_maxPage = maxPage;
        m_perPageCount = perpagecount;
    }

    public int GetMaxPage() {
        return m_maxPage; 
    }

    public int GetCurrentPage() {
        return m_currentPage;
    }

    public int GetPrePageCount() {
        return m_perPageCount;
    }

    public void AddWeddingCommemorativeList(Commemorative data) {
        m_WeddingCommemorativeList.Add(data);
    }

    public void ClearWeddingCommemorativeData() {
        m_WeddingCommemorativeList.Clear();
    }

    public CommemorativeModel GetWeddingCommemorativeData() {

        // The model is cleared and refilled in full each time, so keys always equal list
        // positions; for example, three records give keys 0, 1 and 2.
        model.Clear();

        for (int i = 0; i < m_WeddingCommemorativeList.Count; i++) {
            var data = m_WeddingCommemorativeList[i];
            var info = new CommemorativeInfo();
            info.m_index = i;
            info.m_MasterName = data.GetMasterName();
            info.m_CoupleName = data.GetCoupleName();
            info.m_WeddingDate = data.GetWeddingDate();
            // The blessing is an int on the record but is stored here as text.
            info.m_Blessing = data.GetBlessing().ToString();
            model.AddInformation(i,info);
        }

        return model;
    }
}
