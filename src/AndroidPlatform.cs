/*
 * A thin pass-through that implements IPlatform: each property getter and each action forwards a
 * fixed method name, with its arguments in declared order, to the one ChannelSdk held in
 * androidSDK through one of the two InvokeMethod overloads. Members that return a value use the
 * generic overload; actions use the void one. Nothing is cached or checked here, so each method
 * name string must match one the channel SDK exposes.
 */
using TNetSdk;

/// <summary>
/// The Android channel adapter: every IPlatform member goes to the channel SDK object (androidSDK)
/// by method name; the SDK answers through PlatformListener.
/// </summary>
public class AndroidPlatform : Singleton<AndroidPlatform>, IPlatform
{
    /// <summary>
    /// Made once with the singleton and shared by every call below.
    /// </summary>
    public ChannelSdk androidSDK = new ChannelSdk();

    public void InvokeMethod(string methodName, params object[] args)
    {
        androidSDK.Call(methodName, args);
    }

    /// <summary>
    /// Typed variant used by the getters: T must match what the named SDK method returns, e.g. bool
    /// for isLogined and string for getToken.
    /// </summary>
    public T InvokeMethod<T>(string methodName, params object[] args)
    {
        return androidSDK.Call<T>(methodName, args);
    }

    /// <summary>
    /// No value is cached, so each read of these properties is a new SDK call and two reads may
    /// differ.
    /// </summary>
    public string platformName { get { return InvokeMethod<string>("getPlatformName"); } }
    public string appId { get { return InvokeMethod<string>("getAppId"); } }
    public string weChatId { get { return InvokeMethod<string>("getWeChatId"); } }
    public string userId { get { return InvokeMethod<string>("getUserId"); } }
    public string nickname { get { return InvokeMethod<string>("getNickname"); } }
    public string token { get { return InvokeMethod<string>("getToken"); } }
    public bool isLogined { get { return InvokeMethod<bool>("isLogined"); } }
    public bool needSwitchAccount { get { return InvokeMethod<bool>("needSwitchAccount"); } }
    public bool needMultiLogin { get { return InvokeMethod<bool>("needMultiLogin"); } }
    public bool needLogoff { get { return InvokeMethod<bool>("needLogoff"); } }
    public bool hasPlatform { get { return InvokeMethod<bool>("hasPlatform"); } }
    public bool hasQuit { get { return InvokeMethod<bool>("hasQuit"); } }
    public bool hasLogin { get { return InvokeMethod<bool>("hasLogin"); } }
    public string XinGeAPPID { get { return InvokeMethod<string>("getXinGeAPPID"); } }
    public string XinGeSecret { get { return InvokeMethod<string>("getXinGeSecret"); } }

    public void login() { InvokeMethod("login"); }
    /// <summary>
    /// The int type goes in args as the call's only argument.
    /// </summary>
    public void multiLogin(int type) { InvokeMethod("multiLogin", type); }
    public void autoShowLoginView() { InvokeMethod("autoShowLoginView"); }
    public void switchAccount() { InvokeMethod("switchAccount"); }
    public void logout() { InvokeMethod("logout"); }
    public void logoff() { InvokeMethod("logoff"); }
    public void showFloatBar() { InvokeMethod("showFloatBar"); }
    public void hideFloatBar() { InvokeMethod("hideFloatBar"); }
    public void efunTrackEvent() { InvokeMethod("efunTrackEvent"); }
    /// <summary>
    /// The json text is passed on unchanged; building it is up to the caller, as for antiAddiction
    /// and submitExtendData.
    /// </summary>
    public void recharge(string json) { InvokeMethod("recharge", json); }
    public void antiAddiction(string json) { InvokeMethod("antiAddiction", json); }
    public void showPlatform() { InvokeMethod("showPlatform"); }
    public void Quit() { InvokeMethod("Quit"); }
    public void submitExtendData(string json) { InvokeMethod("submitExtendData", json); }
    /// <summary>
    /// The SDK receives the three strings in the order title, content, imgPath.
    /// </summary>
    public void faceBookShare(string title, string content, string imgPath) { InvokeMethod("faceBookShare", title, content, imgPath); }
    public void initTPush() { InvokeMethod("initTPush"); }
    public void faceBookInvitation() { InvokeMethod("faceBookInvitation"); }
}
