// Stand-in for NGUI's UIButtonMessage: on its trigger, calls the target's function by name and its onSubmit delegates.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
        OnDoubleClick,
    }

    public delegate void OnSubmit(UIButtonMessage sender);

    /// <summary>The object whose function is called; this object when not set.</summary>
    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;
    /// <summary>Sends to the target's children too.</summary>
    public bool includeChildren;
    /// <summary>Called with this component each time the message is sent.</summary>
    public OnSubmit onSubmit;

    void OnHover(bool isOver)
    {
        if (enabled && (isOver && trigger == Trigger.OnMouseOver || !isOver && trigger == Trigger.OnMouseOut)) Send();
    }

    void OnPress(bool isPressed)
    {
        if (enabled && (isPressed && trigger == Trigger.OnPress || !isPressed && trigger == Trigger.OnRelease)) Send();
    }

    void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick) Send();
    }

    void OnDoubleClick()
    {
        if (enabled && trigger == Trigger.OnDoubleClick) Send();
    }

    /// <summary>Calls onSubmit, then functionName on the target (and its children) with this object as argument.</summary>
    void Send()
    {
        if (onSubmit != null) onSubmit(this);
        if (string.IsNullOrEmpty(functionName)) return;
        if (target == null) target = gameObject;
        if (includeChildren) SendToTree(target.transform);
        else target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }

    void SendToTree(Transform t)
    {
        t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        for (int i = 0; i < t.childCount; i++) SendToTree(t.GetChild(i));
    }
}
