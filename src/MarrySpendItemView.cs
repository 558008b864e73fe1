/*
 * Prompt that offers to buy the love-book item: Start shows the diamond price from GlobalManager,
 * and Spend either reports that the player has too few diamonds or raises MARRIAGE_BUYLOVELETTER.
 */
using UnityEngine;

public class MarrySpendItemView : BaseView {

    /// <summary>
    /// 提示文字
    /// </summary>
    public UILabel lblInfo;
  

    void Start()
    {
        lblInfo.text = lblInfo.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.MARRY_REQUEST_BUYLOVELETTER],
            Singleton<GlobalManager>.instance.Buy_LoveBook_Diamond.ToString());
    }

    void Spend()
    {

        // A balance equal to the price is enough; only a smaller balance closes this panel and
        // shows the shortage tip.
        if (DataShortcut.GetMyDatail().M_DiamondCash < Singleton<GlobalManager>.instance.Buy_LoveBook_Diamond)
        {
            ClosePanel();
            PromptDlg.getInstance.initSimple(LanguageKey.MARRY_NOENOUGH_DIAMOND, -250);
            
        }else{

             Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MARRIAGE_BUYLOVELETTER);
        }
       
    }

    void ClosePanel()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MARRIAGE_CLOSEPANEL);
    }
}
