/*
 * Base MonoBehaviour for views. It lazily caches the component's Transform and lets subclasses
 * show or hide a GameObject, adding it to the shared PopupMask when shown and removing it when
 * hidden.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 视图基类
/// </summary>
public class BaseView : MonoBehaviour {
    //Transform缓存
    private Transform m_TransCache = null;
    //Transform的缓存属性
    protected Transform TransCache
    {
        get
        {
            if (m_TransCache == null)
            {
                m_TransCache = transform;
            }
            return m_TransCache;
        }
    }

    // Use this for initialization
    void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    protected void SetGameObjectActive(GameObject obj, bool isActive, string layer="")
    {        
        // The layer changes only when showing with a non-empty layer name; a null object is
        // ignored entirely.
        if(isActive && !string.IsNullOrEmpty(layer) && obj != null)
        {
            CommonUtil.ChangeLayer(obj.transform, layer);
        }
        if (obj != null)
        {
            if (isActive)
                PopupMask.instance.Add(obj.transform, string.Empty);
            else
                PopupMask.instance.Remove(obj.transform);
            obj.SetActive(isActive);
        }
    }
}
