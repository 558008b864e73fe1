// Stand-in for the HTML engine's entry point (HTMLEngine for NGUI): holds the logger, the device
// and the default font; logs through the logger.
namespace HTMLEngine
{
    /// <summary>Where the engine's log lines go.</summary>
    public abstract class HtLogger
    {
        public abstract void Log(HtLogLevel level, string message);
    }

    /// <summary>The toolkit the engine draws with.</summary>
    public abstract class HtDevice
    {
    }

    public static class HtEngine
    {
        public static HtLogger Logger { get; private set; }
        public static HtDevice Device { get; private set; }
        public static string DefaultFontFace = "default";
        public static int DefaultFontSize = 16;
        public static HtLogLevel LogLevel = HtLogLevel.Warning;

        public static void RegisterLogger(HtLogger logger) { Logger = logger; }
        public static void RegisterDevice(HtDevice device) { Device = device; }

        public static void Log(HtLogLevel level, string message)
        {
            if (Logger != null && level >= LogLevel) Logger.Log(level, message);
        }
    }

    /// <summary>An object the engine reuses from a pool.</summary>
    public abstract class PoolableObject
    {
        internal ObjectPoolHandler OnAcquire;
        internal ObjectPoolHandler OnRelease;

        public virtual void OnAcquired() { }
        public virtual void OnReleased() { }
    }
}

namespace HTMLEngine.Unity3D
{
    /// <summary>Writes the engine's log to Unity's console.</summary>
    public class Unity3DLogger : HtLogger
    {
        public override void Log(HtLogLevel level, string message)
        {
            switch (level)
            {
                case HtLogLevel.Error: UnityEngine.Debug.LogError(message); break;
                case HtLogLevel.Warning: UnityEngine.Debug.LogWarning(message); break;
                default: UnityEngine.Debug.Log(message); break;
            }
        }
    }
}

namespace HTMLEngine.NGUI
{
    /// <summary>The NGUI device: NGUIHTML components render through it.</summary>
    public class NGUIDevice : HtDevice
    {
    }
}
