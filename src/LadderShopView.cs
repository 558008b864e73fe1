/*
 * Holds labels for gold, diamonds and mark, and raises the ladder shop open event with itself in
 * Awake and the close event in OnDestroy. These fire once per object lifetime rather than on
 * enable and disable, so hiding and reshowing the view raises no events.
 */
using UnityEngine;

public class LadderShopView : ShopBaseView
{
    [SerializeField]
    private UILabel m_LabelGold = null;

    [SerializeField]
    private UILabel m_LabelDiamond = null;

    [SerializeField]
    private UILabel m_LabelMark = null;

    public LadderShopView()
        : base()
    {
    }

    private void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDERSHOP_VIEW_OPEN, this);
    }

    private void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDERSHOP_VIEW_CLOSE);
    }

    private void SetGoldCount(int goldCount)
    {
        m_LabelGold.text = goldCount.ToString();
    }

    private void SetDiamondCount(int diamondCount)
    {
        m_LabelDiamond.text = diamondCount.ToString();
    }

    private void SetMark(int mark)
    {
        m_LabelMark.text = mark.ToString();
    }
}
