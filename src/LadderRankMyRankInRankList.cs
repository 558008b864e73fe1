/*
 * Shows the player's own rank row in the ladder rank list. It switches between a single-name
 * layout and a couple layout with a heart, between a medal sprite for the top three and a plain
 * rank number, and between a star count and a score. Each branch turns one set of widgets on and
 * the other off, so no state from an earlier row is left showing.
 */
using UnityEngine;

public class LadderRankMyRankInRankList : MonoBehaviour
{
    [SerializeField]
    private UISprite m_RankTitleIcon;           // 排名  前三是图片  更新名次
    [SerializeField]
    private UISprite m_LevelIcon;               // 会长等级  更新会长图片
    [SerializeField]
    private UILabel m_RankScore;                // 积分
    [SerializeField]
    private GameObject m_RankBg;                // 序号背景  前三隐藏
    [SerializeField]
    private UILabel m_RankTitle;                // 序号    前三隐藏  更新名次

    [SerializeField]
    private GameObject m_UserNameNode;          // 显示用户
    [SerializeField]
    private UILabel m_UserName;                 // 用户
    [SerializeField]
    private GameObject m_CoupleUserNameNode;    // 情侣
    [SerializeField]
    private UILabel m_UserName1;                // 用户1   更新用户名
    [SerializeField]
    private UILabel m_UserName2;                // 用户2   更新用户名
    [SerializeField]
    private GameObject m_CoupleHeart;           // 情侣心标

    [SerializeField]
    private GameObject m_StarIcon;              // 星显示
    [SerializeField]
    private UILabel m_StarLebel;                // 星级标签

    /// <summary>
    /// 表示个人在榜单中
    /// </summary>
    public void Show(LadderRankModelNode data)
    {
        if(data.M_isCoupleGame)
        {
            m_CoupleUserNameNode.SetActive(true);
            m_UserNameNode.SetActive(false);
            m_CoupleHeart.SetActive(true);
            m_UserName1.text = data.nick;
            m_UserName2.text = data.coupleNick;
        }
        else
        {
            m_CoupleUserNameNode.SetActive(false);
            m_UserNameNode.SetActive(true);
            m_CoupleHeart.SetActive(false);
            m_UserName.text = data.nick;
        }
        m_LevelIcon.spriteName = data.M_huiZhangStr;
        int rankNumber = data.rank;
        // In the top three, the rank number and its background are hidden and a medal sprite is
        // shown. Otherwise rank 7, for example, is written as the text "7".
        if (data.M_isFirstThree)
        {
            m_RankTitleIcon.gameObject.SetActive(true);
            m_RankBg.SetActive(false);
            m_RankTitle.gameObject.SetActive(false);
            m_RankTitleIcon.spriteName = data.M_isFirstThreePicName;
        }
        else
        {
            m_RankTitleIcon.gameObject.SetActive(false);
            m_RankBg.SetActive(true);
            m_RankTitle.gameObject.SetActive(true);
            m_RankTitle.text = string.Format("{0}", rankNumber);
        }
        // A row shows either the star count or the score, never both.
        if(data.M_isShowStar)
        {
            m_StarIcon.SetActive(true);
            m_StarLebel.gameObject.SetActive(true);
            m_RankScore.gameObject.SetActive(false);
            m_StarLebel.text = string.Format("{0}", data.star);

        }
        else
        {
            m_StarIcon.SetActive(false);
            m_StarLebel.gameObject.SetActive(false);
            m_RankScore.gameObject.SetActive(true);
            m_RankScore.text = string.Format("{0}", data.score);
        }
       
    }
}
