/// <summary>
/// 渠道接口
/// </summary>
public interface IPlatform
{
	/// <summary>
	/// Identity values come from the login channel and may stay empty before login.
	/// </summary>
	string platformName{ get; }
	string appId { get; }
	string weChatId{ get; }
	string userId { get; }
	string nickname { get; }
	string token { get; }

    /// <summary>
    /// Check this before reading userId or token.
    /// </summary>
    bool isLogined { get; }
	/// <summary>
	/// 是否允许切换账号
	/// </summary>
	/// <value><c>false</c> if need switch account; otherwise, <c>true</c>.</value>
    bool needSwitchAccount { get; }
	/// <summary>
	/// 是否支持推送
	/// </summary>
	/// <value><c>false</c> if need multi login; otherwise, <c>true</c>.</value>
	bool needMultiLogin{ get; }
	/// <summary>
	/// 退出游戏时用于切换账号是否需要logoff
	/// </summary>
	/// <value><c>true</c> if need logoff; otherwise, <c>false</c>.</value>
	bool needLogoff{ get; }
    /// <summary>
    /// 渠道是否提供自己的UI界面，有就显示
    /// </summary>
    bool hasPlatform { get; }
    /// <summary>
    /// 渠道是否提供自己的quit确认界面，有就显示
    /// </summary>
    bool hasQuit { get; }
    /// <summary>
    /// Separate from hasPlatform; a channel may offer login without its own platform UI.
    /// </summary>
    bool hasLogin { get; }

	/// <summary>
	/// 推送appID
	/// </summary>
	/// <value>The X inge APPI.</value>
    string XinGeAPPID { get; }
	/// <summary>
	/// 推送密钥
	/// </summary>
	/// <value>The X inge secret.</value>
    string XinGeSecret { get; }

    void login();

    void multiLogin(int type);

    void autoShowLoginView();

    void switchAccount();

    void logout();
    void logoff();

    void showFloatBar();

    void hideFloatBar();

    void efunTrackEvent();

    /// <summary>
    /// Payment and anti-addiction data are passed as JSON strings the channel parses.
    /// </summary>
    void recharge(string json);
	void antiAddiction(string json);

    void showPlatform();

	void Quit();
	/// <summary>
	/// Extra player data goes as JSON, matching the recharge format.
	/// </summary>
	void submitExtendData(string json);

	void faceBookShare(string title,string content,string imgPath);
	void initTPush();

	void faceBookInvitation();
}
