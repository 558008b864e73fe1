/// <summary>
/// Callback type that takes a single integer state and returns nothing.
/// </summary>
public delegate void ListenerInitCallBack(int state);
