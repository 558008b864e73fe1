/*
 * Runs the baby shop screen. Start builds the player's role model and requests the baby package,
 * and the package reply refreshes the material slots and the exchange button. Category checkboxes
 * set the shop manager's selected type, reset the goods grid to its first entry and refresh the UI
 * a frame later. Clicking a good dresses the model in that good's item code. Exchange either warns
 * that the item is already owned or asks for confirmation, and the shop manager's reply code then
 * picks the prompt shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StateBabyShop : EventBehaviour {
    private class ShopData {
        public GameObject waiting;
    }

    [SerializeField]
    private RoleShowRule showRuleUser;
    [SerializeField]
    private Vector3 posUser;
    [SerializeField]
    private RenderShow renderShow;
    private RoleGroup roleGroupUser;
    private ShopData data = new ShopData();

    /// <summary>
    /// Slots are read by ItemFlag ordinal, so the inspector order must match the enum. The loops
    /// add 0..4 to LABEL_CAILIAO_0 and SPRITE_BG1, which keeps both five-entry runs contiguous.
    /// </summary>
    public GameObject[] items;

    /// <summary>
    /// Gives null when no object is tagged "Waiting" or it has no children, otherwise its first
    /// child. LateUpdate hands this to the socket every frame.
    /// </summary>
    public GameObject waiting {
        get {
            GameObject panel = GameObject.FindWithTag("Waiting");
            return (panel == null || panel.transform.childCount == 0) ? null : panel.transform.GetChild(0).gameObject;
        }
    }

    //道具提示框
    public GameObject helpDialog {
        get {
            return items[(int)ItemFlag.PANEL_HELP];
        }
    }

    public GridIntContents IntContents {
        get { return items[(int)ItemFlag.GRID_GOODS].GetComponent<GridIntContents>(); }
    }

    public void ShowShopCailiaoPanel(bool show)
    {
        items[(int)ItemFlag.PANEL_CAILIAO].SetActive(show);
    }

    /// <summary>
    /// The getter gives -1 when the grid has no selection. The setter selects the grid index where
    /// the value sits in intContents.
    /// </summary>
    private int selectId {
        get { return IntContents.selection == null ? -1 :(int)(IntContents.selection); }
        set { IntContents.resourceGrid.selectionIndex = IntContents.intContents.IndexOf(value); }
    }

    /// <summary>
    /// Labels take ordinals 0..4 and backgrounds take 8..12. For slot i = 2, that is label 2 and
    /// background 10.
    /// </summary>
    private  enum ItemFlag{
        LABEL_CAILIAO_0,
        LABEL_CAILIAO_1,
        LABEL_CAILIAO_2,
        LABEL_CAILIAO_3,
        LABEL_CAILIAO_4,
        GRID_GOODS,
        BUTTON_RECHARGE,
        PANEL_CAILIAO,
        SPRITE_BG1,
        SPRITE_BG2,
        SPRITE_BG3,
        SPRITE_BG4,
        SPRITE_BG5,
        PANEL_HELP,
    }

    public UIButton duihuanButton {
        get { return items[(int)ItemFlag.BUTTON_RECHARGE].GetComponent<UIButton>(); }
    }

    private enum ProxyId {
        STAGE_NONE,
        STAGE_DUIHUAN,
    };

    void Awake() {

    }

    void Start() {
        CreatePlayer();
        Singleton<BabyPackageMangager>.instance.OnBabyPackageReq();
    }

    void LateUpdate() {
        Singleton<ClientSocket>.instance.SwitchWaiting(waiting);
    }

    /// <summary>
    /// Resets shared singleton state so the next visit starts with type 0 and a cleared package.
    /// </summary>
    new void OnDestroy()
    {
        Singleton<BabyPackageMangager>.instance.Clear();
        Singleton<BabyShopMangager>.instance.selectedType = 0;
    }

    /// <summary>
    /// Toggles the items slot named by itemFlag through SetGameObjectActive.
    /// </summary>
    private void SwitchDialog(ItemFlag itemFlag, bool show, bool autoCheck = true)
    {
        GameObject obj = items[(int)itemFlag];
        SetGameObjectActive(obj, show);
    }

    #region 帮助按钮响应
    public void OnClickHelpBtn()
    {
        SwitchDialog(ItemFlag.PANEL_HELP, true, false);
    }

    public void OnClickCloseHelpBtn()
    {
        SwitchDialog(ItemFlag.PANEL_HELP, false, false);
    }
    #endregion
    
    #region 生成角色

    /// <summary>
    /// roleGroupUser is set only here in Start, and OnClickBabyGood equips onto it.
    /// </summary>
    private void CreatePlayer() {
        RoleInfo roleInfo = DataShortcut.M_UserData.GetMyRoleInfo();
        roleGroupUser = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleInfo, true, showRuleUser);
        roleGroupUser.transform.position = posUser;
        RoleShowHelper.Link(roleGroupUser, renderShow);
        roleGroupUser.AllowScaleBaby();
    }
    #endregion

    #region 按钮点击事件处理

    private void OnClickBabyShopBack()
    {
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateBaby);
    }

    public void UpdateMyUI()
    {
        // A null entry blanks all five material slots and disables the exchange button.
        BabyShopMangager.BabyShopGoodInfo info = Singleton<BabyShopMangager>.instance[selectId];
        // Slot i shows its label and background only when needgoodcount(i) is non-empty, otherwise
        // both are cleared.
        for (int i = 0; i < 5; ++i)
        {
            if (info != null && !string.IsNullOrEmpty(info.needgoodcount(i)))
            {
                items[(int)ItemFlag.LABEL_CAILIAO_0 + i].GetComponent<UILabel>().text = info.needgoodcount(i);
                items[(int)ItemFlag.SPRITE_BG1 + i].GetComponent<UISprite>().gameObject.SetActive(true);
            }
            else
            {
                items[(int)ItemFlag.LABEL_CAILIAO_0 + i].GetComponent<UILabel>().text = string.Empty;
                items[(int)ItemFlag.SPRITE_BG1 + i].GetComponent<UISprite>().gameObject.SetActive(false); ;
            }
        }


        duihuanButton.isEnabled = ((info == null) ? false : info.Isduihuan());
    }

    private void OnClickBabyGood(GameObject obj) {
        Singleton<LogManager>.instance.DebugLog("OnClickBabyGood:" + Time.time);
        UpdateMyUI();
        // The item code of the selected good becomes the model shown in the BABY_1 slot.
        int modelType = Singleton<ShopInformationManager>.instance[selectId].itemCode;
        roleGroupUser.Equip(RoleGroup.PLAYER_TYPE.BABY_1, modelType);
    }

    //兑换
    public void OnClickCharge() {
        int modelType = Singleton<ShopInformationManager>.instance[selectId].itemCode;
        // An item code of 0 skips the ownership check and goes straight to confirmation.
        if (modelType != 0 && Singleton<BabyPackageMangager>.instance[modelType] != null)
        {
            string str = UserMgr.getInstance.languageReader[LanguageKey.BABY_KEY_PACKAGE_HAVED];
            PromptDlg.getInstance.initSimple(str, -250);          
        }
        else
        {
            // Confirming calls TipDlgAckResult(1), which sends the exchange request for the
            // current selection.
            SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, UserMgr.getInstance.languageReader[LanguageKey.BABY_KEY_SHIFOUDUIHUAN], 
                () => { TipDlgAckResult(1); }, null);
        }
    }

    public void CheckBoxEvent(int selectid)
    {
        ShowShopCailiaoPanel(false);
        // Tabs map to types 0, 2, 4 and 5. Tab 4 sets -1 and opens the materials panel, and other
        // values leave the type unchanged.
        switch (selectid)
        {
            case 0:
                Singleton<BabyShopMangager>.instance.selectedType = 0;
                break;
            case 1:
                Singleton<BabyShopMangager>.instance.selectedType = 2;
                break;
            case 2:
                Singleton<BabyShopMangager>.instance.selectedType = 4;
                break;
            case 3:
                Singleton<BabyShopMangager>.instance.selectedType = 5;
                break;
            case 4:
                Singleton<BabyShopMangager>.instance.selectedType = -1;
                ShowShopCailiaoPanel(true);//宝宝商城材料兑换面板
                break;
        }

        // Gender 0 shifts real types by 100. For example, tab 1 becomes 102, while -1 is never
        // shifted.
        if (Singleton<BabyShopMangager>.instance.selectedType != -1)
        {
            Gender sex = DataShortcut.M_UserData.GetMyBabyDetail().M_Gender;
            if ((int)sex == 0)
                Singleton<BabyShopMangager>.instance.selectedType += 100;
        }

        // Each tab switch starts again at the first grid entry.
        IntContents.resourceGrid.selectionIndex = 0;

        //商城没有该类型道具时 隐藏兑换按钮及材料消耗
        if (Singleton<BabyShopMangager>.instance.selectedItems != null
            && Singleton<BabyShopMangager>.instance.selectedItems.Count == 0)
        {
            duihuanButton.gameObject.SetActive(false);
            for (int i = 0; i < 5; ++i)
            {
                items[(int)ItemFlag.LABEL_CAILIAO_0 + i].GetComponent<UILabel>().text = string.Empty;
                items[(int)ItemFlag.SPRITE_BG1 + i].GetComponent<UISprite>().gameObject.SetActive(false);
            }
        }
        else if (Singleton<BabyShopMangager>.instance.selectedType != -1)
        {
            duihuanButton.gameObject.SetActive(true);
            //更新material 及 兑换按钮
            StartCoroutine(UpdateMyUI(1));
        }
    }

    /// <summary>
    /// Yields once per frame until frame reaches waitFrames. With 0 it refreshes on the first step.
    /// </summary>
    IEnumerator UpdateMyUI(int waitFrames)
    {
        int frame = 0;
        while (frame != waitFrames)
        {
            yield return 1;
            frame++;
        }
        UpdateMyUI();
    }

    //宝宝商城选择类型
    public void OnActivate0(bool mChecked)
    {
        // Only the checked event acts, so a toggle's uncheck does not trigger a second
        // CheckBoxEvent.
        if (mChecked)
        {
            CheckBoxEvent(0);
        }
    }

    public void OnActivate1(bool mChecked)
    {
        if (mChecked)
        {
            CheckBoxEvent(1);
        }
    }

    public void OnActivate2(bool mChecked)
    {
        if (mChecked)
        {
            CheckBoxEvent(2);
        }
    }
    public void OnActivate3(bool mChecked)
    {
        if (mChecked)
        {
            CheckBoxEvent(3);
        }
    }
    #endregion

    public void OnActivate4(bool mChecked)
    {
        if (mChecked)
        {
            CheckBoxEvent(4);
        }
    }

    #region 事件外部处理
    /// <summary>
    /// Applies the package reply, sets the package selection to (6, 0) and refreshes the materials.
    /// It then sets HideSceneLoad.ShowScene so the scene is shown.
    /// </summary>
    public void OnBabyPackageAck(Message message)
    {
        Singleton<BabyPackageMangager>.instance.OnBabyPackageAck(message);
        Singleton<BabyPackageMangager>.instance.SetSelectedType(6, 0);
        UpdateMyUI();
        HideSceneLoad.ShowScene = true;
        
    }

    public void OnBBShopReChargeAck(Message message)
    {
        int PID = Singleton<BabyShopMangager>.instance.OnBBShopReChargeAck(message);
        // Code 0 refreshes the UI and shows the success prompt, and code 3 shows the
        // material-shortage prompt. Codes 1 and 2 and any other value do nothing.
        switch (PID)
        {
            case 0:
                UpdateMyUI();
                string str = UserMgr.getInstance.languageReader[LanguageKey.BABY_KEY_DUIHUANCHENGGONG];
                PromptDlg.getInstance.initSimple(str, -250);
                break;
            case 1:
            case 2:
                ;break;
            case 3://材料不足
                string str1 = UserMgr.getInstance.languageReader[LanguageKey.BABY_KEY_CAILIAOBUZU];
                PromptDlg.getInstance.initSimple(str1, -250);
                break;
            default:
                break;
        }
    }

    private void TipDlgAckResult(int PID)
    {
        // Only PID 1 sends the exchange for the current selectId.
        if (PID == 1)
        {
            Singleton<BabyShopMangager>.instance.OnClickCharge(selectId);
        }
    }
    #endregion 

}
