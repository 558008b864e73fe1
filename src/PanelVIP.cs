/*
 * Drives the VIP membership panel: it shows the player's name and balances, lets the player pick
 * one of four tiers, and starts a tier purchase through the store. Start sends server requests,
 * and GET_VIP_INFO_ACK reads the reply in a fixed field order, stores the membership and UC VIP
 * level, and sets the platform reward buttons. The tier checkbox callbacks route into checkVIP,
 * which records VIPSelect; TopUp, OpenSDK and Recharge later subtract one from it to index the
 * price, product and name arrays. OpenSDK sets _purchase and shows PanelWaiting, and the purchase
 * callbacks and pay acks clear both. OnApplicationPause toggles the waiting panel only while a
 * purchase is pending.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using LitJson;
using UnityEngine;

public class PanelVIP : EventBehaviour
{
	/// <summary>
	/// Five localized names read when the component is created; Recharge indexes this array with
	/// VIPSelect itself, not VIPSelect - 1, so tiers 1–4 map to elements 1–4.
	/// </summary>
	private string[] strVIPName = new string[] {
		UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_NAME1],
		UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_NAME2],
		UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_NAME3],
		UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_NAME4],
		UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_NAME5],
	};

    public UILabel Labellimit;
    public UILabel LabelPrice;
    public Transform ToPupbutton;
	public GameObject PanelWMVIP;
    public GameObject PanelUCVIP;
    public GameObject CheckboxUC;
    public GameObject CheckboxDiamondMember;
    public PopupClose popupClose;
    /// <summary>
    /// Tier chosen by checkVIP (1–4); it stays zero until a tier checkbox activates.
    /// </summary>
    private int VIPSelect;
    /// <summary>
    /// Days of membership left, popped from the VIP info reply; it feeds Labellimit and the upgrade
    /// estimate in TopUp.
    /// </summary>
    private int nleftDay;
	/// <summary>
	/// Copies byPrice[1..4] when the component is created, so nVIPPrice[k - 1] is tier k's price;
	/// later changes to byPrice are not seen here, although checkVIP reads byPrice directly.
	/// </summary>
	private	int[]		nVIPPrice  =new	int[]{ Singleton<VIPManager>.instance.byPrice[1], Singleton<VIPManager>.instance.byPrice[2], Singleton<VIPManager>.instance.byPrice[3], Singleton<VIPManager>.instance.byPrice[4]};
    public GameObject PanelWaiting;

    public UILabel LabelNameUC;
    public UISprite SpriteUCVIP;
    public UIButton ButtonZS;
    public UIButton ButtonSC;
	public UIButton TopUpButtonUC;
    public UIDraggablePanel DraggablePanel;
    public UIDraggablePanel DraggableUCPanel;
	private	int			nSCItem		=210013;
	private	int			nZSItem		=210013;

    public UILabel LabelGlod;
    public UILabel LabelCoin;
    public UILabel LabelName;
    public UISprite SpritePlatform;
    public UILabel LabelPlatformname;

    public UISpriteAnimation VIPAnimation;

    public GameObject[] PanelReward;

    string[] productIdentifiers = new string[3]{"se.melbetra.3usd.mc", "se.melbetra.20usd.mc", "se.melbetra.30usd.mc"};
    /// <summary>
    /// Set by OpenSDK and cleared by every purchase callback and pay ack; OnApplicationPause does
    /// nothing unless it is set.
    /// </summary>
    private bool _purchase;

    void Start()
    {
        // checkbox on.
        Transform checkbox = transform.Find("Checkbox" + DataShortcut.GetMyDetail().M_Membership.ToString());
        // Looks for a child named "Checkbox" plus the membership, e.g. membership 2 gives
        // "Checkbox2", and clicks it so the current tier starts selected; if no such child exists,
        // nothing is selected.
        if (checkbox != null)
        {
            checkbox.SendMessage("OnClick");
        }
        // Subscribes the recharge success and error handlers so purchase results clear the waiting
        // state; OnDestroy removes the same two, and the pairs must stay matched so a destroyed
        // panel is not called back.
        Singleton<ClientSocket>.instance.SendMessage(4800, 0);
        PlatformListener.OnRechargeSuccessHandler += purchaseSuccessful;
        PlatformListener.OnRechargeErrorHandler += purchaseFailed;

        // Header labels take the cached player detail at start; the reply handlers below do not
        // refresh them.
        LabelName.text = DataShortcut.GetMyDatail().M_NickName;
		LabelNameUC.text = DataShortcut.GetMyDatail().M_NickName;
		LabelGlod.text = DataShortcut.GetMyDatail().M_GoldCash.ToString();

        LabelCoin.text = DataShortcut.GetMyDatail().M_DiamondCash.ToString();

        // The animation frame prefix follows the membership, e.g. membership 3 gives "vip3".
        VIPAnimation.namePrefix = "vip" + DataShortcut.GetMyDetail().M_Membership.ToString();

        Singleton<ClientSocket>.instance.SendMessage(5000, 74);

        // The UC tab checkbox is shown only when the platform name is exactly "UC".
        if (Singleton<Platform>.instance.platform.platformName != "UC")
        {
            CheckboxUC.SetActive(false);
        }
        else
        {
            CheckboxUC.SetActive(true);
        }
    }

    private void OnXGAppStorePayAck(Message message)
    {
        message.Clear();
        int result = 0;
        message.Pop(ref result);
        // Results 0, 1 and 2 each show their own tip, and result 0 also sends message 700/113; any
        // other result shows no prompt but still ends the waiting state below.
        switch (result)
        {
            case 0:
                // success.
				Singleton<ClientSocket>.instance.SendMessage(700, 113);
                PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_XG_APP_STORE_PAY_ACK_TIP1],
				                                 -250f);
                break;
            case 1:
                PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_XG_APP_STORE_PAY_ACK_TIP2],
				                                 -250f);
                break;
            case 2:
                PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_XG_APP_STORE_PAY_ACK_TIP3],
				                                 -250f);
                break;
        }

        _purchase = false;
        PanelWaiting.SetActive(false);
    }

    private void OnXGAppStorePayOKAck(Message message)
    {        
        // Ends the pending purchase without a prompt.
        _purchase = false;
        PanelWaiting.SetActive(false);
    }

    private void purchaseFailed(string error)
    {
        // The failure, cancel and success callbacks only reset the waiting state; none of them
        // shows a prompt.
        _purchase = false;
        PanelWaiting.SetActive(false);
    }

    private void purchaseCancelled(string error)
    {
        _purchase = false;
        PanelWaiting.SetActive(false);
    }

    private void purchaseSuccessful(string json)
    {
        _purchase = false;
        PanelWaiting.SetActive(false);
    }

    void OnDestroy()
    {
        PlatformListener.OnRechargeSuccessHandler -= purchaseSuccessful;
        PlatformListener.OnRechargeErrorHandler -= purchaseFailed;
    }

    /// <summary>
    /// Reads the reply strictly in order: membership, days left, start time, platform count, reward
    /// count and reward triples, then platform type, platform membership, UC membership, and three
    /// further counted blocks. Reward triples are popped into the same locals and discarded, but
    /// they must still be popped to reach the later fields, so this order has to match the sender's
    /// layout exactly.
    /// </summary>
    private void GET_VIP_INFO_ACK(Message msg)
    {
        msg.Clear();
        byte membership = 0;
        string staratTime = string.Empty;
        byte platformNum = 0;
        byte rewardNum = 0;
        int goods = 0;
        int goodsnum = 0;
        int isShow = 0;
        byte platformtype = 0;
        byte platformMembership = 0;
        byte UCNum = 0;
        byte ucMembership = 0;
        byte XM91Num = 0;
        byte Num91 = 0;
        msg.Pop(ref membership).Pop(ref nleftDay).Pop(ref staratTime).Pop(ref platformNum).Pop(ref rewardNum);
        DataShortcut.GetMyDetail().SetMemberLevel(membership);
        for (int i = 0; i < rewardNum; i++)
        {
            msg.Pop(ref goods).Pop(ref goodsnum).Pop(ref isShow);
        }

        msg.Pop(ref platformtype).Pop(ref platformMembership).Pop(ref ucMembership).Pop(ref UCNum);
        // UC VIP level becomes 0 when the platform membership is 0, otherwise the platform type (1
        // or 2); any other type leaves the stored level unchanged.
        if (platformMembership == 0)
        {
            DataShortcut.GetMyDetail().SetUCVip(0);
        }
        else if (platformtype == 1)
        {
            DataShortcut.GetMyDetail().SetUCVip(1);
        }
        else if (platformtype == 2)
        {
            DataShortcut.GetMyDetail().SetUCVip(2);
        }
        // UCNum is reused as the count for each of the remaining blocks; it is overwritten before
        // each loop.
        for (int i = 0; i < UCNum; i++)
        {
            msg.Pop(ref goods).Pop(ref goodsnum).Pop(ref isShow);
        }

        // XM91Num and Num91 act as flags: a value of 1 enables ButtonSC or ButtonZS respectively,
        // but only inside the platformMembership == 1 branch.
        msg.Pop(ref XM91Num).Pop(ref UCNum);

        for (int i = 0; i < UCNum; i++)
        {
            msg.Pop(ref goods).Pop(ref goodsnum).Pop(ref isShow);
        }

        msg.Pop(ref Num91).Pop(ref UCNum);
        for (int i = 0; i < UCNum; i++)
        {
            msg.Pop(ref goods).Pop(ref goodsnum).Pop(ref isShow);
        }

        // The platform sprite and name are set only for types 1 and 2; other types keep whatever
        // the panel already shows.
        if (platformtype == 1)
        {
            SpritePlatform.spriteName = "vvvv2";
            LabelPlatformname.text = UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_GET_VIP_INFO_ACK_TIP1];
        }
        else if (platformtype == 2)
        {
            SpritePlatform.spriteName = "360v2";
            LabelPlatformname.text = UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_GET_VIP_INFO_ACK_TIP2];
        }

        // The reward buttons assume child 0 is the background sprite and child 1 is the label.
        // With platform membership 1, each button is enabled by its flag; otherwise both are
        // grayed and disabled. The UC top-up button stays enabled in both branches and only its
        // label differs.
        if (platformMembership == 1)
        {
            SpriteUCVIP.spriteName = "UCVIP";
            TopUpButtonUC.transform.GetChild(1).GetComponent<UILabel>().text = UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_GET_VIP_INFO_ACK_TIP3];
            TopUpButtonUC.GetComponent<BoxCollider>().enabled = true;
            if (XM91Num == 1)
            {
                ButtonSC.transform.GetChild(1).GetComponent<UILabel>().text = UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_GET_VIP_INFO_ACK_TIP4];
                ButtonSC.transform.GetChild(0).GetComponent<UISlicedSprite>().spriteName = "bt小";
                ButtonSC.GetComponent<BoxCollider>().enabled = true;
            }
            else
            {
                ButtonSC.transform.GetChild(1).GetComponent<UILabel>().text = UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_GET_VIP_INFO_ACK_TIP4];
                ButtonSC.transform.GetChild(0).GetComponent<UISlicedSprite>().spriteName = "灰色按钮";
                ButtonSC.GetComponent<BoxCollider>().enabled = false;
            }

            if (Num91 == 1)
            {
                ButtonZS.transform.GetChild(1).GetComponent<UILabel>().text = UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_GET_VIP_INFO_ACK_TIP4];
                ButtonZS.transform.GetChild(0).GetComponent<UISlicedSprite>().spriteName = "bt小";
                ButtonZS.GetComponent<BoxCollider>().enabled = true;
            }
            else
            {
                ButtonZS.transform.GetChild(1).GetComponent<UILabel>().text = UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_GET_VIP_INFO_ACK_TIP4];
                ButtonZS.transform.GetChild(0).GetComponent<UISlicedSprite>().spriteName = "灰色按钮";
                ButtonZS.GetComponent<BoxCollider>().enabled = false;
            }
        }
        else
        {
            SpriteUCVIP.spriteName = "UCVIPGray";
            TopUpButtonUC.transform.GetChild(1).GetComponent<UILabel>().text = UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_GET_VIP_INFO_ACK_TIP5];
            TopUpButtonUC.GetComponent<BoxCollider>().enabled = true;
            ButtonZS.transform.GetChild(1).GetComponent<UILabel>().text = UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_GET_VIP_INFO_ACK_TIP4];
            ButtonZS.transform.GetChild(0).GetComponent<UISlicedSprite>().spriteName = "灰色按钮";
            ButtonZS.GetComponent<BoxCollider>().enabled = false;
            ButtonSC.transform.GetChild(1).GetComponent<UILabel>().text = UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_GET_VIP_INFO_ACK_TIP4];
            ButtonSC.transform.GetChild(0).GetComponent<UISlicedSprite>().spriteName = "灰色按钮";
            ButtonSC.GetComponent<BoxCollider>().enabled = false;
        }

        // Clicks the tier checkbox under "VIP/" that matches the membership read after
        // SetMemberLevel, so the selected tier follows the server's answer.
        Transform checkBox = transform.Find("VIP/Checkbox" + DataShortcut.GetMyDetail().M_Membership.ToString());
        if (checkBox != null)
        {
            checkBox.SendMessage("OnClick");
        }

        // For example, membership 2 with nleftDay 15 shows "15" followed by the TIP6 text;
        // non-members get an empty label.
        if (membership != 0)
        {
            Labellimit.text = nleftDay + UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_GET_VIP_INFO_ACK_TIP6];
        }
        else
        {
            Labellimit.text = string.Empty;
        }

        // byVIPSelect == 1 is a one-shot request to open the UC tab: it is reset to 0 first, then
        // CheckboxUC is clicked.
        if (UserMgr.getInstance.byVIPSelect == 1)
        {
            UserMgr.getInstance.byVIPSelect = 0;
            CheckboxUC.SendMessage("OnClick");
        }
    }

    void OnActivate1(bool isActivete)
    {
        // Each OnActivateN handler acts only on activation (true), so deselecting a checkbox does
        // nothing; it passes its fixed tier to checkVIP.
        if (isActivete)
        {
            checkVIP(1);// 初级
        }
    }
    void OnActivate2(bool isActivete)
    {
        if (isActivete)
        {
            checkVIP(2);// 中级
        }
    }
    void OnActivate3(bool isActivete)
    {
        if (isActivete)
        {
            checkVIP(3);// 高级
        }
    }
    void OnActivate4(bool isActivete)
    {
        if (isActivete)
        {
            checkVIP(4);// 豪华
        }
    }
    void OnActivateVIP(bool isActivete)
    {
        if (isActivete)
        {
			PanelWMVIP.SetActive(true);
            PanelUCVIP.SetActive(false);
            // Restores the VIPType that OnActivateUC saved before it forced the type to 4.
            Singleton<VIPDesMananger>.instance.VIPType = Singleton<VIPDesMananger>.instance.VIPOldType;
        }
    }

    void OnActivateUC(bool isActivete)
    {
        if (isActivete)
        {
			PanelWMVIP.SetActive(false);
            PanelUCVIP.SetActive(true);
            // The current VIPType must be saved before it is overwritten with 4, so returning to
            // the VIP tab can restore it.
            Singleton<VIPDesMananger>.instance.VIPOldType = Singleton<VIPDesMananger>.instance.VIPType;
            Singleton<VIPDesMananger>.instance.VIPType = 4;

            DraggableUCPanel.ResetPosition();
        }
    }
	
	void	checkVIP(int index)
	{
        // index must be 1–4, because it indexes PanelReward[index - 1] and byPrice[index]; only
        // the selected tier's reward panel stays visible.
        PanelReward[0].SetActive(false);
        PanelReward[1].SetActive(false);
        PanelReward[2].SetActive(false);
        PanelReward[3].SetActive(false);
        PanelReward[index - 1].SetActive(true);

        VIPSelect = index;
        // VIPType is the zero-based tier, so tier 4 gives 3, which TopUp treats as having nothing
        // to buy.
        Singleton<VIPDesMananger>.instance.VIPType = index - 1;
        int myLevel = DataShortcut.GetMyDetail().M_Membership;

        // byPrice is stored in hundredths: 3000 is shown as "30" followed by the VIP_PRICE text. A
        // price of -1 marks an unpriced tier, which clears the price and uses the TIP8 label.
        if (Singleton<VIPManager>.instance.byPrice[index] != -1)
        {
            float despric = Singleton<VIPManager>.instance.byPrice[index] / 100f;
            LabelPrice.text = despric.ToString() + UserMgr.getInstance.languageReader[LanguageKey.VIP_PRICE];
            // The button stays enabled in every branch; only the label changes. Non-members and a
            // tier below their own get TIP5, the same tier gets TIP3, and a higher tier gets TIP7.
            if (myLevel == 0)
            {
                ToPupbutton.GetComponent<BoxCollider>().enabled = true;
                ToPupbutton.Find("Label").GetComponent<UILabel>().text = UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_GET_VIP_INFO_ACK_TIP5];
            }
            else if (myLevel == index)
            {
                ToPupbutton.GetComponent<BoxCollider>().enabled = true;
                ToPupbutton.Find("Label").GetComponent<UILabel>().text = UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_GET_VIP_INFO_ACK_TIP3];
            }
            else if (myLevel > index)
            {
                ToPupbutton.GetComponent<BoxCollider>().enabled = true;
                ToPupbutton.Find("Label").GetComponent<UILabel>().text = UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_GET_VIP_INFO_ACK_TIP5];
            }
            else
            {
                ToPupbutton.GetComponent<BoxCollider>().enabled = true;
                ToPupbutton.Find("Label").GetComponent<UILabel>().text = UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_GET_VIP_INFO_ACK_TIP7];
            }
        }
        else
        {
            LabelPrice.text = string.Empty;
            ToPupbutton.Find("Label").GetComponent<UILabel>().text = UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_GET_VIP_INFO_ACK_TIP8];
			ToPupbutton.GetComponent<BoxCollider>().enabled = true;
        }

        DraggablePanel.ResetPosition();
	}

    void TopUp()
    {
        // Purchases are blocked with a prompt while the recharge switch reports closed.
        if (!Singleton<RechargeSwitch>.instance.IsRechargeOpen())
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.PLATFORM_NOT_PAY],
			                                 -250f);
            return;
        }

        // VIPType 3 (tier 4, as set by checkVIP) returns silently without starting a purchase.
        if (Singleton<VIPDesMananger>.instance.VIPType == 3)
        {
            return;        
        }

        // For an upgrade, the notice shows ceil(nleftDay × current price / new price). For
        // example, 30 days left at tier 1 priced 300 and choosing tier 2 priced 2000 gives
        // ceil(4.5) = 5. OpenSDK is passed as the notice callback.
        if (DataShortcut.GetMyDetail().M_Membership != 0 && VIPSelect > DataShortcut.GetMyDetail().M_Membership)
        {
            SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, string.Format(UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_TOP_UP_TOP1], Mathf.CeilToInt(nleftDay * ((float)nVIPPrice[DataShortcut.GetMyDetail().M_Membership - 1] / (float)nVIPPrice[VIPSelect - 1]))), OpenSDK);
        }
        else if (DataShortcut.GetMyDetail().M_Membership > VIPSelect)
        {
            PromptDlg.getInstance.init(UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_TOP_UP_TOP2],
                                      new Vector3(0, 90f, -10f), gameObject, -250, 0);
        }
        else
        {
            OpenSDK();
        }
    }

    void OpenSDK()
    {
        Singleton<LogManager>.instance.DebugLog("On Vip recharge");
        // Tier k buys productIdentifiers[k - 1] and also passes k - 1 to the store call; the array
        // holds three entries.
        StoreKitBinding.purchaseProduct(productIdentifiers[VIPSelect - 1], VIPSelect - 1);
        // The waiting panel and _purchase stay set until a purchase callback or pay ack clears
        // them.
        PanelWaiting.SetActive(true);
        _purchase = true;
    }

    void Recharge()
    {
        // Without authorization, the access token falls back to ModelLocator's refresh token.
        Recharge(null);
    }

    /// <summary>
    /// Authorization entries are copied first, so the fixed keys below overwrite any entry with the
    /// same name, except a passed accessToken, which is kept.
    /// </summary>
    void Recharge(Dictionary<string, object> authorization)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        if (authorization != null)
        {
            foreach (string key in authorization.Keys)
            {
                parameters[key] = authorization[key];
            }
        }

        string strUid = DataShortcut.GetMyDatail().strUserId;
        // uid is the part after the first underscore, e.g. "abc_123" gives "123"; an id with no
        // underscore is used whole.
        int index = strUid.IndexOf("_");
        parameters["uid"] = index == (-1) ? strUid : strUid.Substring(index + 1, strUid.Length - index - 1);
        parameters["userId"] = DataShortcut.GetMyDatail().strUserId;
        parameters["userName"] = DataShortcut.GetMyDatail().M_NickName;
        // coins are ten times the price, e.g. money 600 gives 6000 coins; productId is 7 for tier
        // 1 through 10 for tier 4.
        parameters["coins"] = 10 * nVIPPrice[VIPSelect - 1];
        parameters["money"] = nVIPPrice[VIPSelect - 1];
        parameters["productId"] = 7 + VIPSelect - 1;
        parameters["productName"] = strVIPName[VIPSelect];
        // The extInfo format depends on the platform name: "91" keeps only the host and adds "*1",
        // "4399" turns dots and colons into underscores and adds "_1", "WoGame" adds the user
        // index, and any other platform adds the user id.
        if (Singleton<Platform>.instance.platform.platformName == "91")
        {
            parameters["extInfo"] = ModelLocator.getInstance.strIpPort.Split(':')[0] + "*1";
        }
        else if (Singleton<Platform>.instance.platform.platformName == "4399")
        {
            parameters["extInfo"] = ModelLocator.getInstance.strIpPort.Replace(".", "_").Replace(":", "_") + "_1";
        }
        else if (Singleton<Platform>.instance.platform.platformName == "WoGame")
        {
            parameters["extInfo"] = ModelLocator.getInstance.strIpPort + "*" + DataShortcut.GetMyDatail().userIndex + "*1";
        }
        else
        {
            parameters["extInfo"] = ModelLocator.getInstance.strIpPort + "*" + DataShortcut.GetMyDatail().strUserId + "*1";
        }

        // strIpPort must contain a colon, because info[1] is read as the port.
        string[] info = ModelLocator.getInstance.strIpPort.Split(':');
        parameters["dbAddress"] = info[0];
        parameters["dbPort"] = info[1];
        parameters["rechargeFlag"] = "1";
        parameters["serverName"] = Msg.name;
        parameters["level"] = DataShortcut.GetMyDatail().M_Level;
        parameters["openId"] = ModelLocator.getInstance.openappid;
        // An accessToken passed in authorization, such as the one from OnGWRefreshTokenAck, takes
        // priority over the stored refresh token.
        if (!parameters.ContainsKey("accessToken"))
        {
            parameters["accessToken"] = ModelLocator.getInstance.refreshToken;
        }
        parameters["notify_ip"] = Singleton<ServerManager>.instance.GetNotifyAddress();

        // The amount is recorded and reported with 5000/66 before the platform recharge is invoked
        // with the parameters as JSON.
        UserMgr.getInstance.rechargeMoney = nVIPPrice[VIPSelect - 1];
        Singleton<ClientSocket>.instance.SendMessage(5000, 66, (int)parameters["money"]);

        Singleton<Platform>.instance.platform.recharge(JsonMapper.ToJson(parameters));
        Singleton<ClientSocket>.instance.background = true;

        // 激活下当前onclick.
        popupClose.SendMessage("OnClick");

		//客户端提前统计好相应VIP商品的充值金额，以应对充值强制退出情况
		Singleton<ClientSocket>.instance.SendMessage(5000, 76, (int)parameters["money"]);
	}

    private void OnGWRefreshTokenAck(Message message)
    {
        message.Clear();
        int result = 0;
        message.Pop(ref result);
        if (result == 0)
        {
            string token = string.Empty;
            // The access token is popped first, then the new refresh token goes straight into
            // ModelLocator, so the order of these pops matters.
            message.Pop(ref token).Pop(ref ModelLocator.getInstance.refreshToken);

            Dictionary<string, object> authorization = new Dictionary<string, object>();
            authorization["accessToken"] = token;
            // Recharge keeps this accessToken instead of the default refresh token.
            Recharge(authorization);
        }
        else
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_GW_REFRESH_TOKEN_ACK_TIP],
			                                 -250f);
        }
    }
    private void OnXGPayOrderCheckAck(Message message)
    {
        message.Clear();
        int result = 0;
        message.Pop(ref result);
        if (result == 0)
        {
            string order = string.Empty;
            string signature = string.Empty;
            message.Pop(ref order).Pop(ref signature);

            // order, signature and subtime are not among Recharge's fixed keys, so they reach the
            // JSON unchanged.
            Dictionary<string, object> authorization = new Dictionary<string, object>();
            authorization["order"] = order;
            authorization["signature"] = signature;
            authorization["subtime"] = signature;
            Recharge(authorization);
        }
        else
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_XG_PAY_ORDER_CHECK_ACK_TIP],
			                                 -250f);
        }
    }
    
    void enterUCVIP()
    {
        // The popup closes first; the "enterVIP" method is invoked only on the "UC" platform,
        // through the AndroidPlatform cast.
        popupClose.SendMessage("OnClick");
        if (Singleton<Platform>.instance.platform.platformName == "UC")
        {
            ((AndroidPlatform)(Singleton<Platform>.instance.platform)).InvokeMethod("enterVIP");
        }
    }
    void OnButtonZSClick()
    {
        // Sends 4800 with 8 and the UC VIP level, then grays and disables the button at once so
        // further clicks cannot resend it; GET_VIP_INFO_ACK is where it is enabled again.
        Singleton<ClientSocket>.instance.SendMessage(4800, 8, DataShortcut.GetMyDetail().GetUCVip());
        ButtonZS.transform.GetChild(1).GetComponent<UILabel>().text = UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_SC_CLICK_TIP];
                ButtonZS.transform.GetChild(0).GetComponent<UISlicedSprite>().spriteName = "灰色按钮";
        ButtonZS.GetComponent<BoxCollider>().enabled = false;
    }
    void OnButtonSCClick()
    {
		// Same pattern as OnButtonZSClick, but with code 12 for ButtonSC.
		Singleton<ClientSocket>.instance.SendMessage(4800, 12, DataShortcut.GetMyDetail().GetUCVip());
        ButtonSC.transform.GetChild(1).GetComponent<UILabel>().text = UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_SC_CLICK_TIP];
        ButtonSC.transform.GetChild(0).GetComponent<UISlicedSprite>().spriteName = "灰色按钮";
        ButtonSC.GetComponent<BoxCollider>().enabled = false;
    }

    private void GET_UC_VIP_SPECIFIC_REWARD_REQ(Message msg)
    {
        msg.Clear();
        byte membership = 0;
        byte flag = 0;
        // membership is popped only to reach flag; flags 0–2 pick a tip, and any other value shows
        // nothing.
        msg.Pop(ref membership).Pop(ref flag);

        switch (flag)
        {
            case 0:
                PromptDlg.getInstance.init(UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_UC_VIP_SPECIFIC_REWARD_REQ_TIP1],
			                           new Vector3(0, 90f, -10f), gameObject, -250, 0);
                break;
            case 1:
                PromptDlg.getInstance.init(UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_UC_VIP_SPECIFIC_REWARD_REQ_TIP2],
			                           new Vector3(0, 90f, -10f), gameObject, -250, 0);
                break;
            case 2:
                PromptDlg.getInstance.init(UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_UC_VIP_SPECIFIC_REWARD_REQ_TIP3],
			                           new Vector3(0, 90f, -10f), gameObject, -250, 0);
                break;
        }
    }

    private void GET_UC_FIRST_PAY_REWARD_ACK(Message msg)
    {
        msg.Clear();
        byte membership = 0;
        byte flag = 0;
        // Same layout as the reward reply above, with flags 0–4 mapped to tips; unlisted flags
        // show nothing.
        msg.Pop(ref membership).Pop(ref flag);

        switch (flag)
        {
            case 0:
                PromptDlg.getInstance.init(UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_UC_FIRST_PAY_REWARD_ACK_TIP1],
			                           new Vector3(0, 90f, -10f), gameObject, -250, 0);
                break;
            case 1:
                PromptDlg.getInstance.init(UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_UC_FIRST_PAY_REWARD_ACK_TIP2],
			                           new Vector3(0, 90f, -10f), gameObject, -250, 0);
                break;
            case 2:
                PromptDlg.getInstance.init(UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_UC_FIRST_PAY_REWARD_ACK_TIP3],
			                           new Vector3(0, 90f, -10f), gameObject, -250, 0);
                break;
            case 3:
                PromptDlg.getInstance.init(UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_UC_FIRST_PAY_REWARD_ACK_TIP4],
			                           new Vector3(0, 90f, -10f), gameObject, -250, 0);
                break;
            case 4:
                PromptDlg.getInstance.init(UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_UC_FIRST_PAY_REWARD_ACK_TIP5],
			                           new Vector3(0, 90f, -10f), gameObject, -250, 0);
                break;
        }
    }

    private void OnAvatarTip()
    {
    }

    private void OnApplicationPause(bool pause)
    {
        if (!_purchase)
        {
            return;
        }
        // While a purchase is pending, the waiting panel hides when the app pauses and reappears
        // on resume.
        PanelWaiting.SetActive(!pause);
    }
}
