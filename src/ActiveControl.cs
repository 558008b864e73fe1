/*
 * Exposes a GameObject's activation and its collider's enabled flag as bool properties. Each has
 * an inverted twin that routes through the same setter, and each setter acts only when the value
 * differs.
 */
using UnityEngine;

[AddComponentMenu("System/Active Control")]
public class ActiveControl : MonoBehaviour
{
    public bool activeSelf
    {
        get
        {
            return gameObject.activeSelf;
        }
        set
        {
            if (gameObject.activeSelf != value)
            {
                gameObject.SetActive(value);
            }
        }
    }

    public bool activeInHierarchy
    {
        get
        {
            return gameObject.activeInHierarchy;
        }
        set
        {
            // Both setters call SetActive on this object, so setting true here cannot make it
            // active while a parent is inactive.
            if (gameObject.activeInHierarchy != value)
            {
                gameObject.SetActive(value);
            }
        }
    }

    public bool activeCollider
    {
        get
        {
            return collider != null && collider.enabled;
        }
        set
        {
            // Does nothing when there is no collider; the getter then reads false.
            if (collider != null && collider.enabled != value)
            {
                collider.enabled = value;
            }
        }
    }

    public bool inactiveSelf
    {
        get
        {
            return !activeSelf;
        }
        set
        {
            activeSelf = !value;
        }
    }

    public bool inactiveInHierarchy
    {
        get
        {
            return !activeInHierarchy;
        }
        set
        {
            activeInHierarchy = !value;
        }
    }

    public bool inactiveCollider
    {
        get
        {
            return !activeCollider;
        }
        set
        {
            activeCollider = !value;
        }
    }
}
