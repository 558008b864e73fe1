/*
 * Opens a prefab instance on request and closes it again, running its coroutines on whichever
 * MonoBehaviour activeMonoBehaviour picks rather than on this component. OnClick, Open and
 * Open(string) all start DelayOnClick, which toggles. If an instance is open it closes it.
 * Otherwise it loads the asset through the shared Resource component, either directly or from a
 * bundle, places it under a parent, forwards the string argument, links nested Popup and
 * PopupClose components back to this one and registers the instance with the PopupMask singleton.
 * ClosePopup undoes these steps in reverse, and mIntervalTime serves as a busy flag across the
 * coroutines.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 弹窗管理
/// 当弹窗打开的时候，其他地方点击为无效.达到遮罩效果，但是背景不遮暗，不会影响动作
/// </summary>
[AddComponentMenu("UI/Resource/Popup")]
public class Popup : ResourceHandler
{
    public bool animated = true;
    public bool closeUnload = true;
    /// <summary>
    /// Used by OnClick as the string forwarded to the opened instance's ForwardDataBehaviour.
    /// </summary>
    public string param { get; set; }
    /// <summary>
    /// Swapped with the static PopupMask.autoCheckUp when the instance is registered with the mask.
    /// </summary>
    public bool checkMask = true;
    public bool popupMask = true;
    /// <summary>
    /// On close, only the UITweeners whose tweenGroup equals this value are played, and the longest
    /// of them decides when the instance is destroyed.
    /// </summary>
    public int closeTweenGroup = 1;
    public System.Action<GameObject> PopupFinished;
    public System.Action<GameObject> CloseFinished;
    public System.Action UnloadFinished;
    public Color maskColor1 = new Color(0, 0, 0, 0.7f);                                 //弹窗遮罩颜色
    /// <summary>
    /// Shared by all Popups; Start uses it in place of parent when fixedParent is set.
    /// </summary>
    public static GameObject popupParent;
    public GameObject parent;
    public bool fixedParent;
    public bool parentPass;
    public bool closeWhenPopup;
    /// <summary>
    /// Set by the enclosing Popup when it instantiates a prefab that contains this component;
    /// closeWhenPopup reopens through it.
    /// </summary>
    protected Popup _popupParent;
    /// <summary>
    /// Chooses the object that runs coroutines: the mask while it is active in the hierarchy, else
    /// the AssetUpdate singleton, else the nearest UIRoot ancestor.
    /// </summary>
    private MonoBehaviour activeMonoBehaviour
    {
        get
        {
            if(PopupMask.instance != null && PopupMask.instance.gameObject.activeInHierarchy)
                return PopupMask.instance;

            if (AssetUpdate.instance != null)
                return AssetUpdate.instance;

            return NGUITools.FindInParents<UIRoot>(gameObject);
        }
    }
    /// <summary>
    /// The live instance; non-null means open, and DelayOnClick uses it to decide between opening
    /// and closing.
    /// </summary>
    protected GameObject _popup;
    public bool adjustDepths;
    public bool touchClose;
    public bool autoClose;
    public bool maskTransparent;
    public bool isOpenInterval;
    /// <summary>
    /// Busy flag: 1 while DelayOnClick runs, -1 when it is finished or has failed. Its initial 0
    /// also lets the first call through, because only values above zero block.
    /// </summary>
    public float mIntervalTime;

    void Start()
    {
        parent = fixedParent ? popupParent : parent;
        // Makes the direct-load path of Resource.resource load a GameObject.
        resource.resourceType = typeof(GameObject);

    }

    void Update()
    {
        // PopupMask.selected is true on the frame the mask is clicked, so an autoClose popup
        // closes on a click outside it.
        if (autoClose && PopupMask.selected)
        {
            //跟随弹窗关闭
            ClosePopup();
        }

    }

    /// <summary>
    /// Polls each frame until the mask reports a click, then closes; it is started only when both
    /// autoClose and touchClose are set.
    /// </summary>
    IEnumerator OnUpdate()
    {
        while (!PopupMask.selected)
        {
            yield return 1;
        }

        ClosePopup();
    }

    public void OnClick()
    {
        if (!enabled)
            return;

        activeMonoBehaviour.StartCoroutine(DelayOnClick(param));
    }
    public void Open()
    {
        activeMonoBehaviour.StartCoroutine(DelayOnClick());
    }
    //带参数传递
    public void Open(string what)
    {
        activeMonoBehaviour.StartCoroutine(DelayOnClick(what));
    }

    /// <summary>
    /// Toggles the popup: it closes an open instance or builds a new one, and each finished run
    /// releases the busy flag at the end.
    /// </summary>
    IEnumerator DelayOnClick(string what = null)
    {
        // A second request made while a run is still in progress is dropped, not queued.
        if (mIntervalTime > 0)
            yield break;

        mIntervalTime = 1;

        if (_popup != null)
        {
            ClosePopup();
        }
        else
        {
            // Reuses the parent popup's slot: this component's loading mode, path and
            // PopupFinished are saved, the parent is closed and awaited plus one frame, and the
            // parent is then reopened with this component's resource.
            if (closeWhenPopup && _popupParent != null)
            {
                bool tempDynamic = resource.dynamicLoading;
                string tempPath = resource.resourcePath;
                System.Action<GameObject> tempAction = PopupFinished;
                _popupParent.ClosePopup();
                while (_popupParent._popup != null)
                {
                    yield return 1;
                }
                yield return 1;
                // Captures the parent's original mode and path before they are overwritten;
                // ResetBundle puts them back after the reopened instance closes.
                activeMonoBehaviour.StartCoroutine(ResetBundle(_popupParent, _popupParent.resource.dynamicLoading, _popupParent.resource.resourcePath));
                bool lastValue = _popupParent.isOpenInterval;
                _popupParent.resource.dynamicLoading = tempDynamic;
                _popupParent.resource.resourcePath = tempPath;
                // Cleared only around the Open call and then restored from lastValue.
                _popupParent.isOpenInterval = false;
                _popupParent.Open(what);
                if (tempAction != null)
                    tempAction(_popupParent._popup);
                _popupParent.isOpenInterval = lastValue;
                yield break;
            }
            UnityEngine.Object asset;
            if (this.resource.dynamicLoading)
            {
                // A bundle request is already in flight, so the run gives up and frees the flag
                // instead of waiting on it.
                if (this.resource.isLoading)
                {
                    mIntervalTime = -1;
                    yield break;
                }

                // Reading bundle starts the asynchronous load on first access; the loop then polls
                // until the load callback marks it done.
                while (!this.resource.bundle.isDone)
                {
                    yield return 1;
                }

                asset = this.resource.bundle.resource;
            }
            else
            {
                asset = this.resource.resource;
            }

            // Nothing was loaded, so the flag is freed and no instance is created.
            if (asset == null)
            {
                mIntervalTime = -1;
                yield break;
            }

            // The parent is resolved once and then kept: the object tagged "PopupNode", else the
            // enclosing UIPanel, else this transform's parent, else this gameObject.
            if (parent == null)
            {
                parent = GameObject.FindGameObjectWithTag("PopupNode");
                if (parent == null)
                {
                    UIPanel panel = UIPanel.Find(transform);
                    if (panel != null)
                        parent = panel.gameObject;
                    else
                        if (transform.parent != null)
                        parent = transform.parent.gameObject;
                    else
                        parent = gameObject;
                }
            }
            // Instantiates the asset under parent, keeping its local transform; with adjustDepths
            // its widget depths are shifted above the parent's existing ones.
            _popup = Resource.LoadGameObject(asset, parent, adjustDepths);
            // The argument reaches the instance only when it is non-empty and the root carries a
            // ForwardDataBehaviour.
            if (!string.IsNullOrEmpty(what))
            {
                ForwardDataBehaviour forwardData = _popup.GetComponent<ForwardDataBehaviour>();
                if (forwardData != null)
                {
                    forwardData.ForwardData(what);
                }
            }

            if (PopupFinished != null)
                PopupFinished(_popup);
            // Nested Popups are found even when inactive (includeInactive true), whereas the
            // PopupClose loop below uses the default and skips inactive ones.
            foreach (Popup childPopup in _popup.GetComponentsInChildren<Popup>(true))
            {
                childPopup._popupParent = this;
                if (childPopup.parentPass)
                    childPopup.parent = parent;
            }

            foreach (PopupClose childPopupClose in _popup.GetComponentsInChildren<PopupClose>())
            {
                childPopupClose.popupParent = this;
            }

            if (popupMask)
            {
                // A transparent mask still catches clicks; only its tint becomes fully clear.
                if (maskTransparent)
                {
                    PopupMask.colorTint = new Color(0, 0, 0, 0);
                }
                else
                {
                    PopupMask.colorTint = maskColor1;
                }

                // 选秀界面内可能需要禁止 窗口遮罩检测控制
                if (PopupMask.autoCheckUp)
                {
                    // The swap happens only while autoCheckUp is true, so checkMask holds true
                    // afterwards; for example, checkMask false turns autoCheckUp off and leaves
                    // checkMask true.
                    bool temp = PopupMask.autoCheckUp;
                    PopupMask.autoCheckUp = checkMask;
                    checkMask = temp;
                }
                // Pushes the instance onto the mask's stack, which places it in front of earlier
                // popups and moves the mask just behind it.
                PopupMask.instance.Add(_popup.transform, _popup.layer);
            }

            // 网络强制协议等待后才能Finish
            if (_popup.GetComponentInChildren<ClientBehaviour>() != null)
            {
                // Held for 0.3 s by PopupFinish; ClosePopup also clears it.
                Singleton<ClientSocket>.instance.preparing = true;
                activeMonoBehaviour.StartCoroutine(PopupFinish());
            }

            Singleton<EventControlSingleton<GlobleEventController, int>>.instance.TriggerEvent(GlobleEvent.PopUpOpen);

            // Both flags are needed here; Update also closes on autoClose alone.
            if (autoClose && touchClose)
            {
                activeMonoBehaviour.StartCoroutine(OnUpdate());
            }
        }
        // Keeps the flag set for one extra second, so a quick repeat request is ignored.
        if (isOpenInterval)
        {
            //间隔1s操作 用于界面关闭弹出
            yield return new WaitForSeconds(1);
        }
        mIntervalTime = -1;
    }

    IEnumerator PopupFinish()
    {
        yield return new WaitForSeconds(0.3f);

        Singleton<ClientSocket>.instance.preparing = false;
    }

    /// <summary>
    /// Both loops watch the same Popup, since the caller passes _popupParent: the first waits for
    /// the reopened instance, the second waits for it to close, and only then are the saved
    /// settings written back.
    /// </summary>
    IEnumerator ResetBundle(Popup popupParent, bool dynamicLoading, string resourcePath)
    {
        while (_popupParent._popup == null)
        {
            yield return 1;
        }

        while (popupParent._popup != null)
        {
            yield return 1;
        }

        popupParent.resource.dynamicLoading = dynamicLoading;
        popupParent.resource.resourcePath = resourcePath;
    }

    /// <summary>
    /// Returns at once when nothing is open; otherwise it removes the mask entry, closes nested
    /// popups, starts the destruction, fires CloseFinished and clears _popup.
    /// </summary>
    public void ClosePopup()
    {
        if (_popup == null)
            return;
        // Resets the shared tint to this popup's colour whether or not it uses the mask; PopupMask
        // tweens toward it on its next Update.
        PopupMask.colorTint = maskColor1;

        if (popupMask)
        {
            PopupMask.instance.Remove(_popup.transform);
        }

        activeMonoBehaviour.StopCoroutine("PopupFinish");
        Singleton<ClientSocket>.instance.preparing = false;
        // Nested instances close first, so their mask entries are removed while they are still on
        // top of the stack.
        foreach (Popup childPopup in _popup.GetComponentsInChildren<Popup>())
        {
            childPopup.ClosePopup();
        }

        //animated为true时，播放关闭动画，true为默认属性
        if (animated && _popup.activeInHierarchy)
        {
            // Tweens are played only on an instance that is active in the hierarchy; otherwise it
            // is destroyed straight away.
            activeMonoBehaviour.StartCoroutine(CloseAnimation(_popup, resource.resourcePath));
        }
        else
        {
            activeMonoBehaviour.StartCoroutine(UnloadAfterDestroy(_popup, resource.resourcePath));
        }

        //触发关闭回调
        if (CloseFinished != null)
            CloseFinished(_popup);
        // Cleared before the instance is actually gone, so a new open can start while the old one
        // is still fading; the coroutines hold their own reference and the old path.
        _popup = null;
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.TriggerEvent(GlobleEvent.PopUpClose);
    }

    /// <summary>
    /// Destroy takes effect later in the frame, and Unity's overloaded equality makes popup compare
    /// equal to null once that happens. The bundle is unloaded only if the path is unchanged, so a
    /// path switched in the meantime keeps its new bundle. UnloadFinished fires only on this
    /// non-animated path.
    /// </summary>
    IEnumerator UnloadAfterDestroy(GameObject popup, string resourcePath)
    {
        Destroy(popup);
        while (popup != null)
        {
            yield return 1;
        }
        if (resource.dynamicLoading && resource.resourcePath == resourcePath)
        {
            resource.UnloadBundle();
        }

        if (UnloadFinished != null)
            UnloadFinished();
    }

    /// <summary>
    /// The delay is the longest tween in the close group; for tweens of 0.2 s and 0.5 s the
    /// instance is destroyed after 0.5 s, and with none the delay is 0.
    /// </summary>
    IEnumerator CloseAnimation(GameObject popup, string resourcePath)
    {
        float duration = 0;
        foreach (UITweener tween in popup.GetComponentsInChildren<UITweener>())
        {
            if (tween.tweenGroup != closeTweenGroup)
                continue;
			
            tween.Play(true);
            duration = Mathf.Max(duration, tween.duration);
        }
        //没Close动画时可去掉这句
		UpdateManager.AddDestroy(popup, duration);
		while (popup != null)
        {
            yield return 1;
        }
        if (resource.dynamicLoading && resource.resourcePath == resourcePath)
        {
            resource.UnloadBundle();
        }
    }
    
    public Transform FindPopUpChild(string childname)
    {
        // Looks only among the instance's direct children by name, and requires an open popup.
        return _popup.transform.FindChild(childname);
    }

    //寻找弹窗父节点下的其他节点脚本
    public T FindPopUpChild<T>(string childname) where T : MonoBehaviour
    {
        return _popup.transform.FindChild(childname).GetComponent<T>();
    }

    /// <summary>
    /// Searches the whole instance, including its root, for the first component of type T.
    /// </summary>
    public T FindPopUpChild<T>() where T : MonoBehaviour
    {
        return _popup.GetComponentInChildren<T>();
    }

    /// <summary>
    /// These position helpers all need an open instance, since they read _popup.
    /// </summary>
    public void SetPopUpPosition(Vector3 loc)
    {
        _popup.transform.position = loc;
    }

    public void SetPopUpLocalPosition(Vector3 loc)
    {
        _popup.transform.localPosition = loc;
    }

    public Vector3 GetPopUpPosition()
    {
        return _popup.transform.position;
    }

    public Vector3 GetPopUpLocalPosition()
    {
        return _popup.transform.localPosition;
    }
}
