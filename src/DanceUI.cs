/*
 * Drives the heads-up display during a dance: song title, countdown, progress bar, per-note
 * judgement animation, live scoreboard, start banner and the scene and camera switches. Awake
 * subscribes each handler to controller events, and start, role state, role leave and refresh all
 * lead to SortScores. Scene objects come from the items array, indexed by ItemFlag, while child
 * widgets are found by name on first use and cached in UIData. SortScores rebuilds the board from
 * the controller's danceData JSON and reports the resulting slot order through SortScoreResort.
 * EndDance hides the HUD.
 */
using System.Collections.Generic;
using System;
using System.Collections;

using UnityEngine;

using LitJson;

/// <summary>
/// 舞蹈场景UI
/// </summary>
public class DanceUI : MonoBehaviour {
    /// <summary>
    /// 辅助结构，尽量不用Inspector绑定组件，用代码找
    /// </summary>
    private class UIData {
        /// <summary>
        /// Each field is filled on first access by the matching property below; a null field means
        /// it has not been looked up yet.
        /// </summary>
        public UILabel[] roles;
        public UILabel[] scores;

        public UISprite gradeSprite;
        public UISprite comboXPurple;
        public TweenRoll gradeCombo;
    }

    /// <summary>
    /// 主要的UI，逐步拖拉出来
    /// </summary>
    private enum ItemFlag : int {
        /// <summary>
        /// The order of these values must match the order of objects in the items array, because
        /// each property indexes items by casting the flag to int.
        /// </summary>
        Panel,
        SongTitle,
        SongTime,
        SongProgress,
        SceneSwitch,
        CameraSwitch,
        GradeAnimate,
        ButtonCondition,
        PanelMarryCondition,
        StartUI,
        ButtonBack,
    }

    public GameObject[] items;
    public GameObject[] ranks;

    public string[] extraFields;
    public GameObject[] extraItems;

    private UIData _uiData = new UIData();

    /// <summary>
    /// Indexed by the grade number in JudgeResult, so grade 0 shows perfect and grade 4 shows miss.
    /// The Inspector can override the array.
    /// </summary>
    [SerializeField]
    private string[] gradeName = new string[] { "perfect", "great", "cool", "bad", "miss" };

    #region Private
    private GameObject _panel {
        get {
            return items[(int)ItemFlag.Panel];
        }
    }

    private UILabel _songTitle {
        get {
            return items[(int)ItemFlag.SongTitle].GetComponent<UILabel>();
        }
    }

    private UILabel _songTime {
        get {
            return items[(int)ItemFlag.SongTime].GetComponent<UILabel>();
        }
    }

    private UITweener _songProgress {
        get {
            return items[(int)ItemFlag.SongProgress].GetComponent<UITweener>();
        }
    }

    private UICheckbox _sceneSwitch {
        get {
            return items[(int)ItemFlag.SceneSwitch].GetComponent<UICheckbox>();
        }
    }

    private UICheckbox _cameraSwitch {
        get {
            return items[(int)ItemFlag.CameraSwitch].GetComponent<UICheckbox>();
        }
    }

    private GameObject _gradeAnimate {
        get {
            return items[(int)ItemFlag.GradeAnimate];
        }
    }

    private GameObject _buttonCondition {
        get {
            return items[(int)ItemFlag.ButtonCondition];
        }
    }

    private GameObject _panelMarryCondition {
        get {
            return items[(int)ItemFlag.PanelMarryCondition];
        }
    }

    private UISprite _gradeSprite {
        get {
            // Looked up by child name under the grade animation object on first use and cached
            // after that. The grade and combo widgets below follow the same pattern.
            if (null == _uiData.gradeSprite) {
                _uiData.gradeSprite = _gradeAnimate.transform.Find("GradeSprite").GetComponent<UISprite>();
            }

            return _uiData.gradeSprite;
        }
    }

    private UISprite _comboXPurple {
        get {
            if (null == _uiData.comboXPurple) {
                _uiData.comboXPurple = _gradeAnimate.transform.Find("ComboXPurple").GetComponent<UISprite>();
            }

            return _uiData.comboXPurple;
        }
    }

    private TweenRoll _gradeCombo {
        get {
            if (null == _uiData.gradeCombo) {
                _uiData.gradeCombo = _gradeAnimate.transform.Find("GradeCombo").GetComponent<TweenRoll>();
            }

            return _uiData.gradeCombo;
        }
    }

    private UILabel[] _roles {
        get {
            if (null == _uiData.roles) {
                // One label per rank row, taken from each row's Name child. _scores does the same
                // with Score children, so both arrays match ranks in length and order.
                _uiData.roles = new UILabel[ranks.Length];
                for (int i = 0; ranks.Length != i; ++i) {
                    Transform nameTransform = ranks[i].transform.Find("Name");
                    _uiData.roles[i] = nameTransform.GetComponent<UILabel>();
                }
            }

            return _uiData.roles;
        }
    }

    private UILabel[] _scores {
        get {
            if (null == _uiData.scores) {
                _uiData.scores = new UILabel[ranks.Length];
                for (int i = 0; ranks.Length != i; ++i) {
                    Transform scoreTransform = ranks[i].transform.Find("Score");
                    _uiData.scores[i] = scoreTransform.GetComponent<UILabel>();
                }
            }

            return _uiData.scores;
        }
    }

    private GameObject startUI {
        get {
            return items[(int)ItemFlag.StartUI];
        }
    }

    private GameObject _buttonBack {
        get {
            return items[(int)ItemFlag.ButtonBack];
        }
    }

    #endregion Private

    #region MonoBehavior
    void Awake() {
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.TimePass, TimePass);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.StartDance, PlayMusic);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.StartDance, SortScores);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.OnlookerSet, OnlookerSet);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.RoleState, SortScores);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.RoleLeave, SortScores);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.JudgeResult, JudgeResult);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.RefreshScores, SortScores);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.EndDance, EndDance);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.RoleShowStart, ShowStartUI);


        // Both checkboxes stay disabled until Start has set their starting state from scene_flag
        // and camera_flag.
        _sceneSwitch.enabled = false;
        _cameraSwitch.enabled = false;
    }

    void Start() {
        _songTitle.text = EventControl<DanceControl, int>.instance.GetDanceData("songTitle").ToString();
        _sceneSwitch.startsChecked = 1 == EventControl<DanceControl, int>.instance.GetDanceData("scene_flag").ToInt();
        _cameraSwitch.startsChecked = 1 == EventControl<DanceControl, int>.instance.GetDanceData("camera_flag").ToInt();
        _sceneSwitch.enabled = true;
        _cameraSwitch.enabled = true;

        //是否显示婚礼条件按钮
        if ((int)DanceType.Marry == EventControl<DanceControl, int>.instance.GetDanceData("danceType").ToByte()) {
            _buttonCondition.SetActive(true);

        } else {
            _buttonCondition.SetActive(false);

        }
    }
    #endregion MonoBehavior

    #region Event
    private void PlayMusic(object[] args) {
        // The progress tween runs one second shorter than the song: a songEndTime of 180 gives a
        // duration of 179.
        _songProgress.duration = EventControl<DanceControl, int>.instance.GetDanceData("songEndTime").ToFloat() - 1;
        _songProgress.Play(true);
    }
    /// <summary>
    /// 过游戏时间
    /// </summary>
    private void TimePass(object[] args) {
        // Updates only while the panel is visible. The remaining time is truncated to whole
        // seconds, and dropping the first three characters of the hh:mm:ss text leaves mm:ss, so
        // 75 seconds show as 01:15. When the value reaches exactly 0, the panel is hidden, which
        // also stops further updates.
        if (_panel.activeInHierarchy) {
            float songEndTime = EventControl<DanceControl, int>.instance.GetDanceData("songEndTime").ToFloat();
            int timeLeft = (int)(songEndTime - EventControl<DanceControl, int>.instance.passTime);

            if (0 == timeLeft) {
                _panel.SetActive(false);
            } else {
                TimeSpan spent = new TimeSpan(0, 0, timeLeft);
                _songTime.text = spent.ToString().Substring(3);
            }
        }
    }

    private void OnlookerSet(object[] args) {
        bool onlooker = EventControl<DanceControl, int>.instance.GetDanceData("onlooker").ToBoolean();
        // Only ever shows the back button; a later event with onlooker false leaves it as it is.
        if (onlooker) {
            _buttonBack.SetActive(onlooker);
        }
    }

    private void OnSceneSwitch(bool hide) {
        JsonData switchJson = new JsonData();
        // A checked switch means hide, so the value is inverted into show. OnCameraSwitch inverts
        // its value into play in the same way.
        switchJson["show"] = !hide;
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.SwitchScene, switchJson.ToJson());
    }

    private void OnCameraSwitch(bool stop) {
        JsonData switchJson = new JsonData();
        switchJson["play"] = !stop;
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.SwitchCamera, switchJson.ToJson());
    }

    private void OnBackLobbyClick() {
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.DanceLeave);
    }

    /// <summary>
    /// 评分
    /// </summary>
    /// <param name="args">
    /// {
    ///     grade : "perfect"
    ///     combo : 20
    /// }
    /// </param>
    private void JudgeResult(object[] args) {
        string resultData = (string)args[0];
        JsonData resultJson = JsonMapper.ToObject(resultData);
        // grade indexes gradeName directly. A combo of 0 or 1 hides the combo digits and the X
        // sprite. Larger combos roll the digits to the new value, and from 10 upward the digits
        // are placed further right.
        int grade = resultJson["grade"].ToInt();
        int combo = resultJson["combo"].ToInt();
        _gradeAnimate.SetActive(true);
        _gradeSprite.spriteName = gradeName[grade];
        if (combo > 1) {
            _gradeCombo.changeTo = combo;
            _gradeCombo.transform.localPosition = combo < 10 ? new Vector3(257, -46, 0) : new Vector3(306, -46, 0);
        }
        // 隐藏Combo
        foreach (UISprite sprite in _gradeCombo.GetComponentsInChildren<UISprite>()) {
            sprite.alpha = combo > 1 ? 1 : 0;
        }
        // 隐藏XCombo
        _comboXPurple.alpha = combo > 1 ? 1 : 0;

        _gradeAnimate.animation.Play();
        // Each judgement starts another coroutine, which hides the animation object once the
        // animation stops playing.
        StartCoroutine(DisableWhenPlayFinish());
    }

    private IEnumerator DisableWhenPlayFinish() {
        while (_gradeAnimate.animation.isPlaying) {
            yield return 1;
        }
        _gradeAnimate.SetActive(false);
    }

    /// <summary>
    /// 排序得分板
    /// </summary>
    private void SortScores(object[] args) {
        string danceData = EventControl<DanceControl, int>.instance.danceData;
        JsonData danceDataJson = JsonMapper.ToObject(danceData);
        // Nothing happens until danceData contains a slots object.
        if (!danceDataJson.ContainsKey("slots")) {
            return;
        }

        // Team mode: rows come in pairs, with even indexes for the red team and odd indexes for
        // the blue team, so 8 rows hold up to 4 members per team. rankList keeps row order and
        // holds -1 for empty rows.
        if (danceDataJson.ContainsKey("red_team") && danceDataJson.ContainsKey("blue_team")) {
            JsonData redTeam = danceDataJson["red_team"];
            JsonData blueTeam = danceDataJson["blue_team"];
            JsonData rolesJson = danceDataJson["roles"];

            List<int> rankList = new List<int>();

            for (int rank = 0; rank != ranks.Length / 2; ++rank) {
                int rankIndex = rank * 2;
                int roleSlot = RefreshTeam(rankIndex, rolesJson, redTeam);
                rankList.Add(roleSlot);

                int rankIndex2 = rank * 2 + 1;
                int roleSlot2 = RefreshTeam(rankIndex2, rolesJson, blueTeam);
                rankList.Add(roleSlot2);
            }

            JsonData slotsSwapJson = new JsonData();
            JsonData contentJson = new JsonData();
            for (int i = 0; i < rankList.Count; i++) {
                JsonData slotData = new JsonData();
                int roleSlot = rankList[i];
                slotData["slot"] = roleSlot;
                contentJson.Add(slotData);
            }
            slotsSwapJson["content"] = contentJson;
            EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.SortScoreResort, slotsSwapJson.ToJson());
        } else {
            // Free-for-all mode: each slot's role is looked up by the slot's value, and the
            // (score, name) pairs are sorted with the highest score first.
            List<KeyValuePair<int, string>> list = new List<KeyValuePair<int, string>>();

            foreach (string key in danceDataJson["slots"].Keys) {
                var roleData = danceDataJson["roles"][danceDataJson["slots"][key].ToString()];
                int roleScore = roleData["score"].ToInt();
                string roleName = roleData["name"].ToString();

                list.Add(new KeyValuePair<int, string>(roleScore, roleName));
            }

            list.Sort((x, y) => Math.Sign(y.Key - x.Key));


            // Rows are filled in sorted order and any remaining rows are hidden, so 3 roles on a
            // 5-row board leave rows 3 and 4 hidden.
            int i = 0;
            foreach (KeyValuePair<int, string> kp in list) {
                _roles[i].text = kp.Value;
                _scores[i].text = kp.Key.ToString();
                ranks[i].SetActive(true);
                ++i;
            }
            for (; i != ranks.Length; ++i) {
                ranks[i].SetActive(false);
            }

            // After the swap event, the sorted names are mapped back to slots through GetDanceSlot
            // and sent in rank order.
            EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.SwapRolePosition);

            JsonData slotsSwapJson = new JsonData();
            JsonData contentJson = new JsonData();
            for (int j = 0; j < list.Count; j++) {
                JsonData slotData = new JsonData();
                int roleSlot = EventControl<DanceControl, int>.instance.GetDanceSlot(list[j].Value.ToString());
                slotData["slot"] = roleSlot;
                contentJson.Add(slotData);
            }
            slotsSwapJson["content"] = contentJson;
            EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.SortScoreResort, slotsSwapJson.ToJson());
        }
    }

    private int RefreshTeam(int rankIndex, JsonData rolesData, JsonData teamData) {
        // Row rankIndex shows member rankIndex / 2 of the given team, so row 5 shows the third
        // blue member. The method returns that role's id. It returns -1 and hides the row when the
        // team is too short or the role has no entry in roles.
        int teamIndex = rankIndex / 2;
        if (teamIndex < teamData.Count) {
            int role = teamData[teamIndex].ToInt();
            string roleNum = role.ToString();
            if (rolesData.ContainsKey(roleNum)) {
                JsonData rankData = rolesData[roleNum];
                _scores[rankIndex].text = rankData["score"].ToString();
                _roles[rankIndex].text = rankData["name"].ToString();
                ranks[rankIndex].SetActive(true);
                return role;
            } else {
                ranks[rankIndex].SetActive(false);
                return -1;
            }
        } else {
            ranks[rankIndex].SetActive(false);
            return -1;
        }
    }

    private void EndDance(object[] args) {
        // Hides the panel, the marriage button and panel, every score row and the back button.
        _panel.SetActive(false);
        _buttonCondition.SetActive(false);
        CloseMarryCondition();

        foreach (GameObject rankObject in ranks) {
            rankObject.SetActive(false);
        }

        _buttonBack.SetActive(false);
    }

    private void OpenMarryCondition() {
        _panelMarryCondition.SetActive(true);
    }
    private void CloseMarryCondition() {
        _panelMarryCondition.SetActive(false);
    }

    private void ShowStartUI(params object[] obj) {
        // Acts only when the first argument's text is 0. It lights stars 1 up to the song
        // difficulty, capped at 5, so a difficulty of 7 shows five stars. Stars are only switched
        // on here, never off.
        if (!obj[0].ToString().Equals("0")) {
            return;
        }

        JsonData msgJson = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);

        string songTitle = msgJson["songTitle"].ToString();
        // The BPM is rounded to a whole number, so 128.6 shows as 129.
        string songBPM = msgJson["songBPM"].ToFloat().ToString("f0");
        int songDifficulty = EventControl<DanceControl, int>.instance.GetDanceData("songDifficulty").ToInt();
        byte danceMode = EventControl<DanceControl, int>.instance.GetDanceData("danceMode").ToByte();

        startUI.SetActive(true);
        startUI.transform.GetChild(0).FindChild("Song").FindChild("LabelSongName").gameObject.GetComponent<UILabel>().text = songTitle;
        startUI.transform.GetChild(0).FindChild("BMP").FindChild("LabelBMPValue").gameObject.GetComponent<UILabel>().text = songBPM;
        startUI.transform.GetChild(0).FindChild("Mode").FindChild("SpriteMode").gameObject.GetComponent<UISprite>().spriteName = GetSpriteNameByGameMode(danceMode);
        for (int i = 1; i <= songDifficulty && i <= 5; i++) {

            startUI.transform.GetChild(0).FindChild("Grade").FindChild("SpriteStar" + i).gameObject.SetActive(true);
        }
    }

    private string GetSpriteNameByGameMode(byte danceMode) {
        // Any mode other than the three listed falls through to the last sprite name.
        string spriteName = string.Empty;
        if (danceMode == (byte)GameModeType.FREE) {
            spriteName = "MoShi_ZiYouMoShi";
        } else if (danceMode == (byte)GameModeType.SYNCHRONOUS) {
            spriteName = "MoShi_TongBuMoShi";
        } else if (danceMode == (byte)GameModeType.ONLY_FEET) {
            spriteName = "MoShi_QingLvMoShi";
        } else {
            spriteName = "MoShi_DouWuMoShi";
        }
        return spriteName;
    }

    public void HideStartUI() {
        // Public so that other code can close the banner; nothing in this class calls it.
        startUI.SetActive(false);

    }

    #endregion Event
}
