/// <summary>
/// The session's loose values: the login reply's game server address, refresh token, gift code
/// and open id, the shop tab to open, and a few scene flags. StateLogin clears it with Reset at
/// every login scene.
/// </summary>
public class ModelLocator
{
    private static ModelLocator instance;
    public static ModelLocator getInstance
    {
        get
        {
            if (instance == null)
            {
                instance = new ModelLocator();
            }
            return instance;
        }
    }

    /// <summary>"ip:port" from the login reply.</summary>
    public string strIpPort = string.Empty;
    public string refreshToken = string.Empty;
    /// <summary>The gift code from the login reply.</summary>
    public string ServerCode = string.Empty;
    /// <summary>The part of the login guid after its first '_'.</summary>
    public string openappid = string.Empty;
    /// <summary>True when the login reply says the role is new.</summary>
    public bool isFirstInit;
    /// <summary>The shop tab: 0 normal, 1 VIP, 2 rift.</summary>
    public int ShopType;
    public bool byIsNewPlayerRoom;
    public bool cameraAllowMultiTouch;
    /// <summary>The last trace mark left by the socket and server list code.</summary>
    public string DebugString = string.Empty;

    public void Reset()
    {
        instance = new ModelLocator();
    }
}
