/*
 * Shows the baby's current name and the rename cost, and on click checks the new name before
 * sending the rename request. If the change count is zero or less, the rename is free and the cash
 * icon is hidden; otherwise it costs babyChangeNamePrice diamonds.
 */
using UnityEngine;

public class BabyChangeName : MonoBehaviour
{
    public UILabel curNameLabel;
    public UIInput input;
    public UILabel costMoney;
    public UISprite mCashSprite;
    /// <summary>
    /// Set when the component is created, before Start runs.
    /// </summary>
    private BabyDetail m_BabyDetail = DataShortcut.M_UserData.GetMyBabyDetail();

    void Start()
    {
        // An empty nickname shows the original-name text instead.
        curNameLabel.text = string.IsNullOrEmpty(m_BabyDetail.M_NickName) ? UserMgr.getInstance.languageReader[LanguageKey.BABYNAME_ORIGINAL] : m_BabyDetail.M_NickName;
        if (m_BabyDetail.GetChangeNameTimes() <= 0)
        {
            costMoney.text = UserMgr.getInstance.languageReader[LanguageKey.BABYNAME_FREE];
            mCashSprite.alpha = 0f;
        }
        else
        {
            costMoney.text = "（" + Singleton<GlobalManager>.instance.babyChangeNamePrice + "   ）";
            mCashSprite.alpha = 1f;
        }
    }
    void OnClickChangeBabyName()
    {
        // Checks run in order: empty name, unchanged name, then funds, and each shows its own
        // prompt and stops.
        if (input.text == string.Empty)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.BABYNAME_NONE, -250);
            return;
        }
        // The check compares against the label, so when no nickname is set, typing the
        // original-name text counts as the same name.
        if (curNameLabel.text == input.text)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.BABYNAME_ITERATIVE, -250);
            return;
        }
        // Only paid renames need funds; for example, with a price of 50 and 30 diamonds the method
        // stops here with a prompt.
        if (m_BabyDetail.GetChangeNameTimes() > 0 && DataShortcut.GetMyDatail().M_DiamondCash < Singleton<GlobalManager>.instance.babyChangeNamePrice)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.LANGUUAGE_KEY_34, -250);
            return;
        }
        if (m_BabyDetail.GetChangeNameTimes() == 0 || DataShortcut.GetMyDatail().M_DiamondCash >= Singleton<GlobalManager>.instance.babyChangeNamePrice)
        {
            if (input.text != string.Empty && curNameLabel.text != input.text)
            {
                // The request sends 1 together with the typed name.
                Singleton<BabyManager>.instance.Baby_ChangeName_Req(1, input.text);
            }
           
        }
    }
}
