/*
 * Keeps one network handler alive across scenes. EventBehaviour dispatches each frame's message to
 * these methods by comparing HandlerKey forms of their names, so Msg_APPSTORE_COMMENT_REWARD_ACK
 * keys as appstorecommentrewardack and MSG_ALIVE_REQ as alivereq. The handlers that read a result
 * code call Clear first, so Pop starts at the payload.
 */
using UnityEngine;
using System;

public class NetControl : EventBehaviour {
	
	// Use this for initialization
	void Start () {
		// Only the first tagged NetControl survives scene loads; any copy found later destroys
		// itself at once.
		if(GameObject.FindGameObjectsWithTag("NetControl").Length == 1) {
			DontDestroyOnLoad(gameObject);	
		}
		else {
			DestroyImmediate(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void Msg_APPSTORE_COMMENT_REWARD_ACK(Message messge)
    {
        messge.Clear();

        int nRst = -1;
        messge.Pop(ref nRst);

        // Result 0 shows text 990, and any other value shows text 991.
        if (nRst == 0)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_990], -250); 
        }
        else
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_991], -250);     
        }
        //处理APPSTORE应用评分成功后返回
    }

    void OnApplicationQuit() {       
		Singleton<ClientSocket>.instance.Close();
    }

    void MSG_ALIVE_REQ(Message msg)
    {
        // Answers each keep-alive request by sending message 150, 1.
        Singleton<ClientSocket>.instance.SendMessage(150, 1);
        Singleton<LogManager>.instance.DebugLog(("Send_Alive" + DateTime.Now));
    }

    void XG_SYNC_TIME_ACK(Message msg)
    {
        Singleton<TimeUtils>.instance.OnTimeMsg(msg);
    }

    void XG_SYNC_TIME_BATTLE_ACK(Message msg)
    {
        Singleton<TimeUtils>.instance.OnTimeMsg_battle(msg);
    }

    void OnApplicationPause(bool pause)
    {
    }

    void MSG_REDPACKET_QIANG_ACK(Message msg)
    {
        msg.Clear();
        int nRet = 0;
        string playerId = string.Empty;
        string content = string.Empty;

        msg.Pop(ref nRet);
        if (nRet == 0)
        {
            msg.Pop(ref playerId).Pop(ref content);
            PromptDlg.getInstance.initSimple(content, -250); 

            // Picks one of three chat lines at random and sends it to the popped playerId through
            // message 700, 14, 5.
            int randomDismiss = UnityEngine.Random.Range(0, 3);
         

            switch (randomDismiss)
            {
                case 0: Singleton<ClientSocket>.instance.SendMessage(700, 14, 5, playerId, UserMgr.getInstance.languageReader[LanguageKey.REDPACKET_CHAT_1]); break;
                case 1: Singleton<ClientSocket>.instance.SendMessage(700, 14, 5, playerId, UserMgr.getInstance.languageReader[LanguageKey.REDPACKET_CHAT_2]); break;
                case 2: Singleton<ClientSocket>.instance.SendMessage(700, 14, 5, playerId, UserMgr.getInstance.languageReader[LanguageKey.REDPACKET_CHAT_3]); break;
                default: break;
            } 
        }
        else if (nRet == 1)
        { 
            // Result 1 shows a fixed prompt, results 2 and 3 show nothing, and result 4 shows the
            // server text as result 0 does but sends no chat line.
            PromptDlg.getInstance.initSimple(LanguageKey.REDPACKET_ERR_KEY, -250);
        }
            
        else if (nRet > 1 && nRet < 4)
        {	 
        }
        else if(nRet == 4)
        {
            msg.Pop(ref playerId).Pop(ref content);
            PromptDlg.getInstance.initSimple(content, -250);
        }
    }

	/// <summary>
	/// 房卡：领取比赛分
	/// </summary>
	void OnMGMrgDivAck(Message message)
	{
		message.Clear();
		
		int ret = 0;
		// The result is read, but no value of it leads to any action.
		message.Pop(ref ret);
		if(ret == 0)
		{
		}
	}
}
