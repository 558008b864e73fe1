/*
 * Displays the cart count and plays a two-stage add-to-cart effect. A position tween flies from a
 * given point to its parent's origin; when it finishes, the tween object is hidden and the extra
 * tweeners and the particle system play. Enable and disable raise the open and close events, the
 * open event with this instance, and attach or detach the tween's finish handler as a pair.
 */
using UnityEngine;

public class CartButtonView : BaseView
{
    [SerializeField]
    private UITweener[] m_TweenerAddToCart = null;

    [SerializeField]
    private UILabel m_LabelCartItemCount = null;

    [SerializeField]
    private UISprite m_SpriteRedNode = null;

    [SerializeField]
    private TweenPosition m_TweenAddToPath = null;

    [SerializeField]
    private ParticleSystem m_ParticalAddToCart = null;

    public CartButtonView()
        : base()
    {
    }

    private void OnEnable()
    {
        m_TweenAddToPath.onFinished += OnAddToPathPlayFinish;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BUTTONCART_VIEW_OPEN, this);
    }

    private void OnDisable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BUTTONCART_VIEW_CLOSE);
        m_TweenAddToPath.onFinished -= OnAddToPathPlayFinish;
    }

    public void SetCartItemCount(int cartItemCount)
    {
        m_LabelCartItemCount.text = cartItemCount.ToString();
        // A zero or negative count hides both the badge sprite and the label by alpha, while the
        // label text is still updated.
        this.m_SpriteRedNode.alpha = cartItemCount > 0 ? 1f : 0f;
        this.m_LabelCartItemCount.alpha = cartItemCount > 0 ? 1f : 0f;
    }

    public void ShowAddToCartAni(Vector3 posStart)
    {
        m_TweenAddToPath.Reset();
        // The world position is converted into the tween parent's local space, so the tween
        // travels from the button to the parent's origin.
        m_TweenAddToPath.from = m_TweenAddToPath.transform.parent.InverseTransformPoint(posStart);
        m_TweenAddToPath.to = Vector3.zero;
        m_TweenAddToPath.gameObject.SetActive(true);
        m_TweenAddToPath.Play();
    }

    private void OnAddToPathPlayFinish(UITweener tweener)
    {
        m_TweenAddToPath.gameObject.SetActive(false);

        // Each extra tweener is reset before it plays, so it restarts from its beginning even if
        // it is already running.
        foreach (var item in m_TweenerAddToCart)
        {
            item.Reset();
            item.Play();
        }
        m_ParticalAddToCart.Play();
    }
}
