/*
 * Shows a ladder rank from a score, using the level and star count that LadderCSVLevel derives
 * from it. Levels below 7 show a centred row of lit and grey stars. Higher levels hide the stars
 * and show the score and rank instead.
 */
using UnityEngine;

public class UILadderLevel : MonoBehaviour
{
    [SerializeField]
    private UISprite m_Icon;
    [SerializeField]
    private GameObject m_StarRoot;
    [SerializeField]
    private GameObject m_ScoreRoot;
    [SerializeField]
    private UILabel m_Rank;
    [SerializeField]
    private UILabel m_Score;
    [SerializeField]
    private UISprite[] m_OddStars;
    [SerializeField]
    private UISprite[] m_EvenStars;

    private const string m_LightStarName = "Icon_Star";
    private const string m_GreyStarName = "Icon_Starhui";

    public void SetLadderLevel(int score, int rank)
    {
        int nLevel;
        int nStar;

        Singleton<LadderCSVLevel>.instance.GetLevelStarByScore(score, out nLevel, out nStar);
        LadderCSVLevelNode node = Singleton<LadderCSVLevel>.instance[nLevel];

        // Set icon
        m_Icon.spriteName = node.iconName;

        if (nLevel < 7)
        {
            int cnt = Singleton<LadderCSVLevel>.instance[nLevel].MaxStar;

            // An even star count uses the even row and hides the odd row, and the other way round,
            // so the lit row can be centred.
            UISprite[] newStars = cnt % 2 == 0 ? m_EvenStars : m_OddStars;
            UISprite[] removeStars = cnt % 2 == 0 ? m_OddStars : m_EvenStars;

            foreach (var item in removeStars)
            {
                item.alpha = 0f;
            }

            // Centres cnt stars in the row: length 5 and cnt 3 give slots 1 to 3. With nStar 2,
            // slots 1 and 2 are lit and slot 3 is grey.
            int start = (newStars.Length - cnt) / 2;
            int end = (newStars.Length + cnt) / 2;

            for (int j = 0; j != newStars.Length; ++j)
            {
                UISprite star = newStars[j];
                if (j < start || j >= end)
                {
                    star.alpha = 0f;
                }
                else
                {
                    star.spriteName = nStar > j - start ? m_LightStarName : m_GreyStarName;
                    star.alpha = 1f;
                }
            }
        }
        else
        {
            m_Score.param = score.ToString();
            // A rank of -1 is shown as "--".
            m_Rank.text = rank == -1 ? "--" : rank.ToString();
        }

        m_StarRoot.SetActive(nLevel < 7);
        m_ScoreRoot.SetActive(nLevel >= 7);
    }
}
