// Stand-in for NGUI's UIDragPanelContents: passes presses and drags on an object to its draggable panel.
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
    public delegate void OnPressBegin();

    public UIDraggablePanel draggablePanel;
    /// <summary>Called when a press on this object begins.</summary>
    public event OnPressBegin OnPressBeginEvent;

    void Start()
    {
        if (draggablePanel == null) draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
    }

    void OnPress(bool pressed)
    {
        if (!enabled || !gameObject.activeInHierarchy) return;
        if (pressed && OnPressBeginEvent != null) OnPressBeginEvent();
        if (draggablePanel != null) draggablePanel.Press(pressed);
    }

    void OnDrag(Vector2 delta)
    {
        if (enabled && gameObject.activeInHierarchy && draggablePanel != null) draggablePanel.Drag(delta);
    }
}
