/*
 * Shows the end-of-round result. When StatisDance arrives with its JSON, it stores gold and
 * experience and opens the success popup on result 0; otherwise it opens the failure popup, and
 * also the retry item while resurrectTimes is non-zero. Once either popup is up and PopupMask
 * reports a selection, Update goes back to the previous scene a single time.
 */
using UnityEngine;

public class RiftStatis : MonoBehaviour
{
    enum ItemFlag
    {
        Success,
        Failure,
        Again
    }

    /// <summary>
    /// Indexed by ItemFlag, so it needs at least three entries in the order success, failure,
    /// again.
    /// </summary>
    public GameObject[] items;
    public string[] extraFields;
    public GameObject[] extraItems;
    private StatisData _statisData = new StatisData();

    private GameObject _success
    {
        get { return items[(int)ItemFlag.Success]; }
    }

    private GameObject _failure
    {
        get { return items[(int)ItemFlag.Failure]; }
    }

    private GameObject _again
    {
        get { return items[(int)ItemFlag.Again]; }
    }

    public int gold
    {
        get { return _statisData.gold; }
        private set { _statisData.gold = value; }
    }

    public int experience
    {
        get { return _statisData.experience; }
        private set { _statisData.experience = value; }
    }

    public int rewardKey
    {
        // Reads the first reward entry, or 0 when there is none; rewardValue does the same with
        // times.
        get { return Singleton<RewardsManager>.instance[0] == null ? 0 : Singleton<RewardsManager>.instance[0].itemCode; }
    }

    public int rewardValue
    {
        get { return Singleton<RewardsManager>.instance[0] == null ? 0 : Singleton<RewardsManager>.instance[0].times; }
    }

    public int rebornCost
    {
        get { return Singleton<RiftManager>.instance.rebornCost; }
    }

    private bool _onBackClick
    {
        get { return _statisData.onBackClick; }
        set { _statisData.onBackClick = value; }
    }

    void Awake()
    {
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.StatisDance, StatisDance);
    }

    void Update()
    {
        // _onBackClick is set after going back, so later frames do not call BackToPreviousScene
        // again.
        if (!_onBackClick && PopupMask.selected)
            if (_success.activeInHierarchy || _failure.activeInHierarchy)
                OnBackClick();
    }

    void OnDestroy()
    {
        EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.StatisDance, StatisDance);
        Singleton<RewardsManager>.instance.Clear();
    }

    private void OnBackClick()
    {
        Singleton<SwitchSceneManager>.instance.BackToPreviousScene();
        _onBackClick = true;
    }

    /// <summary>
    /// Uses up one resurrection before asking for a new start; RiftNetwork.OnTuiTuStartAck then
    /// enters the game scene on result 0.
    /// </summary>
    private void OnAgainClick()
    {
        Singleton<RiftManager>.instance.resurrectTimes--;
        Singleton<RiftManager>.instance.OnTuiTuStartReq();
    }

    private void GotoStarFashion()
    {
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateLobby);
    }

    private void GotoShop()
    {
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateShop);
    }

    private void StatisDance(object[] args)
    {
        string strArgs = (string)args[0];
        LitJson.JsonData data = LitJson.JsonMapper.ToObject(strArgs);
        int result = data["result"].ToInt();

        if (result == 0)
        {
            experience = data["EXP"].ToInt();
            gold = data["gold"].ToInt();
            _success.SetActive(true);
            PopupMask.instance.Add(_success.transform, string.Empty);
        }
        else
        {
            _failure.SetActive(true);
            PopupMask.instance.Add(_failure.transform, string.Empty);

            if (Singleton<RiftManager>.instance.resurrectTimes != 0)
            {
                _again.SetActive(true);
            }
        }
    }

    class StatisData
    {
        public int gold;
        public int experience;
        public bool onBackClick;
    }
}
