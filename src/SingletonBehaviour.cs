/*
 * Gives each subclass T one live instance. The first to wake becomes instance and survives scene
 * loads; later copies destroy their whole GameObject before OnAwake runs.
 */
using UnityEngine;

/// <summary>
/// MonoBehaviour类单例
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class SingletonBehaviour<T> : EventBehaviour
    where T : SingletonBehaviour<T>
{
    private static T _instance;
    public static T instance
    {
        get { return _instance; }
    }
    protected SingletonBehaviour()
    {
    }

    void Awake()
    {
        if (_instance != null)
        {
            DestroyImmediate(gameObject);
            return;
        }
        _instance = (T)this;
        DontDestroyOnLoad(gameObject);
        OnAwake();
    }

    protected virtual void OnAwake() { }  // Awake逻辑
}
