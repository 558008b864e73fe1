using System.Collections.Generic;

namespace TNetSdk
{
    /// <summary>
    /// Stand-in for the channel SDK behind AndroidPlatform (on a device, a Java object called by
    /// method name that answers through PlatformListener). No sign-in service stands behind it:
    /// each sign-in, switch, logoff, recharge or anti-addiction request is answered with the
    /// channel's error callback, nothing is shown, and every value it is asked for is empty or
    /// false (the push app id is 0). hasLogin is false, so the game takes its own account and password path.
    /// </summary>
    public class ChannelSdk
    {
        public const string PlatformName = "Standalone";

        const string NoService = "{\"code\":-1,\"msg\":\"no channel service\"}";

        static readonly Dictionary<string, string> errorCallbacks = new Dictionary<string, string>
        {
            { "login", "OnLoginError" },
            { "multiLogin", "OnLoginError" },
            { "autoShowLoginView", "OnLoginError" },
            { "switchAccount", "OnLoginError" },
            { "logoff", "OnLogoffError" },
            { "logout", "OnLogoutError" },
            { "recharge", "OnRechargeError" },
            { "antiAddiction", "OnAntiAddictionError" },
        };

        /// <summary>
        /// The method names called so far, in order.
        /// </summary>
        public readonly List<string> calls = new List<string>();

        public void Call(string methodName, params object[] args)
        {
            calls.Add(methodName);

            string callback;
            if (errorCallbacks.TryGetValue(methodName, out callback))
            {
                Answer(callback, NoService);
            }
        }

        public T Call<T>(string methodName, params object[] args)
        {
            calls.Add(methodName);

            if (methodName == "getPlatformName")
            {
                return (T)(object)PlatformName;
            }
            if (methodName == "getXinGeAPPID")
            {
                // The push service's app id is a number: 0, no push service.
                return (T)(object)"0";
            }
            if (typeof(T) == typeof(string))
            {
                return (T)(object)string.Empty;
            }
            return default(T);
        }

        static void Answer(string callback, string json)
        {
            PlatformListener listener = PlatformListener.instance;
            if (listener == null)
            {
                return;
            }

            switch (callback)
            {
                case "OnLoginError": listener.OnLoginError(json); break;
                case "OnLogoffError": listener.OnLogoffError(json); break;
                case "OnLogoutError": listener.OnLogoutError(json); break;
                case "OnRechargeError": listener.OnRechargeError(json); break;
                case "OnAntiAddictionError": listener.OnAntiAddictionError(json); break;
            }
        }
    }
}
