/*
 * Handles the popup of actions on another player's nickname, set through ForwardData. Any click on
 * a target other than the canvas closes the popup. If the click hit one of the handleGroup
 * buttons, the chosen operation runs only after the popup has finished unloading, through a
 * one-shot callback. Some operations are handled here directly, such as the friend request, name
 * copy and event triggers, while watch, flower and private chat go through delegates that the
 * opening board subscribes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(PopupClose))]
public class ChatDetails : ForwardDataBehaviour
{
    /// <summary>
    /// Matches handleGroup by index; button 3 in the list runs PrivateChat.
    /// </summary>
    private enum Operation
    {
        WatchPlayer,
        AddFriend,
        SendFlower,
        PrivateChat,
        CopyName,
        AddFamily,
        ChaseRoom,
        CourtShip
    }

    /// <summary>
    /// These delegates are called without a null check, so the opener must subscribe them before
    /// any button is used.
    /// </summary>
    public Action<string> onPrivateChat;
    public Action<string> onFlowerSend;
    public Action<string> onPlayerWatch;

    [SerializeField]
    private GameObject canvas;
    [SerializeField]
    private List<GameObject> handleGroup;

    [HideInInspector]
    public string nickname;
    private PopupClose popupClose;

    void Awake()
    {
        popupClose = GetComponent<PopupClose>();
        // As NGUI's generic event handler, this object receives every touch event, so OnClick
        // below sees clicks on any target.
        UICamera.genericEventHandler = gameObject;
    }

    public override void ForwardData(string what)
    {
        nickname = what;
    }

    void OnClick()
    {
        GameObject target = UICamera.currentTouch.pressed;
        // A click on the canvas leaves the popup open.
        if (target != canvas)
        {
            int choice = handleGroup.IndexOf(target);
            // Targets not in handleGroup just close the popup without running an operation.
            if (choice != -1)
            {
                // The operation is deferred until the popup's unload finishes, so any dialog it
                // opens appears after this one is gone.
                popupClose.popupParent.UnloadFinished = () => Operate((Operation)choice);
            }
            popupClose.Close();
        }
    }

    private void Operate(Operation operation)
    {
        switch (operation)
        {
            case Operation.WatchPlayer:
                onPlayerWatch(nickname);
                break;
            case Operation.AddFriend:
                AddFriend();
                break;
            case Operation.SendFlower:
                onFlowerSend(nickname);
                break;
            case Operation.PrivateChat:
                onPrivateChat(nickname);
                break;
            case Operation.CopyName:
                CopyName();
                break;
            case Operation.AddFamily:
                AddFamily();
                break;
            case Operation.ChaseRoom:               
                ChaseRoom();
                break;
            case Operation.CourtShip:
                CourtShip();
                break;
        }

        // The callback is cleared so later closes of the same parent don't run the operation
        // again.
        popupClose.popupParent.UnloadFinished = null;
    }

    private void CourtShip()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MARRIAGE_ON_MARRYBUTTONCLICK, nickname);
    }

    private void ChaseRoom()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CHASEROOM_ONCLICK_GOROOM, nickname);
    }

    private void AddFriend()
    {
        Singleton<ClientSocket>.instance.SendMessage(700, 23, new object[]{nickname});  //向对方发起添加好友
    }

    private void AddFamily()
    {
    }

    private void CopyName()
    {
        // Gets the current Android activity and passes it with the nickname to a static copy
        // helper; these Java bridge classes are only available on Android.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass jb = new AndroidJavaClass("com.unity3d.util.BaseUtil");
        jb.CallStatic("copy", jo, nickname);
        PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.STATE_LOBBY_COPY_NAME_TIP], -250);
    }
}
