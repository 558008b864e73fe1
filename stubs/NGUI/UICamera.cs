// Stand-in for NGUI's UICamera: the UI's event dispatcher. No screen: a host or test clicks an object with Click.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Asked about each object a touch would hit; true makes the touch ignore it.</summary>
public delegate bool UICameraRayCastCallBack(GameObject obj);

/// <summary>Asked before each UI event (name, target, argument) is sent; true stops it there.</summary>
public delegate bool UICameraEventCallBack(string eventName, GameObject obj, object paramObj);

public class UICamera : MonoBehaviour
{
    /// <summary>The state of one touch or the mouse while its events are sent.</summary>
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 delta;
        public Vector2 totalDelta;
        public Camera pressedCam;
        public GameObject current;
        public GameObject pressed;
    }

    public delegate void MeetScreenCallBack();

    /// <summary>The touch whose events are being sent; null between events.</summary>
    public static MouseOrTouch currentTouch;
    /// <summary>The camera that saw the current (or last) event.</summary>
    public static Camera currentCamera;
    /// <summary>Receives a copy of every event sent to any object.</summary>
    public static GameObject genericEventHandler;
    /// <summary>Asked before each event; a handler returning true swallows it.</summary>
    public static UICameraEventCallBack eventCallBack;
    /// <summary>Asked for the object under a touch; a handler returning true makes the touch miss it.</summary>
    public static UICameraRayCastCallBack rayCastIgnoreCallBack;
    /// <summary>Called whenever the screen is touched, before the touch's events.</summary>
    public static MeetScreenCallBack meetScreen;

    /// <summary>A press that moved this far (pixels) is a drag, not a click.</summary>
    const float ClickThreshold = 40f;
    static readonly List<UICamera> s_List = new List<UICamera>();
    static GameObject s_Selected;
    static GameObject s_LastClicked;
    static float s_LastClickTime = -1f;

    /// <summary>The object with keyboard focus (an input being typed into); changing it sends OnSelect.</summary>
    public static GameObject selectedObject
    {
        get { return s_Selected; }
        set
        {
            if (s_Selected == value) return;
            GameObject old = s_Selected;
            s_Selected = value;
            if (old != null) Notify(old, "OnSelect", false);
            if (value != null) Notify(value, "OnSelect", true);
        }
    }

    void Awake()
    {
        s_List.Add(this);
        if (currentCamera == null) currentCamera = GetComponent<Camera>();
    }

    void OnDestroy()
    {
        s_List.Remove(this);
    }

    /// <summary>Sends the event to go (and the generic handler) unless an eventCallBack handler swallows it.</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (eventCallBack != null)
        {
            foreach (Delegate d in eventCallBack.GetInvocationList())
            {
                if (((UICameraEventCallBack)d)(funcName, go, obj)) return;
            }
        }
        if (go != null) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        if (genericEventHandler != null && genericEventHandler != go)
            genericEventHandler.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>Whether a touch would hit go: active, its collider (if any) enabled, and not ignored.</summary>
    static bool Hits(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        Collider col = go.GetComponent<Collider>();
        if (col != null && !col.enabled) return false;
        if (rayCastIgnoreCallBack != null)
        {
            foreach (Delegate d in rayCastIgnoreCallBack.GetInvocationList())
            {
                if (((UICameraRayCastCallBack)d)(go)) return false;
            }
        }
        return true;
    }

    /// <summary>There is no scene to cast into: nothing is hit.</summary>
    public static bool Raycast(Vector3 inPos, out RaycastHit hit)
    {
        hit = new RaycastHit();
        return false;
    }

    /// <summary>
    /// A tap on go, as the player's finger makes it: meetScreen, OnPress(true), selection, OnPress(false),
    /// OnClick and, for a second tap within a quarter second, OnDoubleClick. False when the touch misses go.
    /// </summary>
    public static bool Click(GameObject go)
    {
        if (meetScreen != null) meetScreen();
        if (!Hits(go)) return false;
        Camera cam = NGUITools.FindCameraForLayer(go.layer);
        if (cam == null && s_List.Count > 0) cam = s_List[0].GetComponent<Camera>();
        if (cam != null) currentCamera = cam;

        MouseOrTouch touch = new MouseOrTouch();
        touch.pressedCam = currentCamera;
        touch.current = go;
        touch.pressed = go;
        currentTouch = touch;
        try
        {
            Notify(go, "OnPress", true);
            selectedObject = go;
            Notify(go, "OnPress", false);
            if (touch.current == touch.pressed && touch.totalDelta.magnitude < ClickThreshold)
            {
                Notify(go, "OnClick", null);
                if (s_LastClicked == go && Time.time - s_LastClickTime < 0.25f) Notify(go, "OnDoubleClick", null);
                s_LastClicked = go;
                s_LastClickTime = Time.time;
            }
        }
        finally
        {
            currentTouch = null;
        }
        return true;
    }
}
