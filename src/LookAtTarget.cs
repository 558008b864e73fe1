// The game's LookAtTarget: turns its object to face a target each frame.
using UnityEngine;

public class LookAtTarget : MonoBehaviour
{
    public Transform target;

    void LateUpdate()
    {
        if (target != null) transform.LookAt(target);
    }
}
