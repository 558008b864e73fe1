/*
 * Dialog for redeeming exchange codes and claiming VIP rewards. Start asks the server for VIP info
 * and shows the UCVIP section only when the platform name is "UC". The info reply updates the
 * player's membership level and UC VIP value, then sets each reward button's label, collider and
 * popup. Claiming a reward sends the claim plus fresh VIP-info and mail-count requests and
 * disables the button, and the reward and exchange replies show their outcome through PromptDlg.
 * Each reply handler clears the message first and then pops its fields strictly in sequence.
 */
using UnityEngine;
using System;

public class ExchangeDialog : EventBehaviour
{
    #region inspector field
    public GameObject UCVIP;

    public GameObject XWVIP;

    public Transform XWVIPButton;
    public Transform XWVIPPopUp;

    public Transform UCVIPButton;
    public Transform UCVIPPopUp;

    #endregion

    #region fields
    /// <summary>
    /// Must hold the code before OnXGGetTypePrizeReq is called; it is sent after a leading 0 byte.
    /// </summary>
    [HideInInspector]
    public string exchangeCode;
    public UILabel VIPTitle;
    
    #endregion

    #region UnityEvent

    public void Start()
    {
        Singleton<ClientSocket>.instance.SendMessage((int)MajorProtocol.VIP, (int)VipProtocol.GET_VIP_INFO_REQ);
        if (Singleton<Platform>.instance.platform.platformName == "UC")
        {
            UCVIP.SetActive(true);
        }
        else
        {
            UCVIP.SetActive(false);
        }
    }
    
    #endregion

    #region Function

    public void OnXGGetTypePrizeReq()
    {
        Singleton<ClientSocket>.instance.SendMessage(
            (int)MajorProtocol.ROOM,
            (int)RoomProtocol.EXCHANGE_REQ,
            (byte)0,
            exchangeCode);

    }

    public void OnXGGetTypePrizeAck(Message message)
    {
        message.Clear();

        byte exchange_type = 0;
        Int32 result = 0;

        message.Pop(ref exchange_type).Pop(ref result);

        // Six prompts indexed by result; only entry 0 takes the redeemed item's name as a format
        // argument.
        string[] prompt_msgs = new string[] 
        {
            UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_NOTICE_1],
            UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_NOTICE_2],
            UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_NOTICE_3],
            UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_NOTICE_4],
            UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_NOTICE_5],
            UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_NOTICE_6]
        };

        if (result == 0)
        {
            Int32 price = 0;
            Int32 itemCode = 0;
            Int32 couponCount = 0;
            Int32 type = 0;

            // On success four more ints follow; only itemCode is used, but all four pops are
            // needed to keep the read position.
            message.Pop(ref price).Pop(ref itemCode).Pop(ref couponCount).Pop(ref type);

            ItemInformationManager.ItemInformation info = Singleton<ItemInformationManager>.instance[itemCode];

            if (info != null)
            {
                prompt_msgs[0] = string.Format(prompt_msgs[0], info.itemName);
            }
            
            // Requests the prop mail list again after a successful exchange.
            Singleton<ClientSocket>.instance.SendMessage(
                (int)MajorProtocol.PROP,
                (int)PropProtocol.XG_PROP_MAIL_LIST_REQ);
        }

       
        // Out-of-range results are clamped into the table: result 9 shows entry 5, and a negative
        // result shows entry 0.
        PromptDlg.getInstance.init(prompt_msgs[Mathf.Clamp(result, 0, prompt_msgs.Length - 1)], new Vector3(0f, 90f, -250f), this.gameObject, 0, 0, null, null, Int32.MaxValue, false);
    }

    #region VIP

    public void GET_VIP_INFO_ACK(Message msg)
    {
        msg.Clear();

        byte level = 0;
        int exp = 0;
        string reward = string.Empty;
        byte isReward = 0;
        byte rewardAttrCount = 0;
        int attribute = 0;
        int count = 0;
        int attributeType = 0;
        byte UCReward = 0;
        byte vipType = 0;
        byte nextUCReward = 0;
        byte levelUCRewardAttrCount = 0;
        byte nextLevelUCRewardAttrCount = 0;
        



        // The reply reads level, exp, reward text, isReward and a count of attribute triples, then
        // UCReward, vipType, nextUCReward and two more counted triple lists.
        msg.Pop(ref level).Pop(ref exp).Pop(ref reward).Pop(ref isReward).Pop(ref rewardAttrCount);

        DataShortcut.GetMyDetail().SetMemberLevel(level);
        // The triples are popped only to step past them; their values are overwritten and never
        // used.
        for (int a = 0; a < rewardAttrCount; a++)
        {
            msg.Pop(ref attribute).Pop(ref count).Pop(ref attributeType);
        }

        msg.Pop(ref UCReward).Pop(ref vipType).Pop(ref nextUCReward).Pop(ref levelUCRewardAttrCount);
        // vipType 0 sets UC VIP to 0; otherwise a UCReward of 1 or 2 is copied, and any other
        // UCReward leaves the stored value unchanged.
        if (vipType == 0)
        {
            DataShortcut.GetMyDetail().SetUCVip(0);
        }
        else if (UCReward == 1)
        {
            DataShortcut.GetMyDetail().SetUCVip(1);
        }
        else if (UCReward == 2)
        {
            DataShortcut.GetMyDetail().SetUCVip(2);
        }
        for (int i = 0; i < levelUCRewardAttrCount; i++)
        {
            msg.Pop(ref attribute).Pop(ref count).Pop(ref attributeType);
        }
        msg.Pop(ref nextLevelUCRewardAttrCount);
        for (int i = 0; i < nextLevelUCRewardAttrCount; i++)
        {
            msg.Pop(ref attribute).Pop(ref count).Pop(ref attributeType);
        }


        // Membership 0 hides the button and shows the popup; isReward 0 shows a disabled button
        // with TIP2; isReward 1 shows an enabled button with TIP1. Any other isReward leaves the
        // button as it was.
        if (DataShortcut.GetMyDetail().M_Membership == 0)
        {
        
            XWVIPButton.Find("Label").GetComponent<UILabel>().text = UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_BUTTON_TIP1];
            XWVIPButton.GetComponent<BoxCollider>().enabled = false;

            XWVIPPopUp.gameObject.SetActive(true);
            XWVIPButton.gameObject.SetActive(false);

        }
        else if (isReward == 0)
        {
            XWVIPButton.Find("Label").GetComponent<UILabel>().text = UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_BUTTON_TIP2];
            XWVIPButton.GetComponent<BoxCollider>().enabled = false;

            XWVIPPopUp.gameObject.SetActive(false);
            XWVIPButton.gameObject.SetActive(true);
        }
        else if (isReward == 1)
        {
            XWVIPButton.Find("Label").GetComponent<UILabel>().text = UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_BUTTON_TIP1];
            XWVIPButton.GetComponent<BoxCollider>().enabled = true;

            XWVIPPopUp.gameObject.SetActive(false);
            XWVIPButton.gameObject.SetActive(true);
        }

        // Same scheme for the UC button, keyed on vipType and then nextUCReward.
        if (vipType == 0)
        {
            UCVIPButton.Find("Label").GetComponent<UILabel>().text = UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_BUTTON_TIP2];
            UCVIPButton.GetComponent<BoxCollider>().enabled = false;

            UCVIPPopUp.gameObject.SetActive(true);
            UCVIPButton.gameObject.SetActive(false);
            
        }
        else if (nextUCReward == 0)
        {
            UCVIPButton.Find("Label").GetComponent<UILabel>().text = UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_BUTTON_TIP2];
            UCVIPButton.GetComponent<BoxCollider>().enabled = false;

            UCVIPPopUp.gameObject.SetActive(false);
            UCVIPButton.gameObject.SetActive(true);
        }
        else if (nextUCReward == 1)
        {
            UCVIPButton.Find("Label").GetComponent<UILabel>().text = UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_BUTTON_TIP1];
            UCVIPButton.GetComponent<BoxCollider>().enabled = true;

            UCVIPPopUp.gameObject.SetActive(false);
            UCVIPButton.gameObject.SetActive(true);
        }

        // Levels outside 1 to 4 leave the title text unchanged.
        switch (level)
        {
            case 1:
                VIPTitle.text = UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_VIP_TITLE_1];
                break;
            case 2:
                VIPTitle.text = UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_VIP_TITLE_2];
                break;
            case 3:
                VIPTitle.text = UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_VIP_TITLE_3];
                break;
            case 4:
                VIPTitle.text = UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_VIP_TITLE_4];
                break;
        }

        
    }

    public void lingquXW()
    {
        Singleton<ClientSocket>.instance.SendMessage(
            (int)MajorProtocol.VIP,
            (int)VipProtocol.GET_VIP_REWARD_REQ);
        Singleton<ClientSocket>.instance.SendMessage((int)MajorProtocol.VIP, (int)VipProtocol.GET_VIP_INFO_REQ);
        Singleton<ClientSocket>.instance.SendMessage((int)MajorProtocol.MAIL, (int)MailProtocol.MAIL_READ_NUM_REQ);
        // The collider is disabled at once so repeated clicks do not send duplicate claims; the
        // VIP-info reply can enable it again.
        XWVIPButton.GetComponent<BoxCollider>().enabled = false;
    }

    public void lingquUCPop()
    {
        // Only sets byVIPSelect to 1 on UserMgr; the claim itself is sent by lingquUC.
        UserMgr.getInstance.byVIPSelect = 1;
    }

    public void lingquUC()
    {
        // Sends the stored UC VIP value as the claim argument.
        Singleton<ClientSocket>.instance.SendMessage(
            (int)MajorProtocol.VIP,
            (int)VipProtocol.GET_UC_VIP_REWARD_REQ,
            DataShortcut.GetMyDetail().GetUCVip());
        Singleton<ClientSocket>.instance.SendMessage((int)MajorProtocol.VIP, (int)VipProtocol.GET_VIP_INFO_REQ);
        Singleton<ClientSocket>.instance.SendMessage((int)MajorProtocol.MAIL, (int)MailProtocol.MAIL_READ_NUM_REQ);
        UCVIPButton.GetComponent<BoxCollider>().enabled = false;
    }

    public void GET_VIP_REWARD_ACK(Message message)
    {
        message.Clear();

        byte isReward = 0;

        message.Pop(ref isReward);

        // isReward values other than 0 to 2 show no prompt.
        switch (isReward)
        {
            case 0:
                // On success the gift name comes from VIPManager.nGifts indexed by the current
                // membership, and the button label then switches to TIP2.
                PromptDlg.getInstance.init(string.Format(UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_REWARD_TIP1], Singleton<ItemInformationManager>.instance[Singleton<VIPManager>.instance.nGifts[DataShortcut.GetMyDetail().M_Membership]].itemName), new Vector3(0f, 90f, -250f), this.gameObject, 0, 0, null, null, Int32.MaxValue, false);
                XWVIPButton.Find("Label").GetComponent<UILabel>().text = UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_BUTTON_TIP2];
                break;
            case 1:
                PromptDlg.getInstance.init(UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_REWARD_TIP2], new Vector3(0f, 90f, -250f), this.gameObject, 0, 0, null, null, Int32.MaxValue, false);
                break;
            case 2:
                PromptDlg.getInstance.init(UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_REWARD_TIP3], new Vector3(0f, 90f, -250f), this.gameObject, 0, 0, null, null, Int32.MaxValue, false);
                break;
        }
    }

    public void GET_UC_VIP_REWARD_ACK(Message message)
    {
        message.Clear();

        byte UCType = 0;
        byte isReward = 0;

        // UCType is read only to reach isReward.
        message.Pop(ref UCType).Pop(ref isReward);

        switch (isReward)
        {
            case 0:
                // Case 0 appends the name of a fixed item code to the TIP1 text rather than
                // formatting it in; values above 4 show nothing.
                PromptDlg.getInstance.init(UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_REWARD_TIP1] + Singleton<ItemInformationManager>.instance[210012].itemName, new Vector3(0f, 90f, -250f), this.gameObject, 0, 0, null, null, Int32.MaxValue, false);
                UCVIPButton.Find("Label").GetComponent<UILabel>().text = UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_BUTTON_TIP2];
                break;
            case 1:
                PromptDlg.getInstance.init(UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_REWARD_UC_TIP1], new Vector3(0f, 90f, -250f), this.gameObject, 0, 0, null, null, Int32.MaxValue, false);
                break;
            case 2:
                PromptDlg.getInstance.init(UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_REWARD_UC_TIP2], new Vector3(0f, 90f, -250f), this.gameObject, 0, 0, null, null, Int32.MaxValue, false);
                break;
            case 3:
                PromptDlg.getInstance.init(UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_REWARD_UC_TIP3], new Vector3(0f, 90f, -250f), this.gameObject, 0, 0, null, null, Int32.MaxValue, false);
                break;
            case 4:
                PromptDlg.getInstance.init(UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_REWARD_UC_TIP4], new Vector3(0f, 90f, -250f), this.gameObject, 0, 0, null, null, Int32.MaxValue, false);
                break;
        }
    }
    #endregion

    #endregion
}
