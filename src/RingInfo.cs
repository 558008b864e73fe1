/// <summary>
/// Holds one couple-ring level row and turns it into display strings: a highlighted background for
/// the row one level above the player's current ring level, a zero-padded icon name and a level
/// label.
/// </summary>
public class RingInfo
{
    public int m_RingLv = 0;
    public string m_RingName;
    public int m_RingCost = 0;
    public string m_RingPriceType;
    public int m_updateNeedLv = 0;

    public string SetRingInfoBG
    {
        get
        {
            if (DataShortcut.GetMyDatail().GetCoupleRingLevel()+1 == m_RingLv)
            {
                return "G_Slc_Dangqiankuang";
            }
            return "G_slc_PutongXinxidi";
        }
    }

    public string SetIcon
    {
        // Pads to two digits, e.g. level 7 gives "07" and 12 stays "12".
        get { return m_RingLv.ToString().PadLeft(2, '0'); }
    }
    public string SetRingName
    {
        get { return m_RingName; }
    }
    public string SetUpdateNeedLv
    {
        get { return "Lv." + m_updateNeedLv.ToString(); }
    }

  
}
