/*
 * Tests for the core pieces everything else rests on: `Message` framing and reading, table
 * singletons loaded from byte streams, shipped files and replies, the global settings and error
 * texts, `SwitchSceneManager` history and deferred switches, `NoticeDlgControl` binding its
 * buttons to a view, and `TextFileFinder` setup. The singletons, the event hub and the engine keep
 * their state between tests, so each test resets what it uses before relying on it. That means
 * calling `Engine.Reset`, `Clear` or `EndLoadScene` first.
 */
using static TestGame;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The core the start rests on: the wire format, the config tables and settings, scene navigation and
// the view controls' lifecycle.
public class CoreTests
{
    [Fact]
    public void MessageFramesItsFieldsAndPopsThemBack()
    {
        // The counter is read before any frame is built, because `PushEnd` writes it as the last
        // byte and then advances it.
        byte seq = UserMgr.getInstance.MsgCount;
        // Four fields are pushed, then the frame is closed. The constructor's 600 and 2 show up as
        // protocol 602 in the header.
        byte[] sent = new Message(600, 2).Push(7).Push((byte)3).Push("名字").Push(2.5f).PushEnd().message;
        Assert.Equal(sent.Length, BitConverter.ToInt32(sent, 0));
        Assert.Equal(602, BitConverter.ToInt32(sent, 4));
        Assert.Equal(seq, sent[sent.Length - 1]);
        Assert.Equal((byte)(seq + 1), new Message(600, 0).PushEnd().message[8]);
        // `PushEnd(false)` writes 0 in place of the counter.
        Assert.Equal(0, new Message(600, 0).PushEnd(false).message[8]);

        // The reply form: the same fields without the sequence byte.
        Message reply = new Message(sent.Length - 1, sent.Skip(4).ToArray());
        // The reply form drops the 4-byte length prefix and is given the length without the
        // sequence byte, so the protocol is read first.
        Assert.Equal(602, reply.protocol);
        int i = 0; byte b = 0; string s = null; float f = 0;
        // The pops must follow the push order and types, since each one reads from where the last
        // left off.
        reply.Pop(ref i).Pop(ref b).Pop(ref s).Pop(ref f);
        Assert.Equal((7, (byte)3, "名字", 2.5f), (i, b, s, f));
        // Object-typed refs read the type they hold.
        object oi = 0, ob = (byte)0, os = string.Empty, of = 0f;
        // `Clear` rewinds the read position, so the same reply is read again from its first field.
        reply.Clear().Pop(ref oi).Pop(ref ob).Pop(ref os).Pop(ref of);
        Assert.Equal(new object[] { 7, (byte)3, "名字", 2.5f }, new[] { oi, ob, os, of });
    }

    [Fact]
    public void TablesParseKeyedByFieldOrByRow()
    {
        // Keyed by a field: Global by its key column, from its data file; loaded once.
        GlobalManager global = Singleton<GlobalManager>.instance;
        // The table is emptied so the next assignment loads.
        global.Clear();
        global.streamReader = Shipped("Global");
        // This second stream is ignored while the table holds rows; the asserts below still see
        // the shipped file.
        global.streamReader = new byte[8];
        Assert.Equal(new[] { "M_VERSION", "S_VERSION", "COVER_DISAPPEAR_TIME", "Avatar_motion_priority" }, global.keys.Take(4));
        Assert.Equal("10", global["COVER_DISAPPEAR_TIME"].value);
        Assert.Null(global["missing"]);

        // Keyed by row: 1-based positions (one string column).
        IndexTableModel index = Singleton<IndexTableModel>.instance;
        index.Clear();
        // A tiny two-row table; the rows get keys 1 and 2 by position, and the second row's only
        // string is "b".
        index.streamReader = new byte[] { 2, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, (byte)'a', 1, 0, 0, 0, (byte)'b' };
        Assert.Equal(new[] { 1, 2 }, index.keys);
        Assert.Equal("b", index[2].m_FilePath);

        // From a message: the baby stages keyed by their code; a repeated code replaces the row.
        BabyStageManager stages = Singleton<BabyStageManager>.instance;
        stages.Clear();
        // The third row repeats code 11, and its values (9 and lock 1) replace the first row's, so
        // there are still two keys.
        stages.OnBabyStageInfoAck(Reply(16001, 5, 1, 3, 11, 1, 2, 3, 4, 0, 12, 5, 6, 7, 8, 1, 11, 9, 9, 9, 9, 1));
        Assert.Equal((5, 1), (stages.ep_times, stages.ep_buytimes));
        Assert.Equal(new[] { 11, 12 }, stages.keys);
        Assert.Equal((9, 1), (stages[11].gk_exptimes, stages[11].gk_lock));
        Assert.Equal(8, stages[12].gk_buytimes);
    }

    [Fact]
    public void AnnounceBannersOnceLoadedStayLoadedWhenPolled()
    {
        // Resetting the engine keeps objects and time from earlier tests out of this one.
        Engine.Reset();
        string root = Application.DataRoot;
        // A fresh temp folder serves as the data root so this test's files stay apart; the
        // `finally` puts the old root back for later tests.
        Application.DataRoot = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "announce-" + Guid.NewGuid().ToString("N"));
        try
        {
            new GameObject("StateUpdate").AddComponent<StateUpdate>();
            AnnounceManager banners = Singleton<AnnounceManager>.instance;
            // A header line and one banner row. The load finishes over frames, so `RunUntil` waits
            // up to 2 seconds.
            banners.streamReader = "slot,pic,state,show\n0,bannerA,1,0,1\n";
            Assert.True(Engine.RunUntil(() => banners.isLoadFinish, 2f));
            Assert.True(banners.isLoadDownFinish());
            // Polling a second time must still report finished rather than start again.
            Assert.True(banners.isLoadDownFinish());
        }
        finally
        {
            Application.DataRoot = root;
        }
    }

    [Fact]
    public void GlobalSettingsFallBackToDefaultsAndErrorCodesHaveTexts()
    {
        GlobalManager global = Singleton<GlobalManager>.instance;
        global.Clear();
        // Values read from an empty table fall back to defaults, for example `M_Version` 2 and
        // `waitingOpen` true.
        Assert.Equal((0, 2, 0, true, string.Empty, 0f), (global.CoverDesapperTime, global.M_Version, global.S_Version, global.waitingOpen, global.MotionPriority, global.CacheExpireTime));
        global.streamReader = Shipped("Global");
        // Once the shipped file is loaded, the cover time is its 10 and the cache expiry is 300.
        Assert.Equal((10, 2, 0, true, "0;1;2;3;4", 300f), (global.CoverDesapperTime, global.M_Version, global.S_Version, global.waitingOpen, global.MotionPriority, global.CacheExpireTime));

        UserMgr.getInstance.DSLanguageStream = Shipped("Language");
        // `Init` runs after the language stream is set, because the error texts are looked up in
        // it.
        MessageErrorHandler.Init();
        // Texts are looked up by the code's name; a key with no text in the table shows the key.
        Assert.Equal("System error, please try again later.", MessageErrorHandler.GetErrorString(100000001));
        Assert.Equal("Please wait a moment.", MessageErrorHandler.GetErrorString(100002508));
        // A missing language key returns the key itself, whereas an unknown error code (42)
        // returns null.
        Assert.Equal("NO_SUCH_KEY", UserMgr.getInstance.languageReader["NO_SUCH_KEY"]);
        Assert.Null(MessageErrorHandler.GetErrorString(42));
        // The VIP tiers' description counts are numbers in the shipped texts.
        Assert.Equal(new[] { 5, 6, 7, 8, 4 }, new VIPDesMananger().nCounts);
        Assert.Equal("Quit the game?", UserMgr.getInstance.languageReader["STATE_LOGIN_QUIT_TIP"]);
    }

    [Fact]
    public void BackNavigationFollowsTheParentScenesAndALoadDefersRequests()
    {
        Engine.Reset();
        AssetUpdate loader = new GameObject("AssetUpdate").AddComponent<AssetUpdate>();
        SwitchSceneManager scenes = Singleton<SwitchSceneManager>.instance;
        // Each switch runs the loading scene (Preload) until EndLoadScene; here the test ends it.
        Action<Action> arrive = go => { go(); loader.StopAllCoroutines(); scenes.EndLoadScene(); };
        // Ends any load left open by an earlier test so the first switch is not deferred.
        scenes.EndLoadScene();
        // Builds the history Login, CommunityHall, Lobby, Room.
        foreach (State s in new[] { State.StateLogin, State.StateCommunityHall, State.StateLobby, State.StateRoom })
            arrive(() => scenes.GotoNextScene(s));

        arrive(scenes.BackToPreviousScene);
        Assert.Equal(State.StateLobby, scenes.GetCurState());
        arrive(() => scenes.GotoNextScene(State.StateShop));
        arrive(scenes.BackToPreviousScene);
        // Back from Shop lands on ShopEntry, not Lobby: the target is the scene's parent rather
        // than the last visited one.
        Assert.Equal(State.StateShopEntry, scenes.GetCurState());
        // `BackToLastMainScene` skips ShopEntry and returns straight to Lobby.
        arrive(scenes.BackToLastMainScene);
        Assert.Equal(State.StateLobby, scenes.GetCurState());
        arrive(scenes.BackToPreviousScene);
        Assert.Equal(State.StateCommunityHall, scenes.GetCurState());

        // A request while a scene loads waits for EndLoadScene, then a second.
        scenes.GotoNextScene(State.StateBaby);
        // Stopping the loader leaves Baby's load unfinished, so the Ladder request below arrives
        // mid-load.
        loader.StopAllCoroutines();
        scenes.GotoNextScene(State.StateLadder);
        Assert.Equal(State.StateBaby, scenes.GetCurState());
        scenes.EndLoadScene();
        Assert.Equal(State.StateBaby, scenes.GetCurState());
        // The deferred switch starts on a later frame after `EndLoadScene`, hence the wait, and
        // Baby becomes the last state.
        Assert.True(Engine.RunUntil(() => scenes.GetCurState() == State.StateLadder, 2f));
        Assert.Equal(State.StateBaby, scenes.GetLastState());
        loader.StopAllCoroutines();
        // Closes Ladder's load so the manager is idle for the next test.
        scenes.EndLoadScene();
    }

    [Fact]
    public void NoticeDialogBindsItsButtonsOnlyWhileOpen()
    {
        Engine.Reset();
        EventControlSingleton<GameEventControl, GameEvent> hub = GameEventControl.instance;
        // Drops handlers that earlier tests left on the shared hub.
        hub.Clear();
        new GameObject("AssetUpdate").AddComponent<AssetUpdate>();
        new GameObject("PopupMask").AddComponent<PopupMask>();
        new GameObject("Prompt").tag = "Prompt";
        NoticeDlgControl control = new NoticeDlgControl();
        control.Init();
        // No view has opened yet, so this click reaches no callback.
        hub.TriggerEvent(GameEvent.NOTICEDLG_BTNCONFIRM_CLICK);   // no view yet: not bound

        int confirmed = 0;
        control.ShowNoticeDlg("Title", "Body", () => confirmed++);
        // The dialog as its prefab makes it; its Awake raises NOTICEDLG_VIEW_OPEN with itself.
        GameObject dialog = new GameObject("PanelNoticeDlg");
        dialog.SetActive(false);
        NoticeDlgView view = dialog.AddComponent<NoticeDlgView>();
        UIEventListener ok = null;
        foreach (string field in new[] { "m_BtnOK", "m_BtnCancle", "m_LabelContent", "m_PinkButton", "m_YellowButton" })
        {
            FieldInfo info = typeof(NoticeDlgView).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
            GameObject child = new GameObject(field);
            child.transform.parent = dialog.transform;
            // `GameObject` fields take the child itself; any other field gets a component of its
            // own type added to the child.
            info.SetValue(view, info.FieldType == typeof(GameObject) ? child : (object)child.AddComponent(info.FieldType));
            if (field == "m_BtnOK") ok = (UIEventListener)info.GetValue(view);
        }
        dialog.SetActive(true);
        Assert.Equal("Body", dialog.transform.Find("m_LabelContent").GetComponent<UILabel>().text);

        // Clicking OK runs the confirm callback once and destroys the dialog.
        UICamera.Notify(ok.gameObject, "OnClick", null);
        Assert.Equal(1, confirmed);
        // Unity's `==` reports a destroyed object as null.
        Assert.True(dialog == null);
        // Closed: the buttons are unbound again, also while the next dialog loads.
        control.ShowNoticeDlg("Title", "Next", () => confirmed += 10);
        // The second dialog's view has not opened, so its confirm must not fire yet; the count
        // stays 1.
        hub.TriggerEvent(GameEvent.NOTICEDLG_BTNCONFIRM_CLICK);
        Assert.Equal(1, confirmed);

        // After ClearEvents an open event binds nothing (a bound confirm would need a view).
        control.ClearEvents();
        // An open event carrying a null view, sent after `ClearEvents`, binds nothing, so the
        // confirm below does nothing.
        hub.TriggerEvent(GameEvent.NOTICEDLG_VIEW_OPEN, new object[] { null });
        hub.TriggerEvent(GameEvent.NOTICEDLG_BTNCONFIRM_CLICK);
        Assert.Equal(1, confirmed);
    }

    [Fact]
    public void NoticeDialogOpenedByAConfirmKeepsItsOwnConfirm()
    {
        Engine.Reset();
        GameEventControl.instance.Clear();
        new GameObject("AssetUpdate").AddComponent<AssetUpdate>();
        new GameObject("PopupMask").AddComponent<PopupMask>();
        new GameObject("Prompt").tag = "Prompt";
        NoticeDlgControl control = new NoticeDlgControl();
        control.Init();
        // The dialog as its prefab makes it; returns its OK button.
        Func<UIEventListener> open = () =>
        {
            GameObject dialog = new GameObject("PanelNoticeDlg");
            dialog.SetActive(false);
            NoticeDlgView view = dialog.AddComponent<NoticeDlgView>();
            foreach (string field in new[] { "m_BtnOK", "m_BtnCancle", "m_LabelContent", "m_PinkButton", "m_YellowButton" })
            {
                FieldInfo info = typeof(NoticeDlgView).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
                GameObject child = new GameObject(field);
                child.transform.parent = dialog.transform;
                info.SetValue(view, info.FieldType == typeof(GameObject) ? child : (object)child.AddComponent(info.FieldType));
            }
            dialog.SetActive(true);
            return dialog.transform.Find("m_BtnOK").GetComponent<UIEventListener>();
        };
        int confirmed = 0;
        // The first dialog's confirm asks a second question; the second's confirm must run.
        control.ShowNoticeDlg("Title", "Body", () => control.ShowNoticeDlg("Title", "Next", () => confirmed++));
        // Each `open()` builds a fresh view whose `Awake` announces it to the control.
        UICamera.Notify(open().gameObject, "OnClick", null);
        UICamera.Notify(open().gameObject, "OnClick", null);
        Assert.Equal(1, confirmed);
    }

    [Fact]
    public void TextFileFinderSetsUpTheBrowserWhenItStarts()
    {
        Engine.Reset();
        // The pattern is nulled first, so the assertion sees only what the finder sets.
        FileBrowser.GetInstance().SelectionPattern = null;
        new GameObject("TextFileFinder").AddComponent<TextFileFinder>();
        // One frame lets the component's `Start` run.
        Engine.Frame();
        Assert.Equal("*.ogg", FileBrowser.GetInstance().SelectionPattern);
    }
}
