/*
 * Works like ActiveControl, but each setter takes effect only on its first assignment; later
 * assignments are ignored, so the first value set wins.
 */
using UnityEngine;

[AddComponentMenu("System/Active Control Once")]
public class ActiveControlOnce : MonoBehaviour
{
    /// <summary>
    /// One latch per property; the inverted properties set through the direct ones and so share
    /// their latch.
    /// </summary>
    private bool _activeSelfOnce;
    private bool _activeInHierarchyOnce;
    private bool _activeColliderOnce;
    private bool _inactiveSelfOnce;
    private bool _inactiveInHierarchyOnce;
    private bool _inactiveColliderOnce;

    public bool activeSelf
    {
        get
        {
            return gameObject.activeSelf;
        }
        set
        {
            if (gameObject.activeSelf != value && !_activeSelfOnce)
            {
                gameObject.SetActive(value);
            }
            // The latch closes even when the first value matched the current state and nothing
            // changed, so a later, different value is still ignored.
            _activeSelfOnce = true;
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
            // activeSelf and activeInHierarchy have separate latches although both call SetActive,
            // so each can apply once.
            if (gameObject.activeInHierarchy != value && !_activeInHierarchyOnce)
            {
                gameObject.SetActive(value);
            }
            _activeInHierarchyOnce = true;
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
            if (collider != null && collider.enabled != value && !_activeColliderOnce)
            {
                collider.enabled = value;
            }
            _activeColliderOnce = true;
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
