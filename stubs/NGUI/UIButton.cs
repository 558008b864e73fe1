// Stand-in for NGUI's UIButton: a button that can be switched off (its collider stops taking touches).
using UnityEngine;

public class UIButton : MonoBehaviour
{
    /// <summary>The object the button's look applies to; its own object when not set.</summary>
    public GameObject tweenTarget;

    /// <summary>Whether the button takes touches: its collider's state. Without a collider it is on, and switching it off adds one.</summary>
    public bool isEnabled
    {
        get
        {
            Collider col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
        set
        {
            Collider col = GetComponent<Collider>();
            if (col == null)
            {
                if (value) return;
                col = NGUITools.AddWidgetCollider(gameObject);
            }
            col.enabled = value;
        }
    }

    void Awake()
    {
        if (tweenTarget == null) tweenTarget = gameObject;
    }
}
