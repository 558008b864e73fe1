/*
 * Fills one ring row from the ring table. The cell's int content is a zero-based index that is
 * looked up one higher in RingModel. The row whose index equals the player's couple ring level
 * gets the highlighted background.
 */
using UnityEngine;

public class WeddingRingCell : ResourceCell
{
    [SerializeField]
    private UISprite m_ringbg;
    [SerializeField]
    private UILabel m_lblRingName;
    [SerializeField]
    private UISprite m_ringIcon;
    [SerializeField]
    private UILabel m_needLv;

    public override void RefreshValue() {
        int index = (int)_ResourceGridReadReceiver.content;
        RefreshWidgetsByName(index);
    }

    //设置控件信息
    protected void RefreshWidgetsByName(int index) {
        RingInfo ringinfo = Singleton<RingModel>.instance[index+1];

        if (DataShortcut.GetMyDatail().GetCoupleRingLevel() == index) {
            m_ringbg.spriteName = "G_Slc_Dangqiankuang";
        } else {
            m_ringbg.spriteName = "G_slc_PutongXinxidi";
        }

        m_lblRingName.text = ringinfo.m_RingName;
        // The icon sprite name is the ring level minus one, padded to two digits; for example,
        // level 3 gives "02" and level 11 gives "10".
        m_ringIcon.spriteName = (ringinfo.m_RingLv-1).ToString().PadLeft(2, '0');
        m_needLv.text = ringinfo.m_updateNeedLv.ToString();
    }
}
