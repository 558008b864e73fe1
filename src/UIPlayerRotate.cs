using UnityEngine;

/// <summary>
/// Turns the target (a preview role) about its vertical axis while the player drags on this
/// object's collider.
/// </summary>
public class UIPlayerRotate : MonoBehaviour
{
    public Transform target;
    public float speed = 1f;

    void OnDrag(Vector2 delta)
    {
        if (target != null)
        {
            target.localRotation = Quaternion.Euler(0f, -0.5f * delta.x * speed, 0f) * target.localRotation;
        }
    }
}
