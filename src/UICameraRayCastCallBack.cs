/// <summary>
/// Callback given one GameObject that returns a bool.
/// </summary>
public delegate bool UICameraRayCastCallBack(UnityEngine.GameObject obj);
