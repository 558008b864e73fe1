/*
 * Shows the single roulette win popup. On enable it plays the scale tween, adds the popup mask,
 * hooks the global UICamera click callback and fills the labels from turn entry 1. Any click then
 * hides the popup, removes one turn entry from CasinoData and calls ClickWinOneCartoon. OnEnable
 * and OnDisable add and remove the hook and the mask as a pair, so a hidden popup no longer
 * swallows clicks.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * 轮盘赢1条缩放动画
 ***/
public class StateCasinoWinOne : MonoBehaviour {

    //字光
    public UISprite bgLight_forward,bgLight_revert;

    //物品icon动画
    public ResourceLoad rewardLoad;
    //物品名称
    public UILabel itemNameLabel;
    //物品名称动画
    public TweenScale rewardTweenScale;

    //物品内容名称
    public UILabel wordContent;

    public delegate void ClickOver();
    /// <summary>
    /// Must be assigned before the first click, because it is invoked without a null check.
    /// </summary>
    public ClickOver ClickWinOneCartoon;

    private int itemCode = 0;

    public int rotateRate = 3;
    void Start () {
        
    }

    private CasinoData GetCasinoData() {
        return SingletonBehaviour<GameMainControl>.instance.GetGameData().GetCasinoData();
    }

    void OnEnable() {

        rewardTweenScale.Reset();
        rewardTweenScale.Play(true);
        PopupMask.instance.Add(transform, string.Empty);
        UICamera.eventCallBack += MyClickHanle;


        // Reads index 1, so turnInfoList needs at least two entries.
        CasinoData.TrunTableInfo info = GetCasinoData().turnInfoList[1];

        // An item code of 0 means no extra item and leaves the text empty.
        if (info.extraNode.itemCode != 0) {
            string itemName = Singleton<ItemInformationManager>.instance[info.extraNode.itemCode].itemName + "*" + info.extraNode.itemCount;
            wordContent.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.CASINO_ZHUANGPAN_EXTRAITEMTIP], itemName);
        }
        else {
            wordContent.text = string.Empty;
        }



        string rewardName = Singleton<ItemInformationManager>.instance[info.itemCode].itemName;
        //所有限制都是-1		奖品名称+"永久"
        if (info.daysLimit == -1) {
            if (info.timesLimit == -1) {
                itemNameLabel.text = rewardName + UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_REQUEST_AGAIN_CALL_BACK_TIP5];
            }
            else {
                itemNameLabel.text = rewardName + "*" + info.itemCount;
            }

        }
        else {
            int totalNum = info.itemCount * info.daysLimit;
            itemNameLabel.text = rewardName + totalNum + UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_REQUEST_AGAIN_CALL_BACK_TIP6];
        }

        //动画物品设置
        itemCode = info.itemCode;
        rewardLoad.resourceName = itemCode.ToString();

        //动画灯光设置
        int winGrade = Singleton<StateCasinoBonusCSVModel>.instance.getRankFromRollIndex(info.winnerGrid, info.tableType);

        bgLight_forward.spriteName     = "rank_small_" + 3;
        bgLight_revert.spriteName      = "rank_big_" + 3;
        
        bgLight_forward.transform.localScale = new Vector3(350f, 350f, 1);
        bgLight_revert.transform.localScale = new Vector3(350f, 350f, 1);
    }

    void OnDisable() {

        UICamera.eventCallBack -= MyClickHanle;
        PopupMask.instance.Remove(transform);

    }

    private bool MyClickHanle(string eventName, GameObject obj, object paramObj) {

        if (eventName.Equals("OnClick")) {
            // Deactivating runs OnDisable at once, which unhooks this handler and removes the mask
            // before the data is cleared.
            gameObject.transform.gameObject.SetActive(false);
           
            //清理一次轮盘数据
            GetCasinoData().RemoveOneTableInfo();
            //发送协议给代码
            ClickWinOneCartoon();
            
            return true; //终止后续消息传递
        }

        return false;
    }
}
