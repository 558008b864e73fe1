/// <summary>
/// Callback given a Unity GameObject plus any number of extra arguments as an object array.
/// </summary>
public delegate void OnWidgetStart(UnityEngine.GameObject obj, params object[] objs);
