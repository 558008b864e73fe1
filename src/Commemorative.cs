/// <summary>
/// Holds one commemorative record: the master name, the partner name, the wedding date and the
/// blessing count. SetCommemorativeInfo sets all four together, and each getter returns one of
/// them. Until that call, the strings are null and the count is zero.
/// </summary>
public class Commemorative {
    private string m_MasterName;
    private string m_CoupleName;
    private string m_WeddingDate;
    private int m_Blessing;

    public void SetCommemorativeInfo(string masternickname, string couplename,string weddingdate, int blessing) {
        m_MasterName = masternickname;
        m_CoupleName = couplename;
        m_WeddingDate = weddingdate;
        m_Blessing = blessing;
    }

    public string GetMasterName() {
        return m_MasterName;
    }

    public string GetCoupleName() {
        return m_CoupleName;
    }

    public string GetWeddingDate() {
        return m_WeddingDate;
    }

    public int GetBlessing() {
        return m_Blessing;
    }
}
