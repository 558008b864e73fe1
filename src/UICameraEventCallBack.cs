/*
 * Callback given an event name, a GameObject and a parameter object, returning a bool.
 */
using System;

public delegate bool UICameraEventCallBack(string eventName, UnityEngine.GameObject obj, System.Object paramObj);
