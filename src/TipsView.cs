/*
 * Tooltip panel behaviour. On creation the panel attaches itself under the object tagged Prompt
 * and raises the open event. If its button is shown, it grows the background so the button sits
 * below the text. It then shifts itself so one corner lies at the mouse pointer. Its button click
 * and its destruction are reported as game events. The controlling code supplies the content,
 * style and layer through the public methods.
 */
using UnityEngine;

public class TipsView : BaseView
{
    #region Inspector

    [SerializeField]
    private UILabel m_TipsName;
    [SerializeField]
    private UILabel m_TipsText;
    [SerializeField]
    private UISlicedSprite m_Background;
    [SerializeField]
    private UIEventListener m_Btn;
    [SerializeField]
    private UILabel m_TipsBtnText;
    [SerializeField]
    private ResourceLoad m_ResIcon;

    #endregion

    #region UI Event

    private void Awake()
    {
        m_Btn.onClick += OnBtnClick;
        // FindWithTag returns null when no object has the tag, and root.transform then throws.
        var root = GameObject.FindWithTag("Prompt");
        TransCache.parent = root.transform;
        TransCache.localPosition = Vector3.zero;
        TransCache.localScale = Vector3.one;

        // Raised before the measuring below. If listeners fill in the text and button during this
        // call, the bounds reflect that content.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.TIPS_VIEW_OPEN, this);

        if (m_Btn.gameObject.activeSelf)
        {
            Bounds textBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, m_TipsText.transform, true, false);
            Bounds btnBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, m_Btn.transform, true, false);
            // If the text's bottom edge lies below the button's top edge, the button moves down by
            // the overlap plus 4 and the background grows by the same amount. For example, text
            // bottom -50 and button top -40 move the button by -14 and add 14 to the background's
            // height.
            if (textBounds.min.y < btnBounds.max.y)
            {
                m_Btn.transform.localPosition += new Vector3(0f, textBounds.min.y - btnBounds.max.y - 4f);
                m_Background.transform.localScale += new Vector3(0f, btnBounds.max.y - textBounds.min.y + 4f);
                m_Background.MakePixelPerfect();
            }
        }

        Bounds bounds = NGUIMath.CalculateAbsoluteWidgetBounds(transform, false, false);
        Vector3 mouseWorld = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
        Vector3 mouseViewport = UICamera.currentCamera.ScreenToViewportPoint(Input.mousePosition);
        // A pointer in the left half puts the panel's left edge at the pointer, otherwise its
        // right edge. The bottom and top halves work the same way vertically, so the panel extends
        // toward the screen's center.
        transform.position += new Vector3(
            mouseViewport.x < 0.5f ? mouseWorld.x - bounds.min.x : mouseWorld.x - bounds.max.x,
            mouseViewport.y < 0.5f ? mouseWorld.y - bounds.min.y : mouseWorld.y - bounds.max.y);
    }

    private void OnDestroy()
    {
        m_Btn.onClick -= OnBtnClick;
        // Fired on every destruction, including the DestroyImmediate call in the controller.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.TIPS_VIEW_CLOSE, new object[0]);
    }

    private void OnBtnClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.TIPS_CLICK, new object[0]);
    }
    #endregion

    #region Private Methods

    public void ResetPopupMask()
    {
        PopupMask.instance.Remove(TransCache);
    }

    private void UpdatePosition()
    { }

    #endregion
    #region Public Methods

    #region UI

    public void SetType(TipsStyle style, string btnName)
    {
        // Any style other than None shows the button.
        m_Btn.gameObject.SetActive(style != TipsStyle.None);

        m_TipsBtnText.text = btnName;
    }

    public void SetContent(string name, string tips)
    {
        m_TipsName.text = name;
        m_TipsText.text = tips;
    }

    public void SetContent(int itemCode, string itemName, string tips)
    {
        m_ResIcon.resourceName = itemCode.ToString();
        m_TipsName.text = itemName;
        m_TipsText.text = tips;
    }

    public void SetLayer(string layerName, float depth)
    {
        // Both the panel and the shared popup mask move to the given layer, and depth becomes the
        // panel's world z.
        CommonUtil.ChangeLayer(TransCache, layerName);
        CommonUtil.ChangeLayer(PopupMask.instance.gameObject.transform, layerName);

        Vector3 postion = TransCache.transform.position;
        TransCache.position = new Vector3(postion.x, postion.y, depth);

        // ResetPopupMask removes this same transform from the mask.
        PopupMask.instance.Add(TransCache, string.Empty);
    }

    #endregion

    #endregion
}
