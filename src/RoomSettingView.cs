/*
 * Room settings panel that lets the player pick a scene, a dance mode and a song, and claim star
 * rewards. Awake reads the shared room data, saves each reward button's label text, pre-checks a
 * song tab, scrolls the scene and mode carousels to the current values and wires their arrow
 * buttons. OnEnable refreshes the star total and reward buttons every time the panel opens. Song
 * tab toggles filter the room's song list into the grid, and confirming turns each carousel's
 * centered child into an index, fires ROOM_CONFIRM_SETTING and hides the panel.
 */
using System.Collections.Generic;
using UnityEngine;

//房间设置面板
public class RoomSettingView : BaseView
{
    [SerializeField]
    private UILabel m_labelStarTotalNum;        //我的音符数
    [SerializeField]
    private UICenterOnChild m_SceneSelect;
    [SerializeField]
    private UICenterOnChild m_ModelSelect;
    [SerializeField]
    private UICenterOnChild m_RewardSelect;
    [SerializeField]
    private GameObject m_SceneLeft;
    [SerializeField]
    private GameObject m_SceneRight;
    [SerializeField]
    private GameObject m_ModelLeft;
    [SerializeField]
    private GameObject m_ModelRight;
    [SerializeField]
    private GameObject m_RewardLeft;
    [SerializeField]
    private GameObject m_RewardRight;
    [SerializeField]
    private GridIntContents m_songIDContents;
    [SerializeField]
    private UICheckbox[] m_songTabGroup;
    [SerializeField]
    private ResourceLoad[] m_rewardAvatar2DGroup;
    [SerializeField]
    private UIButton[] m_rewardGetBtnGroup;

    private RoomData m_roomData;
    private SONG_TYPE m_songTabType;
    private int m_songKey;
    private SONG_TYPE m_songTabTypeSelect;      //选择的界签类型
    private string[] m_rewardBtnText;           //领取按钮初始文字

    /// <summary>
    /// Maps a mode carousel position to a dance mode value: position 1 means mode 2, position 2
    /// means mode 1. OnInitMode uses it in reverse and OnPanelSongBaseOK uses it forward.
    /// </summary>
    private readonly byte[] ModeIndex = new byte[] { 0, 2, 1, 3};
    /// <summary>
    /// Star totals needed per reward slot, e.g. slot 1 needs 40. Slots past the third have no
    /// threshold check.
    /// </summary>
    private readonly int[] RewardStarNum = new int[] { 20, 40, 60 };

    private void Awake()
    {
        m_roomData = DataShortcut.M_RoomData;
        // Saved before OnInitReward overwrites the labels, so a button that becomes claimable
        // again gets its original text back.
        m_rewardBtnText = new string[m_rewardGetBtnGroup.Length];
        for (int i = 0; i != m_rewardGetBtnGroup.Length; i++)
            m_rewardBtnText[i] = m_rewardGetBtnGroup[i].transform.GetComponentInChildren<UILabel>().text;
        OnInitTab();
        OnInitScene();
        OnInitMode();

        OnInitUIGridCenterComp(m_SceneSelect, m_SceneLeft, m_SceneRight);
        OnInitUIGridCenterComp(m_ModelSelect, m_ModelLeft, m_ModelRight);
        // Reward children's name digits are one higher than their position, so subtracting 1 maps
        // the first child to index 0.
        OnInitUIGridCenterComp(m_RewardSelect, m_RewardLeft, m_RewardRight, 1);
    }

    private void OnEnable()
    {
        OnInitSongStarInfo();
        OnInitReward();
        //隐藏小气泡
        PopupMask.instance.Add(TransCache, string.Empty);
    }

    private void OnDisable()
    {
        PopupMask.instance.Remove(TransCache);
    }

    //初始化界签
    private void OnInitTab()
    {
        var roomData = DataShortcut.M_RoomData;
        // Rand type 0 selects type 1 and tab 0; otherwise both follow the stored value, e.g. rand
        // type 3 gives type 3 and tab index 2.
        this.m_songTabTypeSelect = (SONG_TYPE)(roomData.M_SongRandType == 0 ? 1 : roomData.M_SongRandType);
        var tabindex = roomData.M_SongRandType == 0 ? 0 : roomData.M_SongRandType - 1;

        for (int i = 0; i != this.m_songTabGroup.Length; i++)
        {
            var label = this.m_songTabGroup[i];
            label.startsChecked = (i == tabindex);
        }
    }

    //初始化场景
    private void OnInitScene()
    {
        var roomData = DataShortcut.M_RoomData;
        //UIPanel有clipping属性  打开Center Child On Drag 可能导致位置偏移
        var index = roomData.MapIsRand ? 0 : roomData.M_RoomMapID + 1;
        var cellWidth = m_SceneSelect.GetComponent<UIGrid>().cellWidth;
        var offsetW = cellWidth * index;
        m_SceneSelect.transform.localPosition += new Vector3(-offsetW, 0);

        var clipRange = m_SceneSelect.GetComponent<UIPanel>().clipRange;
        m_SceneSelect.GetComponent<UIPanel>().clipRange = clipRange + new Vector4(offsetW, 0, 0, 0);
    }

    //初始化模式
    private void OnInitMode()
    {
        // Inverse lookup through ModeIndex, e.g. mode 2 is found at position 1.
        var index = System.Array.IndexOf(this.ModeIndex, (byte)DataShortcut.M_RoomData.M_DanceMode);
        var cellWidth = m_ModelSelect.GetComponent<UIGrid>().cellWidth;
        var offsetW = cellWidth * index;
        m_ModelSelect.transform.localPosition += new Vector3(-offsetW, 0);

        var clipRange = m_ModelSelect.GetComponent<UIPanel>().clipRange;
        m_ModelSelect.GetComponent<UIPanel>().clipRange = clipRange + new Vector4(offsetW, 0, 0, 0);
    }

    //初始化UIGridCenterComp相关组件
    private void OnInitUIGridCenterComp(
        UICenterOnChild gridCenterComp, GameObject left, GameObject right, int offset = 0)
    {
        // Runs after each centering ends: the left arrow hides on the first child, the right arrow
        // on the last.
        gridCenterComp.onFinished += () =>
        {
            var index = this.SelectObjectToIndex(gridCenterComp) - offset;
            left.SetActive(index != 0);
            right.SetActive(index != gridCenterComp.transform.childCount - 1);
        };
    }

    //初始化音符个数
    private void OnInitSongStarInfo()
    {
        RoomData roomData = DataShortcut.M_RoomData;
        // The stored title counts only when rand type is 0. A key of 0 is the random entry that
        // SwitchSongTabType puts first.
        m_songKey = roomData.M_SongRandType == 0 ? roomData.M_SongTitle : 0;
        m_labelStarTotalNum.text = roomData.GetSongStarTotalNum().ToString();
    }

    //初始化音符奖励
    private void OnInitReward()
    {
        RoomData roomData = DataShortcut.M_RoomData;
        for (int i = 0; i != m_rewardAvatar2DGroup.Length; i++)
        {
            var pair = roomData.GetSongRewardInfo(i);
            // Slots whose Key is -1 or Value is 255 are skipped and keep whatever they showed
            // before.
            if (pair.Key == -1) continue;
            if (pair.Value == 255) continue;

            //音符UI贴图服务器未提供
            // 用2D模型图片名代替
            m_rewardAvatar2DGroup[i].resourceName = pair.Key.ToString();

            var btn = m_rewardGetBtnGroup[i];
            var lab = btn.transform.GetComponentInChildren<UILabel>();
            // Value 1 means already claimed. Otherwise the slot is locked while stars are short,
            // e.g. a total of 35 unlocks slot 0 (20) but not slot 1 (40).
            if (pair.Value == 1)
            {
                lab.text = UserMgr.getInstance.languageReader[LanguageKey.STATE_ROOM_PARSE_GET_BUTTON_TIP2];
                btn.isEnabled = false;
            }
            else if (i < RewardStarNum.Length && roomData.GetSongStarTotalNum() < RewardStarNum[i])
            {
                lab.text = UserMgr.getInstance.languageReader[LanguageKey.STATE_ROOM_PARSE_GET_BUTTON_TIP1];
                btn.isEnabled = false;
            }
            else
            {
                lab.text = m_rewardBtnText[i];
                btn.isEnabled = true;
            }
        }
    }

    //全部音符
    private void OnMusicTypeSekectAll(bool check)
    {
        // Toggle callbacks also fire when a tab is unchecked; only the newly checked tab rebuilds
        // the list.
        if (!check)
            return;

        var songIDs = DataShortcut.M_RoomData.m_songIDs;
        this.SwitchSongTabType(SONG_TYPE.ALL, songIDs);
    }

    //新歌
    private void OnMusicTypeSekectNew(bool check)
    {
        if (!check)
            return;

        var songIDs = DataShortcut.M_RoomData.m_songIDs.FindAll(songID =>
        {
            return Singleton<MusicInfoManager>.instance.GetSongNewHotByID(songID).Contains("new");
        });
        this.SwitchSongTabType(SONG_TYPE.NEW, songIDs);
    }

    //简单
    private void OnMusicTypeSekectEasy(bool check)
    {
        if (!check)
            return;

        var songIDs = DataShortcut.M_RoomData.m_songIDs.FindAll(songID =>
        {
            // Difficulty below 4 counts as easy and 4 or more as hard, so the two tabs split the
            // list with no overlap.
            return Singleton<MusicInfoManager>.instance.GetSongDiffByID(songID) < 4;
        });
        this.SwitchSongTabType(SONG_TYPE.EASY, songIDs);
    }

    //困难
    private void OnMusicTypeSekectDiff(bool check)
    {
        if (!check)
            return;

        var songIDs = DataShortcut.M_RoomData.m_songIDs.FindAll(songID =>
        {
            return Singleton<MusicInfoManager>.instance.GetSongDiffByID(songID) >= 4;
        });
        this.SwitchSongTabType(SONG_TYPE.DIFF, songIDs);
    }

    //切换音乐类型界签
    private void SwitchSongTabType(SONG_TYPE  songTabType, List<int> songIDs)
    {
        // Re-checking the tab that is already shown keeps the grid and its selection as they are.
        if (this.m_songTabType == songTabType)
            return;

        var intContents = new List<int>();
        intContents.Add(0);     //添加随机一项
        intContents.AddRange(songIDs);

        this.m_songIDContents.resourceGrid.Reset();
        this.m_songIDContents.intContents = intContents;
        this.m_songIDContents.resourceGrid.refreshCount = this.m_songIDContents.intContents.Count;
        // With the random entry chosen, index 0 is selected only on the tab where it was chosen. A
        // real song key is looked up in this tab's filtered list.
        if (this.m_songKey == 0)
        {
            if (songTabType == this.m_songTabTypeSelect)
            {
                this.m_songIDContents.resourceGrid.selectionIndex = 0;
            }
        }
        else
        {
            this.m_songIDContents.resourceGrid.selectionIndex = intContents.IndexOf(this.m_songKey);
        }

        this.m_songTabType = songTabType;
    }

    //点击了选择歌曲按钮
    private void ChooseSongClick(GameObject go)
    {
        // Saves the song and its tab, so SwitchSongTabType reselects them when the player comes
        // back to that tab.
        this.m_songKey = (int)this.m_songIDContents.selectedItem;
        this.m_songTabTypeSelect = this.m_songTabType;

        m_songIDContents.resourceGrid.RefreshCells();
    }

    private void GetSongReward(GameObject go)
    {
        string s = go.name;
        // The reward index is the last character of the clicked button's name, e.g. "Get2" gives
        // 2, so names must end in a single digit.
        var index = byte.Parse(s.Substring(s.Length - 1));
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_SONG_STAR_GET_REWARD_CLICK, index);
    }

    public void GetSongRewardResult(byte rewardIndex)
    {
        // Marks that slot as claimed and disables its button, the same state OnInitReward shows
        // for Value 1.
        var btn = m_rewardGetBtnGroup[rewardIndex];
        var lab = btn.transform.GetComponentInChildren<UILabel>();
        lab.text = UserMgr.getInstance.languageReader[LanguageKey.STATE_ROOM_PARSE_GET_BUTTON_TIP2];
        btn.isEnabled = false;
    }

    //关闭自身界面
    private void Close()
    {
        this.gameObject.SetActive(false);
    }

    //确定了场景、模式信息
    private void OnPanelSongBaseOK()
    {
        var sceneID = this.SelectObjectToIndex(m_SceneSelect);
        var danceMode = this.SelectObjectToIndex(m_ModelSelect);
        // With no centered child, the mode stays as it is; otherwise the position goes through
        // ModeIndex.
        var danceType = (byte)(danceMode == -1 ? DataShortcut.M_RoomData.M_DanceMode : (DANCE_MODE)ModeIndex[danceMode]);
        // Sends the scene index, the number of scene children, the mode, the song key and the tab
        // type, in that order.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_CONFIRM_SETTING,
            sceneID, m_SceneSelect.transform.childCount,
            danceType, this.m_songKey, (byte)this.m_songTabType);
        this.Close();
    }

    //选择物体转换成索引 
    private int SelectObjectToIndex(UICenterOnChild selection)
    {
        // Returns -1 when nothing is centered; otherwise the last character of the child's name as
        // a digit, e.g. "Scene7" gives 7.
        if (selection.centeredObject == null) return -1;

        var m_s = selection.centeredObject.name;
        var m_n = int.Parse(m_s.Substring(m_s.Length - 1));

        return m_n;
    }
}
