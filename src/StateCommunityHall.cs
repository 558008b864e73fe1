/*
 * Runs the community hall scene. Awake publishes this object as the static instance, shares the
 * waiting panel and popup parent with the recharge and popup classes, and may start GPS. Start
 * begins the new-player guide, syncs time, shows the music title and state, sends request 700/94
 * and turns the waiting panel on. The handlers react to server replies for the private upload
 * path, room invitations, red-packet broadcasts and the casino machine id. Button methods toggle
 * music, accept or dismiss invitations and switch scenes.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using System.IO;
using UnityEngine;

public class StateCommunityHall : EventBehaviour
{
	public GameObject PanelWaiting;
    public GameObject RedBall;
    public GameObject RedBallMail;
    public GameObject RedBallAch;
    public GameObject PanelMask;
    public UILabel AchCount;
    public UILabel MailCount;
    public UILabel UnreadCount;
    public UILabel ActivityCount;
    public UILabel NoticeText;
    byte byInviteRoomNum;
    string strInviteRoomPwd;
    public GameObject PanelUpdate;
    public UILabel PanelUpdateTxt;
    public GameObject RedPacket;
    public UILabel redPacketLab;

    public GameObject Panelinvite;
    public UILabel invitelabel;
    public GameObject PopupMaskPanel;

    void Awake()
    {
		// Set in Awake so other scripts can reach the hall before any Start runs.
		instance = this;
        RechargeDialog.PanelWaiting = PanelWaiting;
        RechargeAppStore.PanelWaiting = PanelWaiting;
        Popup.popupParent = popupParent;
		Singleton<SocialInfoManager>.instance.initXinGe ();
		// If a hint is still needed and Agree.txt is missing under persistentDataPath, nothing
		// happens here and isNeedHint stays true. Otherwise GPS starts only when isCloseLBS is 1
		// and LBS has not been obtained yet, and the hint flag is cleared.
		if (UserMgr.getInstance.isNeedHint && !File.Exists (Application.persistentDataPath + "/Agree.txt")) {
		} else {
			if (UserMgr.getInstance.isCloseLBS == 1 && !GPSManager.getInstance.isGetLBS) {
				StartCoroutine (GPSManager.getInstance.StartGPS ());
			}
			UserMgr.getInstance.isNeedHint = false;
		}
    }

	void Start()
	{
		SingletonBehaviour<NewPlayerGuideManager>.instance.StartGuide();

        Singleton<TimeUtils>.instance.SynTime();
        Singleton<TimeUtils>.instance.SynTime_battle();
        SongName.text = SingletonBehaviour<GameMainControl>.instance.GetBGMusicSystem().GetMusicName();
        // The "Off" sprite is shown while music plays; here only Playing counts, whereas
        // UpdateMusicStatus also counts Loading.
        MusicState.spriteName = SingletonBehaviour<GameMainControl>.instance.GetBGMusicSystem().GetPlayingState() == BGMusicState.Playing ? "G_Bt_MusicOff" : "G_Bt_MusicOn";
        Singleton<ClientSocket>.instance.SendMessage(700, 94);
        Calculagraph.timeSpan = TimeSpan.Zero;
        // The waiting panel stays on until MSG_XG_PRIVATE_TALK_PATH_ACK turns it off and reveals
        // the scene.
        PanelWaiting.SetActive(true);
	}

    void LateUpdate()
    {
        Singleton<ClientSocket>.instance.SwitchWaiting(PanelWaiting);
    }

    void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android the back key opens a confirmation dialog whose confirm action quits the
            // game.
            if (Singleton<Platform>.instance.isEscapeDown())
            {
                SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_197], ExitGame, null, false);
            }
        }
        // The song name is refreshed every frame so track changes show up without an event.
        SongName.text = SingletonBehaviour<GameMainControl>.instance.GetBGMusicSystem().GetMusicName();
    }

    void MSG_XG_PRIVATE_TALK_PATH_ACK(Message msg)
    {
        msg.Clear();
        string path = string.Empty;
        msg.Pop(ref path);
        // Backslashes become forward slashes, e.g. "up\load" is stored as "up/load".
        UserMgr.getInstance.strPrivateUploadPath = path.Replace("\\", "/");
        PanelWaiting.SetActive(false);
        HideSceneLoad.ShowScene = true;
    }

    private void ExitGame()
    {
        Application.Quit();
    }
    private void MSG_XG_INVITE_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        string invitemsg = string.Empty;
        byte roomnum = 0;
        byte roomType = 0;
        string pwd = string.Empty;
        msg.Pop<int>(ref result);
        // A nonzero result pops nothing further and leaves the invite panel closed.
        if(result == 0)
        {
            // The fields are popped in server order: text, room number, room type, password.
            // A wedding room's invitation is the marriage invitation (RoomMessage.XG_INVITE_ACK).
            msg.Pop<string>(ref invitemsg).Pop<byte>(ref roomnum).Pop<byte>(ref roomType).Pop<string>(ref pwd);
            if (roomType == (byte)ROOM_TYPE.WEDDING)
            {
                return;
            }
            // Kept for EnterInviteRoom, which sends them as the room entry request if the player
            // accepts.
            byInviteRoomNum = roomnum;
            strInviteRoomPwd = pwd;
            SetGameObjectActive(Panelinvite, true, string.Empty);
            // Text is the invite message, then KEY_168, the room number and KEY_169, in that
            // order.
            invitelabel.text = invitemsg+UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_168]+roomnum+UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_169];
        }
    }

    private void EnterInviteRoom()
    {
       RoomMessage.RM_INTO_REQ(byInviteRoomNum,strInviteRoomPwd);
    }
    private void OnClickCharmkinviteResume()
    {
        SetGameObjectActive(Panelinvite, false, string.Empty);
    }

	public UISprite MusicState;//音乐开关
	
	public UILabel SongName;
	public TweenPosition SongNameTween;
    public float MusicProgressX;

    public GameObject popupParent;

	public void ChangeMusicState()
	{
        // Plays only when the state is neither Playing nor Loading; otherwise it pauses, so
        // pressing during loading pauses the music.
        if (SingletonBehaviour<GameMainControl>.instance.GetBGMusicSystem().GetPlayingState() != BGMusicState.Playing && SingletonBehaviour<GameMainControl>.instance.GetBGMusicSystem().GetPlayingState() != BGMusicState.Loading)//开
		{						
			SingletonBehaviour<GameMainControl>.instance.GetBGMusicSystem().Play();
		}
		else//关
		{			
			SingletonBehaviour<GameMainControl>.instance.GetBGMusicSystem().Pause();
		}
		UpdateMusicStatus();
	}
	
	private void UpdateMusicStatus()
	{
        string spriteName = SingletonBehaviour<GameMainControl>.instance.GetBGMusicSystem().GetPlayingState() == BGMusicState.Playing || SingletonBehaviour<GameMainControl>.instance.GetBGMusicSystem().GetPlayingState() == BGMusicState.Loading ?
            "G_Bt_MusicOff" : "G_Bt_MusicOn";
		MusicState.spriteName = spriteName;
	}

    public ShieldSystem M_ShielSystem;

	public static StateCommunityHall instance;
	/// <summary>
	/// 背景音乐label滚动动画
	/// </summary>
	private void tweenMusicTitle()
	{
        // If the label has no font yet, it is taken from the AssetUpdate cache by the label's font
        // name.
        if (SongName.font == null && SingletonBehaviour<AssetUpdate>.instance.fonts.ContainsKey(SongName.fontName))
        {
            SongName.font = SingletonBehaviour<AssetUpdate>.instance.fonts[SongName.fontName];
        }
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(SongName.transform.parent, SongName.transform, true, false);
		float width = UIPanel.Find(SongName.transform, false).clipRange.z;
		TweenPosition tween = SongNameTween.GetComponent<TweenPosition>();
		if (tween != null)
		{
			SongName.transform.localPosition = new Vector3(-5, SongName.transform.localPosition.y, SongName.transform.localPosition.z);
			if (!Mathf.Approximately(bounds.size.x, width))
			{
				if (bounds.size.x > width)
				{
					// When the title is wider than the clip area, from and to are shifted by half
					// of (clip width + text width). E.g. with clip 200, text 300 and from.x 0,
					// from.x becomes 250, to.x drops by 250, and duration is (|250-300|+200)/40 =
					// 6.25 s.
					tween.from = new Vector3((width + bounds.size.x )/ 2 + tween.from.x, tween.from.y, tween.from.z);
					tween.to = new Vector3(-(width + bounds.size.x) / 2 + tween.to.x, tween.to.y, tween.to.z);
					tween.duration = Mathf.Abs((Mathf.Abs(tween.from.x - bounds.size.x) + width) / 40);
					tween.enabled = true;
					bounds = NGUIMath.CalculateRelativeWidgetBounds(SongName.transform.parent, SongName.transform, true, false);
				}
				else
				{
					// A title that fits or exactly matches the clip width does not scroll and is
					// reset to x = -5.
					tween.enabled = false;
					SongName.transform.localPosition = new Vector3(-5, SongName.transform.localPosition.y, SongName.transform.localPosition.z);
				}
			}
			else
			{
				tween.enabled = false;
				SongName.transform.localPosition = new Vector3(-5, SongName.transform.localPosition.y, SongName.transform.localPosition.z);
			}
		}
	}

	public void OnMonthTips(int NoticeTipsItemcode) {
		SingletonBehaviour<GameMainControl>.instance.GetTipsSystem().ShowItemTips(NoticeTipsItemcode, "Notice", 0f);
	}

	private void XG_SYNC_TIME_ACK(Message msg) {
	}

	#region 消息弹框
	void OnGUI() {

	}
	#endregion

    #region 限时道具
    private void OnVIPNEWItemClick (GameObject go)
    {
       int itemCode = go.GetComponentInChildren<PropsBorder>().nItemCode;
       SingletonBehaviour<GameMainControl>.instance.GetTipsSystem().ShowItemTips(itemCode, "Notice", 0f);
    }
    #endregion

    void OnDestroy()
    {

    }
    // <summary>
    // 收到红包广播
    // </summary>
    // <param name="msg"></param>
    void MSG_REDPACKET_BROADCAST_ACK(Message msg)
    {
        // The manager turns the broadcast into display text; the banner then stays up for
        // DiamondsTime seconds before IERedPacket hides it.
        string broadMessage = Singleton<RedpacketManager>.instance.MSG_REDPACKET_BROADCAST_ACK(msg);
        RedPacket.SetActive(true);
        redPacketLab.text = broadMessage;
        StartCoroutine(IERedPacket());
    }

    IEnumerator IERedPacket()
    {
        yield return new WaitForSeconds(Singleton<GlobalManager>.instance.DiamondsTime);
        RedPacket.SetActive(false);
        StopCoroutine("IERedPacket");
    }

    private void onClickRedPacket()
    {
        RedPacket.SetActive(false);
        // Clicking the banner hides it and sends request 17000 with argument 0.
        Singleton<ClientSocket>.instance.SendMessage(17000, 0);
    }
    
    void ChannelCasino ()
    {
        Singleton<ClientSocket>.instance.SendMessage(17800, 12);
    }
    void GET_MID_ACK (Message msg)
    {
        msg.Clear();
        int status = 0;
        int dollmachineMId = 0;
        msg.Pop<int>(ref status);
        // Only status 0 carries the machine id and opens the casino scene; any other status shows
        // the CASINO_INACTIVE prompt.
        if (status == 0)
        {
            msg.Pop<int>(ref dollmachineMId);
            Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateCasino);
        }
        else
        {
            PromptDlg.getInstance.initSimple(string.Format(UserMgr.getInstance.languageReader[LanguageKey.CASINO_INACTIVE]), -250);
        }
    }
    private void BackState()
    {
        Singleton<SwitchSceneManager>.instance.BackToPreviousScene();
    }
    private void JumpToFaceBook()
    {
 Singleton<JumpToCommentClientFile>.instance.JumpNow(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_ASIA_125]);
    }

}
