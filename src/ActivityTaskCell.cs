/*
 * Grid cell that draws one activity task. The cell's content is a task ID, and that task's
 * ActivityTaskInformation supplies the progress text, the claim-button state and the rewards, up
 * to as many slots as the serialized arrays hold. Each refresh first blanks every slot, then fills
 * the reward slots in order.
 */
using UnityEngine;

public class ActivityTaskCell : ResourceCell
{
    private const string m_CQUAILY = "Quality";

    [SerializeField]
    private UILabel m_times;
    [SerializeField]
    private GameObject m_Reward;
    [SerializeField]
    private UIChangeButton m_RewardBtn;
    [SerializeField]
    private ButtonEftRound m_RewardBtnEft;
    [SerializeField]
    private UISprite m_DoneReward;
    [SerializeField]
    private UISprite[] m_Quaily;
    [SerializeField]
    private ResourceLoad[] m_ResLoad;
    [SerializeField]
    private UILabel[] m_Count;

    [SerializeField]
    private GameObject[] m_ObjStarFashion;
    [SerializeField]
    private UILabel[] m_LabelStarFashion;

    public override void RefreshValue()
    {
        // The content must be a boxed int task ID.
        int activityTaskID = (int)_ResourceGridReadReceiver.content;
        ActivityData RefactData = DataShortcut.M_ActivityData;
        ActivityTaskInformation info = RefactData.GetActTaskData(activityTaskID);

        m_times.text = info.M_FormatContent;
        bool isReceived = info.M_DoneReceive;
        // Claimed tasks hide the reward group; otherwise the button and its effect are enabled
        // only while the reward is claimable.
        m_Reward.SetActive(!info.M_DoneReceive);
        if (!info.M_DoneReceive)
        {
            m_RewardBtn.isEnabled = info.M_CanReceive;
            m_RewardBtnEft.enabled = info.M_CanReceive;
        }
        
        // Clearing every slot first stops rewards from a previous task from showing when this task
        // has fewer.
        ResetCell();
        m_DoneReward.alpha = info.M_DoneReceive ? 1 : 0;
        for (int i = 0; i < info.GetRewardCount(); i++)
        {
            string strCount = string.Empty;
        	int itemCode = 0;
            byte quaily = 0;
            int starFashion = 0;
            info.GetRewardInfo(i, out itemCode, out strCount, out quaily, out starFashion);

			m_ResLoad[i].resourceName = itemCode.ToString();
			// A quality of 3 gives the sprite "Quality3".
			m_Quaily[i].spriteName = m_CQUAILY + quaily;
			m_Count[i].text = strCount;

            // The star badge is shown only for a star value above 0.
            if (starFashion > 0)
        	{        		
        		m_ObjStarFashion[i].SetActive(true);
        		m_LabelStarFashion[i].text = starFashion.ToString();
            }
            else
            {
        		m_ObjStarFashion[i].SetActive(false);
            }
        }
    }

    private void ResetCell()
    {
        // m_Quaily and m_Count must be at least as long as m_ResLoad.
        for (int i = 0; i < m_ResLoad.Length; i++)
        {
            m_ResLoad[i].resourceName = string.Empty;
            m_Quaily[i].spriteName = m_CQUAILY + 0;
            m_Count[i].text = string.Empty;
        }
    }
}
