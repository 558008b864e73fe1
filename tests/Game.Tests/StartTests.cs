using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// The start as the program runs it: the example's Host makes the first scene, the server stand-ins
// run in-process on free loopback ports (the update server's address through the data copy's
// Settings/hosts.txt, the game server's port in Msg.port once the server list is read), and the
// player acts through the console device's verbs.
public class StartTests : IDisposable
{
    /// <summary>
    /// Static initializers run in textual order before any test changes Application.DataRoot, so
    /// this holds the repository's root for Dispose to restore.
    /// </summary>
    static readonly string Repository = Application.DataRoot;
    /// <summary>
    /// Shared by every test in the process, so files a test writes into it (hosts.txt, patchlist)
    /// are still there for later tests.
    /// </summary>
    static readonly string Data = CopyData();
    /// <summary>
    /// Created per test in StartToLogin; still null if a test fails before that, which is why
    /// Dispose stops it with ?.
    /// </summary>
    GameServer.GameServer m_Server;
    GameServer.UpdateServer m_Update;
    readonly List<string> m_UpdateLog = new List<string>();
    readonly List<string> m_ServerLog = new List<string>();
    /// <summary>
    /// Level names seen after each frame in Until, with a repeat of the last entry skipped.
    /// </summary>
    readonly List<string> m_Levels = new List<string>();

    /// <summary>The data folder, copied, so the run's own files (hosts, accounts) stay out of the repository.</summary>
    static string CopyData()
    {
        string source = Application.DataRoot;
        // The GUID in the folder name keeps repeated or parallel runs from sharing a copy.
        string copy = Path.Combine(Path.GetTempPath(), "start-tests-" + Guid.NewGuid().ToString("N"));
        // Directories are created first so that each File.Copy below has its target folder;
        // Replace maps each path from the source prefix to the copy.
        foreach (string dir in Directory.GetDirectories(source, "*", SearchOption.AllDirectories))
            Directory.CreateDirectory(dir.Replace(source, copy));
        foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            File.Copy(file, file.Replace(source, copy));
        // Files written by an earlier run of the game would carry a saved login into the tests, so
        // they are removed from the copy.
        foreach (string own in new[] { "UserInfo.txt", "MySer.txt", "PlayerPrefs.txt" })
            File.Delete(Path.Combine(copy, own));
        return copy;
    }

    /// <summary>Starts the servers (the reply script changed by script, when given) and the game, and runs
    /// until the login scene stands.</summary>
    void StartToLogin(Func<string, string> script = null, Func<bool> until = null)
    {
        // The reply script comes from the test output folder; a test's script function rewrites
        // its text before the server parses it, for example by appending "600 => 601 int:2".
        string replies = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "replies.txt"));
        m_Server = new GameServer.GameServer(script == null ? replies : script(replies));
        m_Server.Log = s => { lock (m_ServerLog) m_ServerLog.Add(s); };
        // Port 0 lets the system pick a free port, which Port reports afterwards.
        m_Server.Start(0);
        m_Update = new GameServer.UpdateServer(Path.Combine(Data, "UpdateServer"));
        m_Update.Log = s => { lock (m_UpdateLog) m_UpdateLog.Add(s); };
        m_Update.Start(0);
        File.WriteAllText(Path.Combine(Data, "Settings", "hosts.txt"),
            "serverlist.example:8082 = 127.0.0.1:" + m_Update.Port + "\n192.168.1.190 = 127.0.0.1\n");
        // Clears the cached host mappings so that the hosts.txt just written is read fresh.
        URLConvert.ClearIPDic();
        TestGame.Reset();
        // The start loads Global and Item from their tables, as in a new process, not the rows earlier tests left.
        Singleton<GlobalManager>.instance.Clear();
        Singleton<ItemInformationManager>.instance.Clear();
        // The root is set before ForgetPaths so that the paths computed again resolve inside the
        // copy.
        Application.DataRoot = Data;
        ForgetPaths();
        // GetBasePath runs after ForgetPaths, so it already points into the copy.
        File.Delete(VersionConfig.GetBasePath() + "UserInfo.txt"); // no account saved by an earlier login
        File.Delete(VersionConfig.GetBasePath() + "MySer.txt"); // nor the server it picked
        // Ends a scene load left running by an earlier test before Host.Start switches scenes.
        if (!Singleton<SwitchSceneManager>.instance.IsIdle()) Singleton<SwitchSceneManager>.instance.EndLoadScene();
        Host.Start();
        // The default condition waits for the login scene with no switch pending;
        // UpdateErrorNoticeQuitsOnOK passes its own condition because the login never opens there.
        Assert.True(Until(until ?? (() => Scene("StateLogin") && Singleton<SwitchSceneManager>.instance.IsIdle())), "the login scene opens");
        Msg.port = m_Server.Port;
    }

    /// <summary>VersionConfig keeps the data paths of its first call: dropped, the data root's are taken.</summary>
    static void ForgetPaths()
    {
        // Both fields are private statics, so reflection nulls them and the next VersionConfig
        // call derives them again from the current data root.
        foreach (string path in new[] { "_basePath", "_assetRoot" })
            typeof(VersionConfig).GetField(path, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    bool Scene(string name)
    {
        // True only when the loaded level has this name and an active object of the same name
        // exists.
        return Application.loadedLevelName == name && GameObject.Find(name) != null;
    }

    /// <summary>Runs frames until done, for at most 30 s of real time (the servers answer in it).</summary>
    bool Until(Func<bool> done)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!done())
        {
            // The time limit is checked before each frame, so a condition already true runs no
            // frame; a timeout returns false so the caller's assertion gives the message.
            if (clock.Elapsed.TotalSeconds > 30) return false;
            Engine.Frame();
            // Repeats are skipped, so StateUpdate, StateUpdate, StatePreLoad records two entries.
            if (m_Levels.Count == 0 || m_Levels[m_Levels.Count - 1] != Application.loadedLevelName) m_Levels.Add(Application.loadedLevelName);
            // Gives the server threads time to answer between frames.
            Thread.Sleep(1);
        }
        return true;
    }

    void Do(string command)
    {
        // The test expects an empty reply from every verb, so any other text fails the test and
        // shows what Execute returned.
        Assert.Equal("", ConsoleDevice.Execute(command));
    }

    /// <summary>Logs in with an account (the README's steps) and runs until the community hall stands.</summary>
    void LogInToTheHall()
    {
        Do("click StateLogin/BtnChange");
        Do("type StateLogin/PanelChange/UserNameLogin alice");
        Do("type StateLogin/PanelChange/PasswordLogin secret1");
        Do("click StateLogin/PanelChange/BtnLoginOK");
        Assert.True(Until(() => Scene("StateCommunityHall") && Singleton<SwitchSceneManager>.instance.IsIdle()), "the hall opens");
    }

    string Prompt()
    {
        // The result of Until is ignored: if the label never appears, Find returns null and the
        // next line throws.
        Until(() => GameObject.Find("StateLogin/PanelReward(Clone)/Label") != null);
        return GameObject.Find("StateLogin/PanelReward(Clone)/Label").GetComponent<UILabel>().text;
    }

    public void Dispose()
    {
        // The engine is reset before the data root and path cache go back to the repository's.
        Engine.Reset();
        Application.DataRoot = Repository;
        ForgetPaths();
        URLConvert.ClearIPDic();
        m_Server?.Stop();
        m_Update?.Stop();
    }

    [Fact]
    public void UpdateChecksTheVersionAndLoadsEveryTable()
    {
        StartToLogin();
        // The update server logs request paths; this one is the version check the start sends.
        lock (m_UpdateLog) Assert.Contains(m_UpdateLog, s => s.StartsWith("/c/v32?platform=Android"));
        Assert.Equal("Please enter your account and password.", UserMgr.getInstance.languageReader[LanguageKey.STATE_LOGIN_LOGIN_OK_TIP]);
        // Loads the config tables from the copied data; true is expected from the loader.
        Assert.True(new GameObject("Tables").AddComponent<ConfigTableDataMgr>().LoadConfigTableData());
    }

    [Fact]
    public void UpdateErrorNoticeQuitsOnOK()
    {
        // Renaming the version index makes the version request fail; the finally block restores it
        // even when StartToLogin's assertion throws.
        string version = Path.Combine(Data, "UpdateServer", "c", "v32", "index");
        File.Move(version, version + ".off");
        // The ?. together with == true makes a missing label count as not done instead of
        // throwing.
        try { StartToLogin(null, () => GameObject.Find("StateUpdate/PanelNotice/Label")?.GetComponent<UILabel>().text.EndsWith("The network is not available. Please check your connection and try again.") == true); }
        finally { File.Move(version + ".off", version); }
        Do("click StateUpdate/PanelNotice/ButtonOK");
        Assert.True(Engine.QuitRequested);
        Assert.Null(StateUpdate.instance.PanelNotice.TempPanel);
    }

    [Fact]
    public void UpdateGoesThroughTheLoadingSceneToTheLogin()
    {
        StartToLogin();
        // Empty names are dropped because the loaded level name can be empty before the first
        // scene loads.
        Assert.Equal(new[] { "StateUpdate", "StatePreLoad", "StateLogin" }, m_Levels.Where(l => l.Length > 0).ToArray());
        Assert.Equal(State.StateLogin, Singleton<SwitchSceneManager>.instance.GetCurState());
        Assert.Equal("Stand-in", GameObject.Find("StateLogin/LoginView/m_WebLabel").GetComponent<UILabel>().text);
        Assert.Equal("Version " + SingletonBehaviour<AssetUpdate>.instance.versionCode, GameObject.Find("StateLogin/LoginView/Version").GetComponent<UILabel>().processedText);
        // The login's text assets (Data/Charm, Data/Sensitivefilter) load: Charm's text reaches the title info.
        Assert.True(Until(() => Singleton<TitleInfoManager>.instance.streamReader != null), "Data/Charm loads");
    }

    [Fact]
    public void EmptyAccountIsRefused()
    {
        StartToLogin();
        Do("click StateLogin/BtnChange");
        Do("type StateLogin/PanelChange/UserNameLogin alice");
        Do("click StateLogin/PanelChange/BtnLoginOK");
        // Only the user name is typed, so the password is empty.
        Assert.Equal("Please enter your account and password.", Prompt());
        // The login is refused on the client, so no socket is opened.
        Assert.False(Singleton<ClientSocket>.instance.IsConnected());
    }

    [Fact]
    public void AccountLogsInAndTheCommunityHallOpens()
    {
        StartToLogin();
        LogInToTheHall();
        lock (m_ServerLog) Assert.Contains("auth passed", m_ServerLog);
        lock (m_Server.Received)
        {
            // The login request, 602, is the first message the server receives.
            Assert.Equal(602, m_Server.Received[0]);
            // Intersect keeps the order of first occurrences in Received and drops repeats; for
            // example, 602, 700, 700, 606, ... yields 602, 700, 606, ..., so each id must arrive
            // and first appear in this order.
            Assert.Equal(new[] { 602, 700, 606, 608, 4506, 5064 }, m_Server.Received.Intersect(new[] { 602, 700, 606, 608, 4506, 5064 }).ToArray());
            // An existing role: the hall doesn't start the new-player guide (4400/0 asks for its step).
            Assert.DoesNotContain(4400, m_Server.Received);
        }
        Assert.Equal(State.StateCommunityHall, Singleton<SwitchSceneManager>.instance.GetCurState());
        Assert.Equal("Dancer", DataShortcut.GetMyDatail().M_NickName);
        Assert.Equal(2, UserMgr.getInstance.ShieldState);
    }

    /// <summary>The login's register panel: NAME with password secret1, then OK.</summary>
    void Register(string name)
    {
        Do("click StateLogin/BtnChange");
        Do("click StateLogin/PanelChange/BtnRegister");
        Assert.True(Until(() => GameObject.Find("StateLogin/PanelLogin") != null && GameObject.Find("StateLogin/PanelLogin").activeInHierarchy));
        Do("type StateLogin/PanelLogin/UserName " + name);
        Do("type StateLogin/PanelLogin/Password secret1");
        Do("click StateLogin/PanelLogin/BtnRegisterOK");
    }

    [Fact]
    public void ShortRegisterNameIsRefused()
    {
        StartToLogin();
        Register("abc");
        // "abc" has three characters, one fewer than required.
        Assert.Equal("The account name needs at least 4 characters.", Prompt());
        Assert.False(Singleton<ClientSocket>.instance.IsConnected());
    }

    [Fact]
    public void RefusedRegisterNameIsPrompted()
    {
        // The appended rule answers the register request, 600, with 601 carrying 2.
        StartToLogin(replies => replies + "600 => 601 int:2\n");
        Register("alice2");
        Assert.Equal("This account name is not allowed.", Prompt());
    }

    /// <summary>The login reply with this role count and new-role flag, and no 612 with it.</summary>
    static Func<string, string> Login(int roleCount, int isNewRole, string instead)
    {
        return replies => replies.Replace("int:0 int:1 byte:0 string:127.0.0.1", "int:0 int:" + roleCount + " byte:" + isNewRole + " string:127.0.0.1")
            .Replace("602 => 612 int:0", instead);
    }

    void LogIn()
    {
        Do("click StateLogin/BtnChange");
        Do("type StateLogin/PanelChange/UserNameLogin alice");
        Do("type StateLogin/PanelChange/PasswordLogin secret1");
        Do("click StateLogin/PanelChange/BtnLoginOK");
    }

    bool InHall()
    {
        return Until(() => Scene("StateCommunityHall") && Singleton<SwitchSceneManager>.instance.IsIdle());
    }

    [Fact]
    public void NewRoleIsCreatedAndTheHallOpens()
    {
        StartToLogin(Login(0, 1, ""));
        LogIn();
        Assert.True(Until(() => Scene("StateNewPlayer") && Singleton<SwitchSceneManager>.instance.IsIdle()), "the new-role scene opens");
        Do("type StateNewPlayer/NickName Dancer");
        Do("click StateNewPlayer/BtnOK");
        Assert.True(InHall(), "the hall opens");
        // The role is created with a 604 request whose fields are the nickname and 0.
        lock (m_Server.Received) Assert.Contains(m_Server.Requests, r => r.Key == 604 && r.Value.SequenceEqual(TestGame.Fields("Dancer", 0)));
        Assert.Equal("Dancer", DataShortcut.GetMyDatail().M_NickName);
        // The new role's hall starts the guide: it asks for its step.
        Assert.True(Until(() => { lock (m_Server.Received) return m_Server.Received.Contains(4400); }), "the guide asks for its step");
    }

    [Fact]
    public void RolePickedFromTwoGoesOnToTheHall()
    {
        // Two roles, and the 612 reply is replaced by a 631 reply listing two user ids.
        StartToLogin(Login(2, 0, "602 => 631 int:2 string:stand-in-user string:stand-in-user2"));
        LogIn();
        Assert.True(Until(() => GameObject.Find("StateLogin/PanelStateAccount/Role1/Label")?.GetComponent<UILabel>().text == "Dancer2"), "the roles are listed");
        // transform.Find also reaches inactive children, which GameObject.Find does not.
        Assert.False(GameObject.Find("StateLogin/PanelStateAccount").transform.Find("Role2").gameObject.activeSelf);
        Do("click StateLogin/PanelStateAccount/Role1");
        Assert.True(InHall(), "the hall opens");
        // Picking Role1 sends 632 with the second user id.
        lock (m_Server.Received) Assert.Contains(m_Server.Requests, r => r.Key == 632 && r.Value.SequenceEqual(TestGame.Fields("stand-in-user2")));
    }

    [Fact]
    public void ServerPickedFromTwoIsShownAndConnected()
    {
        GameServer.GameServer second = new GameServer.GameServer(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "replies.txt")));
        second.Log = s => { };
        second.Start(0);
        try
        {
            string patchlist = Path.Combine(Data, "Data", "patchlist");
            // Sends the patch-list entry holding port 16011 to the second server's port instead.
            File.WriteAllText(patchlist, File.ReadAllText(patchlist).Replace(";16011;", ";" + second.Port + ";"));
            StartToLogin();
            Do("click StateLogin/BtnWeb");
            Assert.True(Until(() => GameObject.Find("StateLogin/PanelPatchList/List/ServerItem:1/Server1/Name")?.GetComponent<UILabel>().text == "Stand-in 2"), "the servers are listed");
            Do("click StateLogin/PanelPatchList/List/ServerItem:1/Server1");
            Do("click StateLogin/PanelPatchList/BtnClose");
            Assert.Equal("Stand-in 2", GameObject.Find("StateLogin/LoginView/m_WebLabel").GetComponent<UILabel>().text);
            LogIn();
            Assert.True(InHall(), "the hall opens");
            lock (second.Received) Assert.Contains(602, second.Received);
            // The first server never saw a login request, so the picked server's port was used.
            lock (m_Server.Received) Assert.DoesNotContain(602, m_Server.Received);
        }
        finally
        {
            second.Stop();
        }
    }

    [Fact]
    public void UnreachableServerNoticeClosesAndShowsAgain()
    {
        StartToLogin();
        // The server stops after the login scene stands, so the login's connection fails.
        m_Server.Stop();
        // Runs twice so that a notice that has been closed must open again.
        for (int i = 0; i < 2; i++)
        {
            LogIn();
            Assert.True(Until(() => GameObject.Find("StateLogin/PanelNotice") != null), "the notice shows");
            Assert.True(Until(() => GameObject.Find("StateLogin/PanelNotice/Label").GetComponent<UILabel>().text == "The server cannot be reached. Please try again later."), "its text is 2003's");
            Do("click StateLogin/PanelNotice/ButtonOK");
            Assert.Null(GameObject.Find("StateLogin/PanelNotice"));
        }
    }

    [Fact]
    public void ChatRepliesReachTheChatThroughTheStartsChatControl()
    {
        // Others' speaker and room lines come while the hall opens (with its 700/94 request).
        StartToLogin(s => s + "\n794 => 738 int:0 string:Ann byte:1 byte:2 byte:0 string:\"hi all\" string:" +
            "\n794 => 1008 string:Bob byte:0 byte:0 byte:0 string:\"in the room\" string:\n");
        LogInToTheHall();
        // The room line is waited for; the speaker line is then checked without waiting.
        Assert.True(Until(() => Singleton<ChatInfoManager>.instance.FillData(ChatInfoType.ROOM, null, false).Count > 0), "the room line arrives");
        ChatInfoManager lines = Singleton<ChatInfoManager>.instance;
        // Assert.Single returns the only index, which then selects the line.
        Assert.Equal("hi all", lines[Assert.Single(lines.FillData(ChatInfoType.SPEAKER, null, false))].content);
        Assert.Equal("Bob", lines[Assert.Single(lines.FillData(ChatInfoType.ROOM, null, false))].nickname);
    }

    [Fact]
    public void RoleFactoryShowsTheRoleWithItsBadges()
    {
        StartToLogin();
        LogInToTheHall();
        // The role factory is given avatar-location rows in the global table, each with the value
        // "0;0;0".
        foreach (string place in new[] { "Avatar_location_man", "Avatar_location_baby" })
            Singleton<GlobalManager>.instance.AddInformation(place, new GlobalManager.GlobalData { key = place, value = "0;0;0" });
        // As the badge, ladder, shop and bag views show a role.
        RoleGroup group = SingletonBehaviour<RoleFactory>.instance.CreateRole(DataShortcut.M_UserData.GetMyRoleInfo(), true, new GameObject("rule").AddComponent<RoleShowRule>());
        group.SetMainRoleBadges(new List<int> { 7 });
        // One frame lets the badge settings take effect before the checks.
        Engine.Frame();
        PlayerController role = group.GetMainRole1();
        Assert.Equal("Dancer", role.GetPlayerName());
        Assert.NotNull(role.GetComponent<AvatarCombine>());
        // Exactly one badge loader is active, and badge 7 loads "7_s".
        Assert.Equal("7_s", group.GetComponentsInChildren<ResourceLoad>().Single(b => b.gameObject.activeSelf).resourceNameDirect);
    }

    [Fact]
    public void CasinoShowsTheWaitingPanelWhileARequestWaits()
    {
        StartToLogin();
        LogInToTheHall();
        // The waiting panel is the first child of the object tagged Waiting.
        GameObject panel = GameObject.FindWithTag("Waiting").transform.GetChild(0).gameObject;
        Application.LoadLevel("StateCasino");
        Assert.True(Until(() => !panel.activeSelf), "nothing waits");
        // A request the server stand-in leaves unanswered (5000/64, the recharge check).
        Singleton<ClientSocket>.instance.SendMessage(5000, 64, 0);
        Assert.True(Until(() => panel.activeSelf), "the casino shows the waiting panel");
    }

    [Fact]
    public void RingTipsOpenUnderThePromptAtThePointerOfTheStartsUICamera()
    {
        StartToLogin();
        // As the couple station's ring tips open (MarryView.ShowRingTips).
        SingletonBehaviour<GameMainControl>.instance.GetTipsSystem().ShowTips("Couple station", "", "Notice");
        Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<TipsView>() != null), "the tip opens");
        TipsView tip = UnityEngine.Object.FindObjectOfType<TipsView>();
        Assert.Same(GameObject.Find("PlatformListener/Prompt").transform, tip.transform.parent);
        // Its corner sits at the pointer, through the start's UI camera.
        Assert.Same(GameObject.Find("PlatformListener/Camera").GetComponent<Camera>(), UICamera.currentCamera);
        Vector3 corner = NGUIMath.CalculateAbsoluteWidgetBounds(tip.transform, false, false).min;
        // The tip's lower-left corner x must match the pointer's world x to three decimal places.
        Assert.Equal(UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition).x, corner.x, 3);
    }

    [Fact]
    public void SuperGroupInfoOpensUnderTheStartsPopupNode()
    {
        StartToLogin();
        // Builds the view with its m_DataView set to a UIDataView child, then checks where it was
        // parented.
        SuperGroupInfoView view = TestGame.View<SuperGroupInfoView>(("m_DataView", TestGame.Child(typeof(UIDataView))));
        Assert.Same(GameObject.Find("PlatformListener/PopupNode").transform, view.transform.parent);
    }
}
