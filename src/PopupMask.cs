/*
 * Keeps one shared mask behind the stack of open popups. Popup pushes entries with Add and pops
 * them with Remove, and both adjust popupCount. Each frame Update loads the mask prefab while the
 * count is above zero, closes it at zero, tweens its colour toward the static colorTint, and sets
 * static selected when the selected UI object lies inside the mask. Popups with autoClose read
 * that flag to close. Static fields carry this state between Popup and the mask.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 弹窗遮罩
/// </summary>
public class PopupMask : ResourceHandler
{
    /// <summary>
    /// Set in Awake, so the most recently awakened mask becomes the shared instance.
    /// </summary>
    static PopupMask _instance;

    //颜色变化的时候对颜色进行插值
    public static Color colorTint = new Color(0, 0, 0, 0.7f);
    /// <summary>
    /// The colour last applied to the sprite; Update compares it with the static colorTint to
    /// detect a change.
    /// </summary>
    [SerializeField]
    Color _colorTint = new Color(0, 0, 0, 0.7f);
    //是否开启自动检测
    public static bool autoCheckUp = true;
    public bool animated = true;
    public int closeTweenGroup = 1;
    public GameObject parent;
    public bool closeUnload;

    /// <summary>
    /// The stack of registered popups; its last entry is the topmost one.
    /// </summary>
    List<Transform> m_PopupList = new List<Transform>();
    public float m_LastPopupMaskDepth;
    /// <summary>
    /// The mask object's layer recorded at the latest Add, reapplied when the stack empties.
    /// </summary>
    public int m_LastLayer;
    GameObject _popupMask;
    /// <summary>
    /// Marks the mask whose close animation is running, so ClosePopup does not start a second one.
    /// </summary>
    GameObject _closingMask;
    UISprite _maskSprite;
    float _localDepth;
    protected static int _popupCount;
    public static bool selected = false;

    RaycastHit raycastHit;
    public static PopupMask instance
    {
        get { return _instance; }
    }
    /// <summary>
    /// Events fire only on transitions: 0 to 1 raises FirstPopUpOpen, 1 to 2 raises nothing, and 2
    /// to 0 raises AllPopUpClosed.
    /// </summary>
    public static int popupCount
    {
        get { return _popupCount; }
        set
        {
            if (_popupCount != value)
            {
                if (value == 0)
                {
                    Singleton<EventControlSingleton<GlobleEventController, int>>.instance.TriggerEvent(GlobleEvent.AllPopUpClosed);
                }
                else if (_popupCount == 0)
                {
                    Singleton<EventControlSingleton<GlobleEventController, int>>.instance.TriggerEvent(GlobleEvent.FirstPopUpOpen);
                }
            }
            _popupCount = value;
        }
    }

    /// <summary>
    /// The mask's local z, stored even while no mask exists and applied when one is loaded.
    /// </summary>
    public float localDepth
    {
        get
        {
            return _localDepth;
        }
        set
        {
            if (_popupMask != null)
            {
                Vector3 pos = _popupMask.transform.localPosition;
                pos.z = value;
                _popupMask.transform.localPosition = pos;
            }
            _localDepth = value;
        }
    }

    /// <summary>
    /// World-space z, converted through this transform into localDepth.
    /// </summary>
    public float depth
    {
        get
        {
            return transform.TransformPoint(0, 0, localDepth).z;
        }

        set
        {
            localDepth = transform.InverseTransformPoint(0, 0, value).z;
        }
    }

    //调整图层
    public void ChangeLayer(int layer)
    {
        if (transform != null)
        {
            CommonUtil.ChangeLayer(transform, layer);
        }
    }

    void Awake()
    {
        colorTint = colorTint;
        popupCount = 0;
        _instance = this;
    }

    void OnDestroy()
    {
        m_PopupList.Clear();
    }

    void Update()
    {
        //计算遮罩开启和关闭
        if (autoCheckUp)
        {
            // On a 1920x1080 screen the probe point is (768, 600). A hit on a collider under this
            // mask zeroes the count, which closes the mask on this same frame.
            if (UICamera.Raycast(new Vector3(Screen.width / 2.5f, Screen.height / 1.8f), out raycastHit) &&
                NGUITools.FindInParents<PopupMask>(raycastHit.collider.gameObject) == this)
            {
                //开启点击其他弹窗的遮罩或者关闭掉其他的弹窗,直到命中弹窗，那么这时候弹窗数值为0；
                popupCount = 0;
            }
        }
        // Starts a 0.15 s colour tween only when a mask sprite exists; the new value is recorded
        // either way.
        if (_colorTint != colorTint)
        {
            if (_popupMask != null && _maskSprite != null)
            {
                TweenColor.Begin(_maskSprite.gameObject, 0.15f, colorTint);

            }
            _colorTint = colorTint;
        }

        if (popupCount == 0)
        {
            //关闭 popupCount==0关闭
            ClosePopup();
        }
        else if (_popupMask == null)
        {
            //加载遮罩
            Object resource = null;
            // Reading bundle starts the load on first access, so the mask appears on a later
            // frame, once isDone is set.
            if (this.resource.dynamicLoading)
            {
                if (this.resource.bundle.isDone)
                {
                    resource = this.resource.bundle.resource;
                }
            }
            else
            {
                resource = this.resource.resource;
            }
            // The parent falls back in order: the one already set, the enclosing UIPanel, this
            // transform's parent, this gameObject.
            if (resource != null)
            {
                // 1.获取遮罩管理对象
                parent = parent == null ? UIPanel.Find(transform) == null ? transform.parent == null ? gameObject : transform.parent.gameObject : UIPanel.Find(transform).gameObject : parent;
                //2.加载遮罩节点
                _popupMask = Resource.LoadGameObject(resource, parent, true);
                //3获取遮罩图层深度
                Vector3 pos = _popupMask.transform.localPosition;
                pos.z = localDepth;
                _popupMask.transform.localPosition = pos;
                //4遮罩界面的图片
                _maskSprite = _popupMask.GetComponentInChildren<UISprite>();
                // Both colours are set together so the next frame does not start a tween. The
                // sprite is scaled to cover the screen in this transform's units (width 1280 at
                // scale 1 gives 1280), and the collider lets the mask catch clicks.
                if (_maskSprite != null)
                {
                    _maskSprite.color = _colorTint = colorTint;
                    Vector3 scale = _maskSprite.transform.localScale;
                    scale.x = Screen.width / transform.localScale.x;
                    scale.y = Screen.height / transform.localScale.y;
                    _maskSprite.transform.localScale = scale;
                    NGUITools.AddWidgetCollider(_maskSprite.gameObject);
                }
            }
        }

        if (_popupMask == null)
            return;
        // True only when popups are open and the clicked object lies under the mask.
        selected = popupCount != 0 && UICamera.selectedObject != null && NGUITools.IsChild(_popupMask.transform, UICamera.selectedObject.transform);
        // Clearing the selection makes selected true for a single frame per click.
        if (selected)
        {
            //清空碰撞的对象
            UICamera.selectedObject = null;
        }
    }

    void ClosePopup()
    {
        // Re-enables the centre-probe check, which Add turned off.
        autoCheckUp = true;
        if (_popupMask == null || _popupMask == _closingMask)
            return;

        if (animated)
        {
            _closingMask = _popupMask;
            StartCoroutine(CloseAnimation());
        }
        else
        {
            DestroyImmediate(_popupMask);
            _maskSprite = null;
            if (resource.dynamicLoading)
            {
                resource.UnloadBundle();
            }
        }
        // Any popups still registered are forgotten along with the depth.
        localDepth = 0;
        m_PopupList.Clear();
    }

    IEnumerator CloseAnimation()
    {
        if (_popupMask == null)
            yield break;

        GameObject mask = _popupMask;
        float duration = 0;
        foreach (UITweener tween in _popupMask.GetComponentsInChildren<UITweener>())
        {
            if (tween.tweenGroup != closeTweenGroup)
                continue;

            tween.Play(true);
            duration = Mathf.Max(duration, tween.duration);
        }
        UpdateManager.AddDestroy(_popupMask, duration);
        _maskSprite = null;
        while (mask != null)
        {
            yield return 1;
        }
        // Unloads only if no new mask was loaded while the tween ran.
        if (resource.dynamicLoading && _popupMask == null)
        {
            resource.UnloadBundle();
        }
    }

    public void Add(Transform trans, int layer)
    {
        autoCheckUp = false;
        // Every Add raises the count, and Remove lowers it.
        popupCount++;

        //显示的弹窗的图层调整为指定的图层，popupMask的图层也调整为弹窗的图层；
        if (trans.gameObject.layer != layer)
        {
            CommonUtil.ChangeLayer(trans, layer);
        }
        ChangeLayer(layer);
        //多个弹窗的话
        if (m_PopupList.Count >= 1)
        {
            // Each new popup goes 0.2 z below the previous top; with the previous top at z 0, the
            // new popup sits at -0.2 and the mask at -0.1, between them.
            Transform tranCurPop = m_PopupList[m_PopupList.Count - 1];
            //弹窗的层叠：当前弹窗比之前的弹窗更靠前；
            Vector3 pos = trans.position;
            trans.position = new Vector3(pos.x, pos.y, tranCurPop.position.z - 0.2f);
        }
        depth = trans.position.z + 0.1f;
        m_LastLayer = gameObject.layer;
        m_PopupList.Add(trans);
    }

    public void Add(Transform trans, string layer = "")
    {
        // A repeat Add of the current top is ignored, and an empty layer name keeps the popup's
        // own layer.
        Singleton<LogManager>.instance.DebugLog("Popup mask Add:" + trans);
        //后续弹窗对象的层级比之前的要靠前；
        Transform tranCurPop = m_PopupList.Count >= 1 ? m_PopupList[m_PopupList.Count - 1] : null;
        if (trans == tranCurPop)
            return;

        int l = 0;
        if (string.IsNullOrEmpty(layer))
        {
            l = trans.gameObject.layer;
        }
        else
        {
            l = LayerMask.NameToLayer(layer);
        }
        Add(trans, l);
    }

    /// <summary>
    /// The top entry is popped, and the mask is then moved behind the new top. Any other entry is
    /// found by a linear search over the rest of the list, and a transform not in the list leaves
    /// the count unchanged.
    /// </summary>
    public void Remove(Transform trans)
    {
        Singleton<LogManager>.instance.DebugLog("Popup mask Remove:" + trans);

        Transform tranCurPop = m_PopupList.Count >= 1 ? m_PopupList[m_PopupList.Count - 1] : null;

        //优先检测栈顶对象
        if (tranCurPop == trans)
        {
            m_PopupList.RemoveAt(m_PopupList.Count - 1);
            popupCount--;

            //如果list还有对象，则优先把顶层对象显示到最前端
            if (m_PopupList.Count >= 1)
            {
                tranCurPop = m_PopupList[m_PopupList.Count - 1];
                ChangeLayer(tranCurPop.gameObject.layer);
                depth = tranCurPop.position.z + 0.1f;
            }
            else
            {
                ChangeLayer(m_LastLayer);
                depth = m_LastLayer;
            }
        }
        else
        {
            // The last index is excluded because the top entry was checked above.
            for (int i = 0; i < m_PopupList.Count - 1; i++)
            {
                if (m_PopupList[i] == trans)
                {
                    m_PopupList.RemoveAt(i);
                    popupCount--;
                    break;
                }
            }
        }
    }
}
