/*
 * Closes the Popup that instantiated the prefab containing this component, either from a click or
 * from Close. It can also notify a target by SendMessage, once per name in a semicolon-separated
 * list, and through the onPopupClose callback. popupParent is filled in by Popup when the instance
 * opens, and until then clicks do nothing.
 */
using System;
using UnityEngine;

/// <summary>
/// 弹窗关闭
/// PopupClose()将当前父节点的popup关闭
/// 1.常用在一个按钮上;作为它的子节点，将它的OnClick事件与自身的Popup脚本的CLosePopup绑定.
/// </summary>
[AddComponentMenu("UI/Resource/Popup Close")]
public class PopupClose : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnDestroy,
    }

    public System.Action<PopupClose> onPopupClose;

    //触发关闭的对象
    public GameObject target = null;
    //调用其他对象脚本方法.target.method;
    public string functionName;
    //触发条件
    public Trigger trigger = Trigger.OnClick;
    //自动关闭当前界面对象
    public bool autoTrig = false;

    /// <summary>
    /// When set, destroying this component resets the depthOffset of the mask parent's UIAnchor.
    /// </summary>
    public bool PopupReset = false;
    //弹窗父节点的脚本
    [HideInInspector]
    public Popup popupParent;

    void Start()
    {
        // An autoTrig component with no target sends its messages to the UIRoot ancestor.
        target = autoTrig && target == null ? NGUITools.FindInParents<UIRoot>(gameObject).gameObject : target;
    }

    public void Close()
    {
        if (popupParent == null)
        {
            return;
        }

        popupParent.ClosePopup();
    }

    /// <summary>
    /// Forwards the event only for the OnClick trigger, but closes the popup for either trigger.
    /// </summary>
    void OnClick()
    {
        if (popupParent == null || !enabled)
            return;

        if (trigger == Trigger.OnClick)
            ForwardCloseEvent();

        popupParent.ClosePopup();
    }

    void OnDestroy()
    {
        if (trigger == Trigger.OnDestroy)
            ForwardCloseEvent();
        if (PopupReset)
        {
            if (PopupMask.instance.parent.GetComponent<UIAnchor>() != null)
                PopupMask.instance.parent.GetComponent<UIAnchor>().depthOffset = -0.3f;
        }
    }

    void ForwardCloseEvent()
    {
        if (target != null && !string.IsNullOrEmpty(functionName))
        {
            // For "Show;Hide" two messages are sent, each carrying this gameObject, and receivers
            // without the method are skipped.
            foreach (string methodName in functionName.Split(';'))
            {
                target.SendMessage(methodName, gameObject, SendMessageOptions.DontRequireReceiver);
            }
        }

        if (onPopupClose != null)
            onPopupClose(this);
    }
}
