/*
 * Runs the energy panel: it shows current energy against the cap for the player's membership entry
 * in VIPNewManager, and handles buying more energy. Start sends request 4800/24, and Update
 * rewrites the label every frame. The three *_ACK methods read server replies: one sets energy and
 * the purchase count, one applies a purchase, and one sets energy alone. OnButtonAdd shows the
 * confirm dialog for the next purchase tier, and OnButtonSure sends the purchase request 4800/20.
 */
using UnityEngine;

public class EnergyLogic : EventBehaviour
{
    public GameObject ConfirmDlg;

    public UILabel label1, label2;

    public UILabel label3;

    public UISlider ProgressBar;

    public UILabel LabelBar;

    public GameObject TipsDlg;

    public string energytips;

    int StrengthAdd = 60;
    

    /// <summary>
    /// Purchases already made; it is set by VIP_GET_ENERGY_VALUE_ACK, raised by each successful
    /// buy, and used to pick the next EnergyInfoManager tier.
    /// </summary>
    int buyTimes = 0;

    void Start()
    {
        Singleton<ClientSocket>.instance.SendMessage(4800, 24);
        energytips = UserMgr.getInstance.languageReader[LanguageKey.ENERGY_TIPS];
    }

    void Update()
    {
        LabelBar.text = UserMgr.getInstance.byEnergy + "/" + Singleton<VIPNewManager>.instance[DataShortcut.GetMyDetail().M_Membership].power;
    }

    /// <summary>
    /// Result 0 applies the purchase, 1 and 2 show their prompts, and other codes show nothing; the
    /// confirm dialog closes in every case.
    /// </summary>
    void VIP_BUY_ENERGY_ACK(Message msg)
    {
        msg.Clear();

        int nResult = 0;
        int energy = 0;
        int diamond = 0;

        msg.Pop(ref nResult);

        if (nResult == 0)
        {
            msg.Pop(ref energy);
            msg.Pop(ref diamond);

            UserMgr.getInstance.byEnergy = energy;
            LabelBar.text = UserMgr.getInstance.byEnergy + "/" + Singleton<VIPNewManager>.instance[DataShortcut.GetMyDetail().M_Membership].power;
            // Float casts avoid integer division. For example, 30 energy with a cap of 60 gives
            // 0.5 rather than 0.
            ProgressBar.sliderValue = (float)UserMgr.getInstance.byEnergy / (float)Singleton<VIPNewManager>.instance[DataShortcut.GetMyDetail().M_Membership].power;//刷新进度条

            // The popped diamond value is the cost, so it is added as a negative amount.
            DataShortcut.GetMyDatail().AddDiamondCash(-diamond);//购买体力值，钻石减少
            buyTimes ++;
            PromptDlg.getInstance.initSimple(LanguageKey.BUYSUCCESS);
        }
        else if (nResult == 1)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.NOTMONEY);
        }
        else if (nResult == 2)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.BEYONDBUYTIMES);
        }

        SetGameObjectActive(ConfirmDlg, false, string.Empty);
    }

    void VIP_GET_ENERGY_ACK(Message msg)
    {
        msg.Clear();

        int nResult = 0;
        int energy = 0;

        msg.Pop(ref nResult);

        // Only result 0 is handled; other codes change nothing and show no prompt.
        if (nResult == 0)
        {
            try
            {
                msg.Pop(ref energy);

                UserMgr.getInstance.byEnergy = energy;
                LabelBar.text = UserMgr.getInstance.byEnergy + "/" + Singleton<VIPNewManager>.instance[DataShortcut.GetMyDetail().M_Membership].power;
                ProgressBar.sliderValue = (float)UserMgr.getInstance.byEnergy / (float)Singleton<VIPNewManager>.instance[DataShortcut.GetMyDetail().M_Membership].power;//刷新进度条
            }
            catch (System.Exception e)
            {
                Singleton<LogManager>.instance.DebugLogError("VIP_GET_ENERGY_ACK: " + e.Message);
            }
        }
    }
    void VIP_GET_ENERGY_VALUE_ACK(Message msg)
    {
        msg.Clear();

        int nResult = 0;
        int energy = 0;

        msg.Pop(ref nResult);

        if (nResult == 0)
        {
            msg.Pop(ref energy);
            // The reply restores the purchase count, so the next-tier lookup in OnButtonAdd stays
            // in step with the server.
            msg.Pop(ref buyTimes);

            UserMgr.getInstance.byEnergy = energy;
            LabelBar.text = UserMgr.getInstance.byEnergy + "/" + Singleton<VIPNewManager>.instance[DataShortcut.GetMyDetail().M_Membership].power;
            ProgressBar.sliderValue = (float)UserMgr.getInstance.byEnergy / (float)Singleton<VIPNewManager>.instance[DataShortcut.GetMyDetail().M_Membership].power;//刷新进度条
        }
        else
        {
            PromptDlg.getInstance.initSimple(LanguageKey.BUYMAX);
        }

    }

    void OnButtonReturn()
    {
        SetGameObjectActive(ConfirmDlg, false, string.Empty);
    }

    void OnButtonAdd()
    {
        
        // Next tier, 1-based. Example: with buyTimes 2 the dialog shows tier 3, but only when the
        // manager holds more than 2 entries.
        int times = buyTimes +1;//当前玩家已经买了几次;
        
        if(Singleton<EnergyInfoManager>.instance.count > buyTimes )
        {
            SetGameObjectActive(ConfirmDlg, true, string.Empty);
            // Sets the dialog's z to 0.1 less than the popup mask's depth, keeping x and y.
            ConfirmDlg.transform.position = new UnityEngine.Vector3(ConfirmDlg.transform.position.x, ConfirmDlg.transform.position.y, PopupMask.instance.depth - 0.1f);
            label1.text = UserMgr.getInstance.languageReader[LanguageKey.ENERGY_LOGIC_BUTTON_ADD_TIP1] + Singleton<EnergyInfoManager>.instance[times].price;
            label2.text = UserMgr.getInstance.languageReader[LanguageKey.ENERGY_LOGIC_BUTTON_ADD_TIP2] + Singleton<EnergyInfoManager>.instance[times].energy;
        }
        else
        {
            PromptDlg.getInstance.initSimple(LanguageKey.BEYONDBUYTIMES);
        }
        
    }


    void OnButtonSure()
    {
        Singleton<ClientSocket>.instance.SendMessage(4800, 20);
    }

    void OnBarTouch()
    {

        if (TipsDlg.activeInHierarchy)
        {
            TipsDlg.SetActive(false);
        }
        else
        {
            TipsDlg.SetActive(true);
        }
    }

    /// <summary>
    /// Adds a UIButtonSound to every UIButton and UIButtonMessage under g, including inactive ones.
    /// Each sound's clip is then set to null so playback relies on audioClipName.
    /// </summary>
    void testUIButtonSound(GameObject g)
    {
        UIButton[] btns = g.GetComponentsInChildren<UIButton>(true);
        foreach (UIButton btn in btns)
        {
            UIButtonSound s = btn.gameObject.GetComponent<UIButtonSound>();
            if (s == null)
            {
                btn.gameObject.AddComponent<UIButtonSound>();
            }
        }


        UIButtonMessage[] btnms = g.GetComponentsInChildren<UIButtonMessage>(true);
        foreach (UIButtonMessage btnm in btnms)
        {
            UIButtonSound s = btnm.gameObject.GetComponent<UIButtonSound>();
            if (s == null)
            {
                btnm.gameObject.AddComponent<UIButtonSound>();
            }
        }
        // 设置所有UIButtonSound(不包含规则外的button)
        UIButtonSound[] sounds = g.GetComponentsInChildren<UIButtonSound>(true);
        foreach (UIButtonSound sound in sounds)
        {
            sound.audioClipName = "buttonclick1";
            sound.audioClip = null;
        }
    }
}
