// Plain stand-ins for the device: screen, keys, touches, mouse, microphone, system info and the Android
// Java classes. They hold what is set on them and find nothing: no touches, no mouse buttons, a silent
// microphone, Java calls that do nothing (a static call's answer may be set in data/Settings/java.txt,
// "class.method = value", $DATA standing for Application.DataRoot). Keys come from the console device (ConsoleDevice's `key`).
using System;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27, A = 97, D = 100, S = 115, W = 119 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        static KeyCode s_Key = KeyCode.None;
        static int s_KeyFrame = -1;

        /// <summary>Holds the key down for the next frame (stand-in API, used by the console device).</summary>
        public static void PressKey(KeyCode key) { s_Key = key; s_KeyFrame = Engine.FrameCount + 1; }
        internal static void Reset() { s_Key = KeyCode.None; s_KeyFrame = -1; }

        public static bool GetKey(KeyCode key) { return key == s_Key && Engine.FrameCount == s_KeyFrame; }
        public static bool GetKeyDown(KeyCode key) { return key == s_Key && Engine.FrameCount == s_KeyFrame; }
        public static bool GetKeyUp(KeyCode key) { return key == s_Key && Engine.FrameCount == s_KeyFrame + 1; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
        public static LocationService location { get; } = new LocationService();
    }

    public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }
    public struct LocationInfo { public float latitude { get; set; } public float longitude { get; set; } }

    /// <summary>A GPS the user never enabled: it finds no position.</summary>
    public class LocationService
    {
        public bool isEnabledByUser { get { return false; } }
        public LocationServiceStatus status { get; private set; }
        public LocationInfo lastData { get; private set; }
        public void Start() { status = LocationServiceStatus.Failed; }
        public void Stop() { status = LocationServiceStatus.Stopped; }
    }

    public static class Screen
    {
        /// <summary>The screen's size in pixels (settable in the stand-in).</summary>
        public static int width { get; set; } = 800;
        public static int height { get; set; } = 480;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                int hash = 17;
                foreach (char c in Environment.MachineName) hash = hash * 31 + c;
                return "console-" + ((uint)hash).ToString("x8");
            }
        }
    }

    /// <summary>A silent microphone: recording runs on game time and yields zeros.</summary>
    public static class Microphone
    {
        static AudioClip s_Clip;
        static float s_Start;
        static bool s_Recording;

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            s_Clip = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false, false);
            s_Start = Time.time;
            s_Recording = true;
            return s_Clip;
        }
        public static void End(string deviceName) { s_Recording = false; }
        public static bool IsRecording(string deviceName)
        {
            if (s_Recording && s_Clip != null && (Time.time - s_Start) * s_Clip.frequency >= s_Clip.samples) s_Recording = false;
            return s_Recording;
        }
        public static int GetPosition(string deviceName)
        {
            if (!IsRecording(deviceName)) return 0;
            return Math.Min(s_Clip.samples, (int)((Time.time - s_Start) * s_Clip.frequency));
        }
    }

    /// <summary>An Android Java object: calls do nothing and return blanks (a Java object is a blank one).</summary>
    public partial class AndroidJavaObject : IDisposable
    {
        internal string m_ClassName;
        public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }
        protected AndroidJavaObject() { }
        static System.Collections.Generic.Dictionary<string, string> s_Answers;
        T Answer<T>(string methodName)
        {
            string file = Application.DataRoot + "/Settings/java.txt";
            if (s_Answers == null && System.IO.File.Exists(file))
            {
                s_Answers = new System.Collections.Generic.Dictionary<string, string>();
                foreach (string line in System.IO.File.ReadAllLines(file))
                    if (!line.StartsWith("#") && line.Contains("=")) s_Answers[line.Split('=')[0].Trim()] = line.Substring(line.IndexOf('=') + 1).Trim();
            }
            string value;
            if (typeof(T) != typeof(string) || s_Answers == null || !s_Answers.TryGetValue(m_ClassName + "." + methodName, out value)) return Blank<T>();
            return (T)(object)value.Replace("$DATA", Application.DataRoot);
        }
        static T Blank<T>()
        {
            if (typeof(T) == typeof(string)) return (T)(object)"";
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T))) return (T)(object)new AndroidJavaObject();
            return default(T);
        }
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return Blank<T>(); }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(methodName); }
        public T GetStatic<T>(string fieldName) { return Blank<T>(); }
        public void SetStatic<T>(string fieldName, T value) { }
        public void Dispose() { }
    }
    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { m_ClassName = className; }
    }
}
