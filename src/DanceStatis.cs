/*
 * Shows the end-of-dance results panel and then sends the player back to the room. Awake registers
 * two handlers. DelayShow stores a wait time and an end-effect flag. StatisDance then shows the
 * results after that wait, or at once when the wait is zero. ShowStatis parses the result JSON
 * into the private StatisData, which the public properties read, refills the shared
 * DanceStatisManager and RewardsManager singletons, shows the panel and stamps the time. Update
 * calls OnBackClick once the configured completion time has passed, and OnDestroy clears both
 * singletons.
 */
using System.Collections;

using UnityEngine;

using LitJson;

/// <summary>
/// 统计UI。
/// </summary>
public class DanceStatis : MonoBehaviour {
    public GameObject[] stars;
    public GameObject[] items;
    public float delayShow;

    public string[] extraFields;
    public GameObject[] extraItems;

    /// <summary>
    /// Holds every value the panel shows. Only ShowStatis and DelayShow write it, and the wrapping
    /// properties read it. The time field stays 0 until results are shown, and Update uses that as
    /// its start signal.
    /// </summary>
    private class StatisData {
        public int innings;

        public int earnExp;
        public int extraExp;
        public int vipExtraExp;
        public int BaseExp;

        public int earnGold;
        public int extraGold;
        public int vipExtraGold;
        public int BaseGold;

        public int heart;

        public int energy;

        public byte marriageState;

        public bool onBackClick;
        public float danceCompleteTime;
        public float time;

        public bool showEndEffect;
    }

    private StatisData _statisData = new StatisData();

    #region Public
    /// <summary>
    /// True when the dance data's danceType is 1, the same value that the energy and marriage
    /// checks below test. The value is read from the controller on every access rather than cached.
    /// </summary>
    public bool typeMarry {
        get {
            return 1 == EventControl<DanceControl, int>.instance.GetDanceData("danceType").ToByte() ? true : false;
        }
    }

    public int innings {
        get {
            return _statisData.innings;
        }
        protected set {
            _statisData.innings = value;
        }
    }

    public int earnExp {
        get {
            return _statisData.earnExp;
        }
        protected set {
            _statisData.earnExp = value;
        }
    }

    public int BaseExp {
        get {
            return _statisData.BaseExp;
        }
        protected set {
            _statisData.BaseExp = value;
        }
    }

    public int extraExp {
        get {
            return _statisData.extraExp;
        }
        protected set {
            _statisData.extraExp = value;
        }
    }

    public int vipExtraExp {
        get {
            return _statisData.vipExtraExp;
        }
        protected set {
            _statisData.vipExtraExp = value;
        }
    }

    /// <summary>
    /// Bonus experience as a whole percentage of the base, using integer division: extraExp 10 and
    /// BaseExp 57 give 1000 / 57 = 17. A zero base yields 0 instead of dividing by zero.
    /// </summary>
    public int extraExpPercent {
        get {
            return BaseExp == 0 ? 0 : extraExp * 100 / BaseExp;
        }
    }

    public int earnGold {
        get {
            return _statisData.earnGold;
        }
        protected set {
            _statisData.earnGold = value;
        }
    }

    public int BaseGold {
        get {
            return _statisData.BaseGold;
        }
        protected set {
            _statisData.BaseGold = value;
        }
    }

    public int extraGold {
        get {
            return _statisData.extraGold;
        }
        protected set {
            _statisData.extraGold = value;
        }
    }

    public int vipExtraGold {
        get {
            return _statisData.vipExtraGold;
        }
        protected set {
            _statisData.vipExtraGold = value;
        }
    }

    /// <summary>
    /// Same rule as extraExpPercent, applied to gold: extraGold 8 and BaseGold 59 give 800 / 59 =
    /// 13, and a zero base gives 0.
    /// </summary>
    public int extraGoldPercent {
        get {
            return BaseGold == 0 ? 0 : extraGold * 100 / BaseGold;
        }
    }

    public int heart {
        get {
            return _statisData.heart;
        }
        protected set {
            _statisData.heart = value;
        }
    }

    /// <summary>
    /// Holds the size of the energy change, because ShowStatis stores the absolute value: -5 in the
    /// JSON becomes 5.
    /// </summary>
    public int energy {
        get {
            return _statisData.energy;
        }
        protected set {
            _statisData.energy = value;
        }
    }

    /// <summary>
    /// 无体力可减。
    /// </summary>
    public bool energyNone {
        // True only for a dancing, non-onlooker player whose energy change was 0 in a dance whose
        // type is not 1. energyMarry below runs the same test for type 1, so at most one of the
        // two is true.
        get {
            byte danceType = EventControl<DanceControl, int>.instance.GetDanceData("danceType").ToByte();
            bool onlooker = EventControl<DanceControl, int>.instance.GetDanceData("onlooker").ToBoolean();

            return false == onlooker && 0 == energy && false == (1 == danceType);
        }
    }

    /// <summary>
    /// 无体力可减（婚礼）。
    /// </summary>
    public bool energyMarry {
        get {
            byte danceType = EventControl<DanceControl, int>.instance.GetDanceData("danceType").ToByte();
            bool onlooker = EventControl<DanceControl, int>.instance.GetDanceData("onlooker").ToBoolean();

            return false == onlooker && 0 == energy && 1 == danceType;
        }
    }

    private byte _marriageState {
        get {
            return _statisData.marriageState;
        }
        set {
            _statisData.marriageState = value;
        }
    }

    /// <summary>
    /// Both marriage results need a type-1 dance and a player who is not already married.
    /// marrySuccess needs marriageState 1 and marryFail needs 0, so any other state value makes
    /// both false.
    /// </summary>
    public bool marrySuccess {
        get {
            byte danceType = EventControl<DanceControl, int>.instance.GetDanceData("danceType").ToByte();

            return 1 == danceType && 1 == _marriageState && (int)CoupleState.Married != DataShortcut.GetMyDatail().GetCoupleState();
        }
    }

    public bool marryFail {
        get {
            byte danceType = EventControl<DanceControl, int>.instance.GetDanceData("danceType").ToByte();

            return 1 == danceType && 0 == _marriageState && (int)CoupleState.Married != DataShortcut.GetMyDatail().GetCoupleState();
        }
    }
    #endregion Public

    #region Private
    private bool _onBackClick {
        get {
            return _statisData.onBackClick;
        }
        set {
            _statisData.onBackClick = value;
        }
    }

    private float _time {
        get {
            return _statisData.time;
        }
        set {
            _statisData.time = value;
        }
    }

    private float _danceCompleteTime {
        get {
            return _statisData.danceCompleteTime;
        }
        set {
            _statisData.danceCompleteTime = value;
        }
    }

    private bool _showEndEffect {
        get {
            return _statisData.showEndEffect;
        }
        set {
            _statisData.showEndEffect = value;
        }
    }
    #endregion Private

    #region MonoBehavior
    void Awake() {
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.StatisDance, StatisDance);
        EventControl<DanceControl, int>.instance.AddEventHanlder(StatisEvent.DelayShow, DelayShow);

        _danceCompleteTime = Singleton<GlobalManager>.instance.danceCompleteTime;
    }

    void Update() {
        // Nothing happens while _time is 0, which lasts until ShowStatis stamps it. After that,
        // once more than danceCompleteTime (copied from GlobalManager in Awake) has passed on the
        // controller's realTime clock, the return is triggered. _onBackClick is set only when
        // OnBackClick gets past its ban check, so while the ban holds the call repeats every
        // frame.
        if (0 != _time) {
            if (false == _onBackClick && EventControl<DanceControl, int>.instance.realTime - _time > _danceCompleteTime) {
                OnBackClick();
            }
        }
    }

    void OnDestroy() {
        // Emptying both singletons here keeps this result's rank and reward entries from being
        // seen by the next dance.
        Singleton<DanceStatisManager>.instance.Clear();
        Singleton<RewardsManager>.instance.Clear();
    }
    #endregion MonoBehavior

    #region Event
    private void DelayShow(object[] args) {
        // This must be handled before StatisDance for the delay to take effect. The duration key
        // is read every time. showEndEffect keeps its previous value unless the key is present.
        string data = (string)args[0];
        JsonData dataJson = JsonMapper.ToObject(data);

        delayShow = dataJson["duration"].ToFloat();

        _showEndEffect = dataJson.ContainsKey("showEndEffect") ? dataJson["showEndEffect"].ToBoolean() : _showEndEffect;
    }

    private void StatisDance(object[] args) {
        string msg = (string)args[0];

        // A delay of 0 shows the results within this same call. Any other value defers them to a
        // coroutine.
        if (0 == delayShow) {
            ShowStatis(msg);
        } else {
            StartCoroutine(ShowStatisCoroutine(msg));
        }
    }

    private IEnumerator ShowStatisCoroutine(string json) {
        // Measures the delay on the controller's realTime clock and checks it once per frame. With
        // a delay of 1.5, the results appear on the first frame at least 1.5 later.
        float time = EventControl<DanceControl, int>.instance.realTime;
        while (EventControl<DanceControl, int>.instance.realTime - time < delayShow) {
            yield return 1;
        }

        ShowStatis(json);
    }

    /// <summary>
    /// 显示单人统计。
    /// </summary>
    /// <param name="json">
    /// {
    ///     info : {
    ///          innings : 4,
    ///          energy : -5,
    ///          heart : 10,
    ///          earnExp : 57,
    ///          extraExp : 10,
    ///          nowStars : 3,
    ///          earnGold : 59,
    ///          extraGold : 8,
    ///          earnDiamond : 1,
    ///          diamond : 3,
    ///          playerCount : 3(只在多人个人或组合模式才有)
    ///     },
    ///     rewards : [
    ///         {
    ///             rewardID : 1007,
    ///             times : 2,
    ///             days : 0
    ///         },
    ///         {
    ///             rewardID : 1006,
    ///             times : 3,
    ///             days : 7
    ///         }
    ///     ],
    ///     roles : [
    ///         {
    ///             nickname : "player01",
    ///             rank : 0,
    ///             combo : 70,
    ///             score : 46152,
    ///             grade : 2,
    ///             head : 1020
    ///         }
    ///     ]
    /// }
    /// </param>
    private void ShowStatis(string json) {
        JsonData msgJson = JsonMapper.ToObject(json);

        // The info block is optional; when it is absent, the previous StatisData values remain.
        // The roles array below is read whether or not info is present.
        if (msgJson.ContainsKey("info")) {
            JsonData infoData = msgJson["info"];
            int playerCount = infoData["playerCount"].ToInt();

            innings = infoData["innings"].ToInt();
            earnExp = infoData["earnExp"].ToInt();
            extraExp = infoData["extraExp"].ToInt();
            vipExtraExp = infoData["vipExtraExp2"].ToInt();
            BaseExp = infoData["BaseExp"].ToInt();
            earnGold = infoData["earnGold"].ToInt();
            extraGold = infoData["extraGold"].ToInt();
            vipExtraGold = infoData["vipExtraGold2"].ToInt();
            BaseGold = infoData["BaseGold"].ToInt();
            heart = infoData["heart"].ToInt();
            energy = Mathf.Abs(infoData["energy"].ToInt());
            // The marriage state is recorded, and the ring level zeroed, only for a player not yet
            // married. This matches marrySuccess and marryFail, which are false for a married
            // player anyway.
            if ((int)CoupleState.Married != DataShortcut.GetMyDatail().GetCoupleState()) {
                _marriageState = infoData["marriageState"].ToByte();
                DataShortcut.GetMyDatail().ringLevel = 0;
            }
        }

        JsonData rolesJson = msgJson["roles"];
        // Server ranks start at 0 and are shifted up by 1, which keeps key 0 free for the empty
        // entry added after the loop. Server rank 0 therefore becomes key 1, which the end effect
        // reads as the winner.
        Singleton<DanceStatisManager>.instance.Clear();
        for (int i = 0; rolesJson.Count != i; ++i) {
            JsonData roleData = rolesJson[i];
            byte rank = roleData["rank"].ToByte();
            rank += 1;
            // The first role at a rank creates the entry. A second role with the same rank, as in
            // a paired group, only fills nickname2 and head2, so the first role's grade, combo and
            // score are kept.
            if (null == Singleton<DanceStatisManager>.instance[rank]) {
                DanceStatisManager.StatisInformation information = new DanceStatisManager.StatisInformation();
                information.rank = rank;
                information.nickname = roleData["nickname"].ToString();
                information.head = roleData["head"].ToString();
                information.grade = roleData["grade"].ToByte();
                information.combo = roleData["combo"].ToInt();
                information.score = roleData["score"].ToInt();
                Singleton<DanceStatisManager>.instance.AddInformation(information.rank, information);
            } else {
                Singleton<DanceStatisManager>.instance[rank].nickname2 = roleData["nickname"].ToString();
                Singleton<DanceStatisManager>.instance[rank].head2 = roleData["head"].ToString();
            }
        }

        // An empty entry under key 0 is always added after the real ranks. The rewards list below
        // gets the same trailing key-0 entry.
        Singleton<DanceStatisManager>.instance.AddInformation(0, new DanceStatisManager.StatisInformation());

        Singleton<RewardsManager>.instance.Clear();
        if (msgJson.ContainsKey("rewards")) {
            JsonData rewardJson = msgJson["rewards"];
            // Each reward is keyed by its rewardID, so a repeated ID maps onto the same item code
            // in the manager.
            for (int i = 0; rewardJson.Count != i; ++i) {
                JsonData rewardItem = rewardJson[i];
                RewardsManager.RewardInformation information = new RewardsManager.RewardInformation();
                information.itemCode = rewardItem["rewardID"].ToInt();
                information.times = rewardItem["times"].ToInt();
                information.days = rewardItem["days"].ToInt();

                string showIcon = information.itemCode.ToString();
                int placardType = Singleton<ItemInformationManager>.instance[information.itemCode].smallType;
                Singleton<RewardsManager>.instance.AddInformation(information.itemCode, information);
            }
        }
        Singleton<RewardsManager>.instance.AddInformation(0, new RewardsManager.RewardInformation());


        // The results panel is the first child of this object, and it is activated only after both
        // managers are filled.
        this.transform.GetChild(0).gameObject.SetActive(true);

        if (msgJson.ContainsKey("info")) {
            JsonData infoData = msgJson["info"];
            string extraExpInfo = infoData["extraExpInfo"].ToString();
            string extraGoldInfo = infoData["extraGoldInfo"].ToString();
            byte nowStars = infoData["nowStars"].ToByte();
            int earnDiamond = infoData["earnDiamond"].ToInt();
            int diamond = infoData["diamond"].ToInt();

            // Lights the first nowStars star objects and hides the rest: nowStars 3 with five
            // stars shows stars 0 to 2.
            for (int i = 0; stars.Length != i; ++i) {
                stars[i].SetActive(i < nowStars);
            }
        }

        // Stamping the time starts the automatic return countdown in Update.
        _time = EventControl<DanceControl, int>.instance.realTime;

        if (_showEndEffect) {
            JsonData motionJson = new JsonData();
            motionJson["motionFlag"] = "EndMotion";
            motionJson["loop"] = true;
            EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.PlayMotion, motionJson.ToJson());

            JsonData playSoundJson = new JsonData();
            // Key 1 holds server rank 0. The local player counts as the winner if either name in
            // that entry matches their nickname.
            DanceStatisManager.StatisInformation winner = Singleton<DanceStatisManager>.instance[(byte)1];
            bool isWin = winner.nickname == DataShortcut.GetMyDatail().M_NickName || winner.nickname2 == DataShortcut.GetMyDatail().M_NickName ? true : false;
            playSoundJson["soundName"] = isWin ? "you win " : "you lose";
            EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.PlaySound, playSoundJson.ToJson());
        }
    }
    #endregion Event

    #region Others
    private void OnBackClick() {
        // Does nothing while the dance data carries ban equal to 1, and _onBackClick stays false.
        // Otherwise it shows the waiting state, resets the room data and requests the full room
        // info. It then marks the return as done so that Update stops calling it.
        JsonData banJson = EventControl<DanceControl, int>.instance.GetDanceData("ban");
        if (null != banJson && 1 == banJson.ToInt()) {
            return;
        }

        EventControl<DanceControl, int>.instance.StartWaiting();
        DataShortcut.M_RoomData.Reset();
        RoomMessage.RM_ALLINFO_REQ();

        _onBackClick = true;
    }

    /// <summary>
    /// 加入舞友1。
    /// </summary>
    private void AddFriend0(GameObject go) {
        // The four handlers map buttons 0 to 3 onto entries 1 to 4, which are server ranks 0 to 3.
        AddFriend(1, go);
    }

    /// <summary>
    /// 加入舞友2。
    /// </summary>
    private void AddFriend1(GameObject go) {
        AddFriend(2, go);
    }

    /// <summary>
    /// 加入舞友3。
    /// </summary>
    private void AddFriend2(GameObject go) {
        AddFriend(3, go);
    }

    /// <summary>
    /// 加入舞友4。
    /// </summary>
    private void AddFriend3(GameObject go) {
        AddFriend(4, go);
    }

    /// <summary>
    /// Sends a friend request for each name in the entry that is not the local player, so a paired
    /// entry can send two requests. The prompt shows the single added name, or the combined name
    /// from the name property when both were added. If no request was sent, the prompt is built
    /// around an empty name.
    /// </summary>
    private void AddFriend(byte rank, GameObject go) {
        string friendName = string.Empty;

        DanceStatisManager.StatisInformation friend = Singleton<DanceStatisManager>.instance[rank];
        if (friend.nickname != DataShortcut.GetMyDatail().M_NickName) {
            Singleton<ClientSocket>.instance.SendMessage((int)CommandServerPlayer.PROTO_MYFRIEND, (byte)MyFriendCommand.PROTO_ADDFRIEND, new object[] { friend.nickname });
            friendName = friend.nickname;
        }

        if (!string.IsNullOrEmpty(friend.nickname2) && friend.nickname2 != DataShortcut.GetMyDatail().M_NickName) {
            Singleton<ClientSocket>.instance.SendMessage((int)CommandServerPlayer.PROTO_MYFRIEND, (byte)MyFriendCommand.PROTO_ADDFRIEND, new object[] { friend.nickname2 });
            friendName = string.IsNullOrEmpty(friendName) ? friend.nickname2 : friend.name;
        }

        // A button without ForwardOnceFlag hides its whole parent; a button with the flag hides
        // only itself.
        if (null == go.GetComponent<ForwardOnceFlag>()) {
            go.transform.parent.gameObject.SetActive(false);
        } else {
            go.gameObject.SetActive(false);
        }

        PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_286] + friendName + UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_287], -250f);
    }
    #endregion Others
}
