/*
 * Shows the ten-win popup and reveals its cards one at a time. OnEnable resets the click state,
 * hooks the UICamera click callback, hides every card and adds the mask. It then fills the
 * extra-item text and the card labels from turnInfoList entries 1 onward and starts the reveal at
 * animationIndex. CardTenCartoon moves the floating item over one card and plays its tween; each
 * PlayAnimitionOver call shows that card and starts the next until all are shown. The first click
 * skips the reveal, and a second click after the padding time clears the data, hides the popup and
 * calls ClickTenCartoonOver.
 */
using UnityEngine;
using System.Collections.Generic;
/**
 * 赢十的界面动画
 */
public class StateCasinoWinTen : MonoBehaviour {
    //低阶物品动画
    public GameObject lowItemCartoon;
    //奖品icon
    public ResourceLoad lowItemResourceLoad;
    //奖品名称
    public UILabel lowItemItemLabel;
    //低级物品缩放动画
    public TweenScale lowItemTweenScale;

    //名称数组
    public UILabel[] cardNameArr;
    //icon
    public ResourceLoad[] iconArr;

    //次级物品组
    public GameObject[] cardArr;
    //次级物品文字内容
    public UILabel wordContent;
    //点击回调函数
    public delegate void ClickOver();
    /// <summary>
    /// Invoked without a null check on the closing click, so it must be assigned.
    /// </summary>
    public ClickOver ClickTenCartoonOver;
    //动画次数
    public int animationIndex = 0;

    //点击3次监听
    //判断射线点击次数
    private int rayCastCount;
    //用于统计点击状态
    private byte clickState;
    //记录点击时间
    private float beginTime;
    void Start() {

    }
    private CasinoData GetCasinoData() {
        return SingletonBehaviour<GameMainControl>.instance.GetGameData().GetCasinoData();
    }
    void OnEnable() {
        clickState = 0;

        UICamera.eventCallBack += MyClickHanle;
        //初始化射线点击次数
        rayCastCount = 0;

        //没有动画前要全部设置隐藏
        for (int i = 0; i < cardArr.Length; i++) {
            cardArr[i].SetActive(false);
        }
        //开启遮罩
        PopupMask.instance.Add(transform, string.Empty);

        // Only more than one extra entry builds the text; a single entry leaves it empty.
        if (GetCasinoData().extraItemNodeDictionary.Count > 1) {
            string itemName = string.Empty;
            foreach (KeyValuePair<int, StateExtraItemNode> kv in GetCasinoData().extraItemNodeDictionary) {
                string itemSin = Singleton<ItemInformationManager>.instance[kv.Value.itemCode].itemName;
                string itemNum = kv.Value.itemCount.ToString();
                itemName = itemName + itemSin + "*" + itemNum + ",";
            }
            // Drops the trailing comma: A*1,B*2, becomes A*1,B*2.
            itemName = itemName.Remove(itemName.Length - 1);
            wordContent.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.CASINO_ZHUANGPAN_EXTRAITEMTIP], itemName);
        }
        else {
            wordContent.text = string.Empty;
        }


        //奖品次级物品选项
        for (int i = 0; i < iconArr.Length; i++) {
            CasinoData.TrunTableInfo info = GetCasinoData().turnInfoList[i + 1];
            //物品icon
            int code = GetCasinoData().turnInfoList[i + 1].itemCode;
            iconArr[i].resourceName = code.ToString();

            //格子名称
            string cardName = Singleton<ItemInformationManager>.instance[code].itemName;

            //所有限制都是-1		奖品名称+"永久"
            if (info.daysLimit == -1) {
                if (info.timesLimit == -1) {
                    cardNameArr[i].text = cardName + UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_REQUEST_AGAIN_CALL_BACK_TIP5];
                }
                else {
                    cardNameArr[i].text = cardName + "*" + info.itemCount;
                }

            }
            else {
                int totalNum = info.itemCount * info.daysLimit;
                cardNameArr[i].text = cardName + totalNum + UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_REQUEST_AGAIN_CALL_BACK_TIP6];
            }

        }

        // Starts from animationIndex, which OnDisable resets to 0, so each showing begins with the
        // first card.
        CardTenCartoon(animationIndex);
    }

    void OnDisable() {
        UICamera.eventCallBack -= MyClickHanle;
        PopupMask.instance.Remove(transform);
        animationIndex = 0;
    }

    //播放动画
    public void CardTenCartoon(int index) {

        if (!lowItemCartoon.activeSelf) {
            lowItemCartoon.SetActive(true);
        }
       
        Transform temp = cardArr[index].transform;
        // Copies the card's x and y and uses a fixed z of -40.
        lowItemCartoon.transform.localPosition = new Vector3(temp.localPosition.x, temp.localPosition.y, -40f);

        CasinoData.TrunTableInfo info = GetCasinoData().turnInfoList[index + 1];
        int code = info.itemCode;

        //资源
        lowItemResourceLoad.resourceName = code.ToString();

        //格子名称
        string cardName = Singleton<ItemInformationManager>.instance[info.itemCode].itemName;

        // Unlike the card labels, this label always takes the TIP5 text, whatever the limits.
        lowItemItemLabel.text = cardName + UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_REQUEST_AGAIN_CALL_BACK_TIP5];

        //动画控制
        lowItemTweenScale.Reset();
        lowItemTweenScale.Play(true);

    }

    //中间动作执行完成
    public void PlayAnimitionOver() {
        lowItemCartoon.SetActive(false);
        cardArr[animationIndex].SetActive(true);
        // With 10 cards, the reveal continues while the index runs from 0 to 9; after the tenth
        // card the index is 10 and nothing more starts.
        animationIndex++;
        if (animationIndex < cardArr.Length) {
            CardTenCartoon(animationIndex);
        }
        else {
            //结束

            Singleton<LogManager>.instance.DebugLog("!!over  ");
            
        }
    }

    private bool MyClickHanle(string eventName, GameObject obj, object paramObj) {

        if (eventName.Equals("OnClick")) {
            
            // First click: if cards remain, it hides the floating item, shows all cards and sets
            // the index to the end so the reveal stops.
            if (clickState == 0) {//states 0
                clickState++;
                beginTime = Time.time;
                if (animationIndex < cardArr.Length) {

                    lowItemCartoon.SetActive(false);
                    for (int i = 0; i < cardArr.Length; i++) {
                        cardArr[i].SetActive(true);
                    }
                    animationIndex = cardArr.Length;
                }
            }
            else if (clickState == 1 && (Time.time - beginTime >= Singleton<GlobalManager>.instance.CasinoPaddingTime)) {//states 1---- 2

                
                // Reached only once CasinoPaddingTime seconds have passed since the first click.
                // With a padding of 1.5 and a first click at 10.0, a click at 10.8 is swallowed
                // and a click at 11.6 closes the popup.
                clickState++;

                //清理一次轮盘数据
                GetCasinoData().RemoveTenTableInfo();
                // Hiding runs OnDisable, which unhooks the handler and resets animationIndex.
                transform.gameObject.SetActive(false);
                //发送给服务端
               ClickTenCartoonOver();
                
            }
            // Every click is consumed, including the ones ignored during the padding time.
            return true; //终止后续消息传递
        }

        return false;
    }

}
