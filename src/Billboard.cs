/*
 * Each LateUpdate, turns the object to follow the camera drawing its layer by composing that
 * camera's rotation with the local rotation captured in Awake.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
    private Quaternion _direction;

    void Awake()
    {
        _direction.x = transform.localRotation.x;
        _direction.y = transform.localRotation.y;
        _direction.z = transform.localRotation.z;
        _direction.w = transform.localRotation.w;
    }

    void LateUpdate()
    {
        Camera camera = NGUITools.FindCameraForLayer(gameObject.layer);

        if (camera != null)
        {
            transform.rotation = camera.transform.rotation * _direction;
        }
    }
}
