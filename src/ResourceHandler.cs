/*
 * Gives derived components lazy access to a Resource, by default the one on the same object, which
 * RequireComponent adds.
 */
using UnityEngine;

/// <summary>
/// 弹窗的资源类
/// </summary>
[RequireComponent(typeof(Resource))]
public abstract class ResourceHandler : MonoBehaviour
{
    [SerializeField]
    Resource _resource;

    public Resource resource
    {
        get
        {
            if (_resource == null)
            {
                _resource = GetComponent<Resource>();
            }
            return _resource;
        }
    }
}
