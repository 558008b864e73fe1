/*
 * Switches the rank list's "my rank" area between a filled row for the player and a "not in list"
 * placeholder. A null row selects the placeholder.
 */
using UnityEngine;


public class LadderRankMyRankView : BaseView
{
    [SerializeField]
    private LadderRankMyRankInRankList m_MyRankInRankList;
    [SerializeField]
    private GameObject m_MyRankNotInRankList;

    private void Awake()
    {
        // Both states start hidden until ShowRank is called.
        m_MyRankInRankList.gameObject.SetActive(false);
        m_MyRankNotInRankList.SetActive(false);
    }

    public void ShowRank(LadderRankModelNode data)
    {
        if( data == null)
        {
            m_MyRankInRankList.gameObject.SetActive(false);
            m_MyRankNotInRankList.SetActive(true);
        }
        else
        {
            m_MyRankInRankList.gameObject.SetActive(true);
            m_MyRankNotInRankList.SetActive(false);
            m_MyRankInRankList.Show(data);
        }
    }

    
}
