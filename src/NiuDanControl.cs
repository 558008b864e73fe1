/*
 * Runs the draw screen. Click events compare the player's gold or diamonds and QuanNum values with
 * the prices in NiuDanData, then either show a refusal prompt or send
 * LOTTERY_GET_NiuDan_EGG_PRIZE_REQ. The prize reply builds a list of animation steps for
 * kg.PlayAnim, together with the button recorded in m_btnAnim at click time. UpdataMoney subtracts
 * the same prices locally, and the info, QuanNum and currency replies refresh the displayed
 * amounts. OnInitView sends STAREFFECT_ACTIVE false and Reset sends it true.
 */
using UnityEngine;
using System.Collections.Generic;

public class NiuDanControl : BaseViewControl<NiuDanView>
{
    /// <summary>
    /// Set true only when a repeat click sends its request; Reset and the first-draw handlers clear
    /// it.
    /// </summary>
    bool m_bAgainClick;
    /// <summary>
    /// Button recorded by the last first-draw click; repeat clicks leave it unchanged, so their
    /// animation reuses it.
    /// </summary>
    NiuDanData.NiuDanBtnAnim m_btnAnim;
    protected override void OnInit() { }

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.NIUDAN_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.NIUDAN_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.NIUDAN_ONCLICKGONE, NIUDAN_ONCLICKGONE);
        AddSingleViewEvent(GameEvent.NIUDAN_ONCLICKGTEN, NIUDAN_ONCLICKGTEN);
        AddSingleViewEvent(GameEvent.NIUDAN_ONCLICKMONE, NIUDAN_ONCLICKMONE);
        AddSingleViewEvent(GameEvent.NIUDAN_ONCLICKMTEN, NIUDAN_ONCLICKMTEN);
        AddSingleViewEvent(GameEvent.NIUDAN_ONCLICKVIP, NIUDAN_ONCLICKVIP);

        AddSingleViewEvent(GameEvent.NIUDAN_ONCLICKONEAGAIN, OnClickOneAgain);
        AddSingleViewEvent(GameEvent.NIUDAN_ONCLICKTENAGAIN, OnClickTenAgain);

        AddSingleViewEvent(GameEvent.NIUDAN_UPDATEMONEY, UpdataMoney);
        AddSingleViewEvent(GameEvent.NIUDAN_MSG_LOTTERY_GET_NiuDan_EGG_PRIZE_ACK, LOTTERY_GET_NiuDan_EGG_PRIZE_ACK);
        AddSingleViewEvent(GameEvent.NIUDAN_MSG_LOTTERY_GET_NiuDan_INFO_ACK, LOTTERY_GET_NiuDan_INFO_ACK);
        AddSingleViewEvent(GameEvent.NIUDAN_MSG_LOTTERY_GET_EGG_QUAN_ACK, LOTTERY_GET_EGG_QUAN_ACK);
        AddSingleViewEvent(GameEvent.XG_GET_NOW_MB_ACK, XG_GET_NOW_MB_ACK);


        // Backpack events are handled on this screen too: the wardrobe click resets avatar data,
        // and the wardrobe reply opens the help popup.
        AddSingleViewEvent(GameEvent.BACKPACK_ONCLICK_HO_WARDROBE, OnClickHOWardRobe);
        AddSingleViewEvent(GameEvent.BACKPACK_MSG_HOWARDROBE_ACK, OnRefreshHelpData);
    }

    public override void Reset()
    {
        m_bAgainClick = false;
        DataShortcut.M_NiuDanData.Reset();

        // Reverses the false that OnInitView sends when the screen opens.
        GameEventControl.instance.TriggerEvent(GameEvent.STAREFFECT_ACTIVE, true);
    }

    protected override void OnInitView(params object[] objs)
    {
        if (kg != null)
        {
            // Both state requests go out on open; their replies arrive as the INFO and EGG_QUAN
            // acks handled below.
            NiuDanMessage.LOTTERY_GET_NiuDan_INFO_REQ();
            NiuDanMessage.LOTTERY_GET_EGG_QUAN_REQ();
            GameEventControl.instance.TriggerEvent(GameEvent.STAREFFECT_ACTIVE, false);
            
        }
    }

    protected override void OnUpdate() { }

    private void NIUDAN_ONCLICKGONE(params object[] objs)
    {
        // Each first-draw event carries type then kind as boxed bytes, which are forwarded
        // unchanged to the request.
        byte niuDanType = (byte)objs[0];
        byte niuDanKind = (byte)objs[1];
        m_bAgainClick = false;
        m_btnAnim = NiuDanData.NiuDanBtnAnim.GOne;

        NiuDanData _NiuDanData = DataShortcut.M_NiuDanData;
        // Refused only when all three conditions hold: no CoinQuanNum left, M_EndGTime above zero
        // and gold below GCash. Example: 0 left, M_EndGTime 12.5, 80 gold and GCash 100 give the
        // prompt; with M_EndGTime 0 the request is sent whatever the gold.
        if (_NiuDanData.CoinQuanNum <= 0 && _NiuDanData.M_EndGTime > 0f && DataShortcut.GetMyDatail().M_GoldCash < _NiuDanData.GCash)
        {
            //提示金币不够
            NoPrize(LanguageKey.NIU_DAN_LOGIC_REQUEST_AGAIN_CALL_BACK_TIP1);
        }
        else
        {
            NiuDanMessage.LOTTERY_GET_NiuDan_EGG_PRIZE_REQ(niuDanType, niuDanKind);
        }
    }

    private void NIUDAN_ONCLICKGTEN(params object[] objs)
    {
        byte niuDanType = (byte)objs[0];
        byte niuDanKind = (byte)objs[1];
        m_bAgainClick = false;
        m_btnAnim = NiuDanData.NiuDanBtnAnim.GTen;
        // Ten draws are checked against nine single prices and ignore QuanNum: with GCash 100, at
        // least 900 gold is needed.
        if (DataShortcut.GetMyDatail().M_GoldCash < DataShortcut.M_NiuDanData.GCash * 9)
        {
            //提示金币不够
            NoPrize(LanguageKey.NIU_DAN_LOGIC_REQUEST_AGAIN_CALL_BACK_TIP1);
        }
        else
        {
            NiuDanMessage.LOTTERY_GET_NiuDan_EGG_PRIZE_REQ(niuDanType, niuDanKind);
        }
    }

    private void NIUDAN_ONCLICKMONE(params object[] objs)
    {
        byte niuDanType = (byte)objs[0];
        byte niuDanKind = (byte)objs[1];
        m_bAgainClick = false;
        m_btnAnim = NiuDanData.NiuDanBtnAnim.MOne;
        NiuDanData _NiuDanData = DataShortcut.M_NiuDanData;
        // Same three-part test as the single gold draw, using DiamondQuanNum, M_EndMTime and
        // MCash.
        if (_NiuDanData.DiamondQuanNum <= 0 && _NiuDanData.M_EndMTime > 0f && DataShortcut.GetMyDatail().M_DiamondCash < _NiuDanData.MCash)
        {
            //钻石不够
            NoPrize(LanguageKey.NIU_DAN_LOGIC_REQUEST_AGAIN_CALL_BACK_TIP2);
        }
        else
        {
            NiuDanMessage.LOTTERY_GET_NiuDan_EGG_PRIZE_REQ(niuDanType, niuDanKind);
        }
    }

    private void NIUDAN_ONCLICKMTEN(params object[] objs)
    {
        byte niuDanType = (byte)objs[0];
        byte niuDanKind = (byte)objs[1];
        m_btnAnim = NiuDanData.NiuDanBtnAnim.MTen;
        // Nine times MCash, matching what UpdataMoney deducts for a ten draw.
        if (DataShortcut.GetMyDatail().M_DiamondCash < DataShortcut.M_NiuDanData.MCash * 9)
        {
            //钻石不够
            NoPrize(LanguageKey.NIU_DAN_LOGIC_REQUEST_AGAIN_CALL_BACK_TIP2);
        }
        else
        {
            m_bAgainClick = false;
            NiuDanMessage.LOTTERY_GET_NiuDan_EGG_PRIZE_REQ(niuDanType, niuDanKind);
        }
    }

    private void NIUDAN_ONCLICKVIP(params object[] objs)
    {
        byte niuDanType = (byte)objs[0];
        byte niuDanKind = (byte)objs[1];
        m_btnAnim = NiuDanData.NiuDanBtnAnim.Vip;
        // VIP draws compare diamonds with VipCash alone, with no QuanNum or timer check.
        if (DataShortcut.GetMyDatail().M_DiamondCash < DataShortcut.M_NiuDanData.VipCash)
        {
            //钻石不够
            NoPrize(LanguageKey.NIU_DAN_LOGIC_REQUEST_AGAIN_CALL_BACK_TIP2);
        }
        else
        {
            m_bAgainClick = false;
            NiuDanMessage.LOTTERY_GET_NiuDan_EGG_PRIZE_REQ(niuDanType, niuDanKind);
        }
    }

    private void OnClickOneAgain(params object[] objs)
    {
        // Repeats take type and kind from NiuDanData, not from objs.
        NiuDanData _NiuDanData = DataShortcut.M_NiuDanData;
        bool isGoldOrDiamondNotEnough = false;
        switch (_NiuDanData.niuDanType)
        {
            case NiuDanData.NiuDanType.Coin:
                // Unlike the first click, M_EndGTime is not checked here: with no QuanNum left,
                // gold under GCash always refuses.
                isGoldOrDiamondNotEnough = _NiuDanData.CoinQuanNum <= 0 && DataShortcut.GetMyDatail().M_GoldCash < _NiuDanData.GCash;
                break;
            case NiuDanData.NiuDanType.Diamond:
                isGoldOrDiamondNotEnough = _NiuDanData.DiamondQuanNum <= 0 && DataShortcut.GetMyDatail().M_DiamondCash < _NiuDanData.MCash;
                break;
            case NiuDanData.NiuDanType.Vip:
                isGoldOrDiamondNotEnough = DataShortcut.GetMyDatail().M_DiamondCash < _NiuDanData.VipCash;
                break;
            default:
                break;
        }

        if (isGoldOrDiamondNotEnough)
        {
            // The prompt key is one of two fixed LanguageKey values, chosen only by whether the
            // type is Coin; Diamond and Vip share the other.
            LanguageKey languageKey = (LanguageKey)(_NiuDanData.niuDanType == NiuDanData.NiuDanType.Coin ? 1789 : 1790);
            NoPrize(languageKey);
        }
        else
        {
            m_bAgainClick = true;
            NiuDanMessage.LOTTERY_GET_NiuDan_EGG_PRIZE_REQ((byte)_NiuDanData.niuDanType,(byte)_NiuDanData.niuDanKind);
        }
    }

    private void OnClickTenAgain(params object[] objs)
    {
        NiuDanData _NiuDanData = DataShortcut.M_NiuDanData;
        bool isGoldOrDiamondNotEnough = false;
        switch (_NiuDanData.niuDanType)
        {
            case NiuDanData.NiuDanType.Coin:
                isGoldOrDiamondNotEnough = DataShortcut.GetMyDatail().M_GoldCash < _NiuDanData.GCash * 9;
                break;
            case NiuDanData.NiuDanType.Diamond:
                isGoldOrDiamondNotEnough = DataShortcut.GetMyDatail().M_DiamondCash < _NiuDanData.MCash * 9;
                break;
            // A Vip type lands here and is never refused at this step.
            default:
                break;
        }

        if (isGoldOrDiamondNotEnough)
        {
            LanguageKey languageKey = (LanguageKey)(_NiuDanData.niuDanType == NiuDanData.NiuDanType.Coin ? 1789 : 1790);
            NoPrize(languageKey);
        }
        else
        {
            m_bAgainClick = true;
            NiuDanMessage.LOTTERY_GET_NiuDan_EGG_PRIZE_REQ((byte)DataShortcut.M_NiuDanData.niuDanType, (byte)DataShortcut.M_NiuDanData.niuDanKind);
        }

    }

    /// <summary>
    /// Every refused click passes through here, so the prompt and kg.ResetClickActive always come
    /// together.
    /// </summary>
    private void NoPrize(LanguageKey languageKey)
    {
        kg.PopupPromptDlg(languageKey);
        kg.ResetClickActive();
    }

    private void OnClickHOWardRobe(params object[] objs)
    {
        GameEventControl.instance.TriggerEvent(GameEvent.BACKPACK_RESET_AVATAR_DATA);
    }

    private void OnRefreshHelpData(params object[] objs)
    {
        kg.OpenHelpPopup();
    }




    /// <summary>
    /// Deducts locally the same prices the click checks used. Example: Diamond, Ten and MCash 50
    /// call AddDiamondCash(-450); Coin and One with M_EndGTime 0 deduct nothing.
    /// </summary>
    private void UpdataMoney(params object[] objs)
    {
        NiuDanData _NiuDanData = DataShortcut.M_NiuDanData;
        UserDetail _myDetail = DataShortcut.GetMyDatail();
        NiuDanData.NiuDanKind _NiuDanKind = _NiuDanData.niuDanKind;
        switch (_NiuDanData.niuDanType)
        {
            case NiuDanData.NiuDanType.Coin:
                switch (_NiuDanKind)
                {
                    case NiuDanData.NiuDanKind.One:
                        if (_NiuDanData.M_EndGTime > 0f)
                        {
                            _myDetail.AddGoldCash(-_NiuDanData.GCash);
                        }
                        break;
                    case NiuDanData.NiuDanKind.Ten:
                        _myDetail.AddGoldCash(-_NiuDanData.GCash * 9);
                        break;
                    default:
                        break;
                }
                break;
            case NiuDanData.NiuDanType.Diamond:
                switch (_NiuDanKind)
                {
                    case NiuDanData.NiuDanKind.One:
                        if (_NiuDanData.M_EndMTime > 0f)
                        {
                            _myDetail.AddDiamondCash(-_NiuDanData.MCash);
                        }
                        break;
                    case NiuDanData.NiuDanKind.Ten:
                        _myDetail.AddDiamondCash(-_NiuDanData.MCash * 9);
                        break;
                    default:
                        break;
                }
                break;
            case NiuDanData.NiuDanType.Vip:
                // Vip draws cost VipCash whatever the kind.
                _myDetail.AddDiamondCash(-_NiuDanData.VipCash);
                break;
            default:
                break;
        }

        kg.RefreshMoney();
    }

    public void LOTTERY_GET_NiuDan_EGG_PRIZE_ACK(params object[] objs)
    {
        // objs[0] must be a boxed int; 0 means success, and any other value only calls
        // kg.ResetClickActive.
        int nResult = (int)objs[0];
        if (nResult == 0)
        {
            NiuDanData _NiuDanData = DataShortcut.M_NiuDanData;
            NiuDanData.NiuDanKind _NiuDanKind = _NiuDanData.niuDanKind;
            List<NiuDanData.DoAnim> m_DoAnimList = new List<NiuDanData.DoAnim>();
             
            // Every successful list starts with BtnAnim then EggAnim; the reward entries follow.
            m_DoAnimList.Add(NiuDanData.DoAnim.BtnAnim);
             m_DoAnimList.Add(NiuDanData.DoAnim.EggAnim);
            switch (_NiuDanKind)
            {
                case NiuDanData.NiuDanKind.One:

                    var _ItemInfo = _NiuDanData.RewardItemInfoList[0];
                    // A reward with both nDays and nTimes equal to -1 takes the special animation
                    // instead of the normal one.
                    if (_ItemInfo.nDays == -1 && _ItemInfo.nTimes == -1)
                        m_DoAnimList.Add(NiuDanData.DoAnim.ShowSpecialOneAnim);
                    else
                        m_DoAnimList.Add(NiuDanData.DoAnim.ShowOneAnim);

                    // Only single draws re-request the info here; ten draws do not.
                    NiuDanMessage.LOTTERY_GET_NiuDan_INFO_REQ();
                    break;
                case NiuDanData.NiuDanKind.Ten:
                    // Ten draws read exactly ten rewards, so RewardItemInfoList needs at least ten
                    // entries. A special reward adds SpecialAnim before its ShowTenAnim, so two
                    // specials give 2 + 10 + 2 = 14 steps.
                    for (int i = 0; i < 10; i++)
                    {
                        var __ItemInfo = _NiuDanData.RewardItemInfoList[i];
                        if (__ItemInfo.nDays == -1 && __ItemInfo.nTimes == -1)
                            m_DoAnimList.Add(NiuDanData.DoAnim.SpecialAnim);

                        m_DoAnimList.Add(NiuDanData.DoAnim.ShowTenAnim);
                    }
                    break;
                default:
                    break;
            }
            kg.PlayAnim(m_DoAnimList, m_btnAnim);
        }
        else
        {
            kg.ResetClickActive();
        }
    }

    public void LOTTERY_GET_EGG_QUAN_ACK(params object[] objs)
    {
        // The EGG_QUAN reply refreshes both the QuanNum display and the cost display.
        kg.RefreshQuan();
        kg.RefreshCostMoney();
    }

    public void LOTTERY_GET_NiuDan_INFO_ACK(params object[] objs)
    {
        kg.RefreshMoney();
        // VipShow 0 selects position 0; any other value selects 1.
        kg.RefreshPos(DataShortcut.M_NiuDanData.VipShow == 0 ? 0 : 1);
    }

    public void XG_GET_NOW_MB_ACK(params object[] objs)
    {
        // Only this handler checks kg for null before using it.
        if (kg != null)
        {
            kg.RefreshMoney();
        }
    }
    
}
