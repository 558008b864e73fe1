using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// The start as the program runs it: the example's Host makes the first scene, the server stand-ins
// run in-process on free loopback ports (the update server's address through the data copy's
// Settings/hosts.txt, the game server's port in Msg.port once the server list is read), and the
// player acts through the console device's verbs.
public class StartTests : IDisposable
{
    static readonly string Repository = Application.DataRoot;
    static readonly string Data = CopyData();
    GameServer.GameServer m_Server;
    GameServer.UpdateServer m_Update;
    readonly List<string> m_UpdateLog = new List<string>();
    readonly List<string> m_ServerLog = new List<string>();
    readonly List<string> m_Levels = new List<string>();

    /// <summary>The data folder, copied, so the run's own files (hosts, accounts) stay out of the repository.</summary>
    static string CopyData()
    {
        string source = Application.DataRoot;
        string copy = Path.Combine(Path.GetTempPath(), "start-tests-" + Guid.NewGuid().ToString("N"));
        foreach (string dir in Directory.GetDirectories(source, "*", SearchOption.AllDirectories))
            Directory.CreateDirectory(dir.Replace(source, copy));
        foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            File.Copy(file, file.Replace(source, copy));
        foreach (string own in new[] { "UserInfo.txt", "MySer.txt", "PlayerPrefs.txt" })
            File.Delete(Path.Combine(copy, own));
        return copy;
    }

    /// <summary>Starts the servers (the reply script changed by script, when given) and the game, and runs
    /// until the login scene stands.</summary>
    void StartToLogin(Func<string, string> script = null)
    {
        string replies = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "replies.txt"));
        m_Server = new GameServer.GameServer(script == null ? replies : script(replies));
        m_Server.Log = s => { lock (m_ServerLog) m_ServerLog.Add(s); };
        m_Server.Start(0);
        m_Update = new GameServer.UpdateServer(Path.Combine(Data, "UpdateServer"));
        m_Update.Log = s => { lock (m_UpdateLog) m_UpdateLog.Add(s); };
        m_Update.Start(0);
        File.WriteAllText(Path.Combine(Data, "Settings", "hosts.txt"),
            "serverlist.example:8082 = 127.0.0.1:" + m_Update.Port + "\n192.168.1.190 = 127.0.0.1\n");
        URLConvert.ClearIPDic();
        TestGame.Reset();
        Application.DataRoot = Data;
        File.Delete(VersionConfig.GetBasePath() + "UserInfo.txt"); // no account saved by an earlier login
        if (!Singleton<SwitchSceneManager>.instance.IsIdle()) Singleton<SwitchSceneManager>.instance.EndLoadScene();
        Host.Start();
        Assert.True(Until(() => Scene("StateLogin") && Singleton<SwitchSceneManager>.instance.IsIdle()), "the login scene opens");
        Msg.port = m_Server.Port;
    }

    bool Scene(string name)
    {
        return Application.loadedLevelName == name && GameObject.Find(name) != null;
    }

    /// <summary>Runs frames until done, for at most 30 s of real time (the servers answer in it).</summary>
    bool Until(Func<bool> done)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!done())
        {
            if (clock.Elapsed.TotalSeconds > 30) return false;
            Engine.Frame();
            if (m_Levels.Count == 0 || m_Levels[m_Levels.Count - 1] != Application.loadedLevelName) m_Levels.Add(Application.loadedLevelName);
            Thread.Sleep(1);
        }
        return true;
    }

    void Do(string command)
    {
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
        Until(() => GameObject.Find("StateLogin/PanelReward(Clone)/Label") != null);
        return GameObject.Find("StateLogin/PanelReward(Clone)/Label").GetComponent<UILabel>().text;
    }

    public void Dispose()
    {
        Engine.Reset();
        Application.DataRoot = Repository;
        URLConvert.ClearIPDic();
        m_Server?.Stop();
        m_Update?.Stop();
    }

    [Fact]
    public void UpdateChecksTheVersionAndLoadsEveryTable()
    {
        StartToLogin();
        lock (m_UpdateLog) Assert.Contains(m_UpdateLog, s => s.StartsWith("/c/v32?platform=Android"));
        Assert.Equal("Please enter your account and password.", UserMgr.getInstance.languageReader[LanguageKey.STATE_LOGIN_LOGIN_OK_TIP]);
        Assert.True(new GameObject("Tables").AddComponent<ConfigTableDataMgr>().LoadConfigTableData());
    }

    [Fact]
    public void UpdateGoesThroughTheLoadingSceneToTheLogin()
    {
        StartToLogin();
        Assert.Equal(new[] { "StateUpdate", "StatePreLoad", "StateLogin" }, m_Levels.Where(l => l.Length > 0).ToArray());
        Assert.Equal(State.StateLogin, Singleton<SwitchSceneManager>.instance.GetCurState());
        Assert.Equal("Stand-in", GameObject.Find("StateLogin/LoginView/m_WebLabel").GetComponent<UILabel>().text);
    }

    [Fact]
    public void EmptyAccountIsRefused()
    {
        StartToLogin();
        Do("click StateLogin/BtnChange");
        Do("type StateLogin/PanelChange/UserNameLogin alice");
        Do("click StateLogin/PanelChange/BtnLoginOK");
        Assert.Equal("Please enter your account and password.", Prompt());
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
            Assert.Equal(602, m_Server.Received[0]);
            Assert.Equal(new[] { 602, 700, 606, 608, 4506, 5064 }, m_Server.Received.Intersect(new[] { 602, 700, 606, 608, 4506, 5064 }).ToArray());
            // An existing role: the hall doesn't start the new-player guide (4400/0 asks for its step).
            Assert.DoesNotContain(4400, m_Server.Received);
        }
        Assert.Equal(State.StateCommunityHall, Singleton<SwitchSceneManager>.instance.GetCurState());
        Assert.Equal("Dancer", DataShortcut.GetMyDatail().M_NickName);
        Assert.Equal(2, UserMgr.getInstance.ShieldState);
    }

    [Fact]
    public void ShortRegisterNameIsRefused()
    {
        StartToLogin();
        Do("click StateLogin/BtnChange");
        Do("click StateLogin/PanelChange/BtnRegister");
        Assert.True(Until(() => GameObject.Find("StateLogin/PanelLogin") != null && GameObject.Find("StateLogin/PanelLogin").activeInHierarchy));
        Do("type StateLogin/PanelLogin/UserName abc");
        Do("type StateLogin/PanelLogin/Password secret1");
        Do("click StateLogin/PanelLogin/BtnRegisterOK");
        Assert.Equal("The account name needs at least 4 characters.", Prompt());
        Assert.False(Singleton<ClientSocket>.instance.IsConnected());
    }

    [Fact]
    public void ChatRepliesReachTheChatThroughTheStartsChatControl()
    {
        // Others' speaker and room lines come while the hall opens (with its 700/94 request).
        StartToLogin(s => s + "\n794 => 738 int:0 string:Ann byte:1 byte:2 byte:0 string:\"hi all\" string:" +
            "\n794 => 1008 string:Bob byte:0 byte:0 byte:0 string:\"in the room\" string:\n");
        LogInToTheHall();
        Assert.True(Until(() => Singleton<ChatInfoManager>.instance.FillData(ChatInfoType.ROOM, null, false).Count > 0), "the room line arrives");
        ChatInfoManager lines = Singleton<ChatInfoManager>.instance;
        Assert.Equal("hi all", lines[Assert.Single(lines.FillData(ChatInfoType.SPEAKER, null, false))].content);
        Assert.Equal("Bob", lines[Assert.Single(lines.FillData(ChatInfoType.ROOM, null, false))].nickname);
    }

    [Fact]
    public void RoleFactoryShowsTheRoleWithItsBadges()
    {
        StartToLogin();
        LogInToTheHall();
        foreach (string place in new[] { "Avatar_location_man", "Avatar_location_baby" })
            Singleton<GlobalManager>.instance.AddInformation(place, new GlobalManager.GlobalData { key = place, value = "0;0;0" });
        // As the badge, ladder, shop and bag views show a role.
        RoleGroup group = SingletonBehaviour<RoleFactory>.instance.CreateRole(DataShortcut.M_UserData.GetMyRoleInfo(), true, new GameObject("rule").AddComponent<RoleShowRule>());
        group.SetMainRoleBadges(new List<int> { 7 });
        Engine.Frame();
        PlayerController role = group.GetMainRole1();
        Assert.Equal("Dancer", role.GetPlayerName());
        Assert.NotNull(role.GetComponent<AvatarCombine>());
        Assert.Equal("7_s", group.GetComponentsInChildren<ResourceLoad>().Single(b => b.gameObject.activeSelf).resourceNameDirect);
    }

    [Fact]
    public void CasinoShowsTheWaitingPanelWhileARequestWaits()
    {
        StartToLogin();
        LogInToTheHall();
        GameObject panel = GameObject.FindWithTag("Waiting").transform.GetChild(0).gameObject;
        Application.LoadLevel("StateCasino");
        Assert.True(Until(() => !panel.activeSelf), "nothing waits");
        // A request the server stand-in leaves unanswered (5000/64, the recharge check).
        Singleton<ClientSocket>.instance.SendMessage(5000, 64, 0);
        Assert.True(Until(() => panel.activeSelf), "the casino shows the waiting panel");
    }

    [Fact]
    public void GuideStartsInTheHallForANewRole()
    {
        StartToLogin(s => s.Replace("string:stand-in_guid int:0 int:1 byte:0", "string:stand-in_guid int:0 int:1 byte:1"));
        LogInToTheHall();
        Assert.True(ModelLocator.getInstance.isFirstInit);
        Assert.True(Until(() => { lock (m_Server.Received) return m_Server.Received.Contains(4400); }), "the guide asks for its step");
    }

    [Fact]
    public void SuperGroupInfoOpensUnderTheStartsPopupNode()
    {
        StartToLogin();
        SuperGroupInfoView view = TestGame.View<SuperGroupInfoView>(("m_DataView", TestGame.Child(typeof(UIDataView))));
        Assert.Same(GameObject.Find("PlatformListener/PopupNode").transform, view.transform.parent);
    }
}
