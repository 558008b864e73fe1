using UnityEngine;

/// <summary>
/// A button that raises onLongClick once when pressed and then again every repeatInterval seconds
/// while it is held down after holdDelay seconds.
/// </summary>
public class UILongClickListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public event VoidDelegate onLongClick;

    public float holdDelay = 0.5f;
    public float repeatInterval = 0.1f;

    void OnPress(bool isPressed)
    {
        CancelInvoke("Repeat");
        if (isPressed)
        {
            Repeat();
            InvokeRepeating("Repeat", holdDelay, repeatInterval);
        }
    }

    void OnDisable()
    {
        CancelInvoke("Repeat");
    }

    void Repeat()
    {
        if (onLongClick != null)
        {
            onLongClick(gameObject);
        }
    }
}
