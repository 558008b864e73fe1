using UnityEngine;

/// <summary>
/// Turns the target model round its vertical axis while the player drags on this object.
/// </summary>
public class UIPlayerRotate : MonoBehaviour
{
    public Transform target;
    public float speed = 0.5f;

    void OnDrag(Vector2 delta)
    {
        if (target != null)
        {
            target.Rotate(0f, -delta.x * speed, 0f);
        }
    }
}
