/*
 * A star-result popup filled from static fields that must be set before the object wakes. Awake
 * formats localized strings into the labels and hides parts for the -1 rank. It raises PopUpOpen
 * in Awake and the matching PopUpClose in OnDestroy.
 */
using UnityEngine;

public class PanelStarEft : MonoBehaviour
{
    //增加的星数
    public static int StarAdd = 0;
    /// <summary>
    /// -1 and 9999999 are handled apart from ordinary ranks.
    /// </summary>
    public static int StarRank;
    public static int StarRankAdd;

    public UILabel LabelGetStar;
    public UILabel LabelCurRank;
    public UILabel LabelRankUP;
    public UILabel LabelPer;
    public GameObject GameObjectPer;

    string per;

    void Awake()
    {
        //得到的星數
        LabelGetStar.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.STAR_UP_1], StarAdd);

        // True for every rank except -1, 9999999 included. Inside this branch, 9999999 is shown as
        // the STAR_UP_5 text.
        if (StarRank != -1 || StarRank == 9999999)
        {
            //現在星級
            LabelCurRank.text = string.Format(
                UserMgr.getInstance.languageReader[LanguageKey.STAR_UP_2],
                StarRank == -1 || StarRank == 9999999 ? UserMgr.getInstance.languageReader[LanguageKey.STAR_UP_5] : StarRank.ToString());


            //上升的星級
            LabelRankUP.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.STAR_UP_3],
                Mathf.Abs(StarRankAdd) == 0 ? UserMgr.getInstance.languageReader[LanguageKey.STAR_UP_6] : Mathf.Abs(StarRankAdd).ToString());

            // The beat value comes from the rank's entry, with "0.01" used when there is none.
            // GameObjectPer is then hidden when the entry is missing.
            LabelPer.text = string.Format(
                UserMgr.getInstance.languageReader[LanguageKey.STAR_UP_4],
                Singleton<StarLevelManager>.instance[StarRank] != null ? Singleton<StarLevelManager>.instance[StarRank].beat : "0.01");

            GameObjectPer.SetActive(Singleton<StarLevelManager>.instance[StarRank] != null);
        }
        else
        {
            // When the rank is -1, the rank rows are hidden if present.
            if (transform.Find("1234/2") != null)
                transform.Find("1234/2").gameObject.SetActive(false);
            if (transform.Find("1234/3") != null)
                transform.Find("1234/3").gameObject.SetActive(false);
            GameObjectPer.SetActive(false);
        }
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.TriggerEvent(GlobleEvent.PopUpOpen);
    }

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.TriggerEvent(GlobleEvent.PopUpClose);
    }
}
