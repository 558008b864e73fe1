/*
 * Shows the star-up popup when a qualifying shop acknowledgement arrives. SHOP_STARFASHION_ACK
 * sets m_ShouldPlayEffect only while the control is active and the player's level reaches
 * GlobalManager's CanPlayStarEftLevelLimit. PlayStarEffect then pops only when kg is non-null, so
 * a request can stay pending and play later from OnInitView. STAREFFECT_ACTIVE switches whether
 * requests are accepted at all.
 */
using UnityEngine;
using System;

/// <summary>
/// 升星特效控制类
/// </summary>
public class StarEffectControl : BaseViewControl<StarEffectView>
{
    /// <summary>
    /// Pending request: set by an accepted acknowledgement and cleared right after one popup.
    /// </summary>
    private bool m_ShouldPlayEffect;

    protected override void OnInit()
    {
        // Starts active, so acknowledgements are accepted until a STAREFFECT_ACTIVE event passes
        // false.
        SetActive(true);
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.STAREFFECT_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.STAREFFECT_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.STAREFFECT_VIEW_CLOSE);
        AddCustomerEvent(GameEvent.SHOP_STARFASHION_ACK,new EventHandler(OnSHStarFashionAck));
        AddCustomerEvent(GameEvent.STAREFFECT_ACTIVE, new EventHandler(OnActiveEvent));
    }

    /// <summary>
    /// 激活或者禁用
    /// </summary>
    /// <param name="objs"></param>
    private void OnActiveEvent(params object[] objs)
    {
        // objs[0] must be a boxed bool, or the cast throws.
        bool bActive = (bool)objs[0];
        SetActive(bActive);
    }

    #region EVENT
    protected override void OnCreateView(params object[] objs)
    {

    }
    protected override void OnInitView(params object[] objs)
    {
        if (this.kg != null)
        {

        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("StarEffect View Missing!");
        }
        // Plays any request that arrived while kg was still null.
        PlayStarEffect();
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {

    }

    private void OnSHStarFashionAck(params object[] objs)
    {
        if (!IsActive())
        {
            return;
        }

        if (DataShortcut.GetMyDatail().M_Level < Singleton<GlobalManager>.instance.CanPlayStarEftLevelLimit)
        {
            return;
        }
        m_ShouldPlayEffect = true;
        PlayStarEffect();
    }
    #endregion

    private void PlayStarEffect()
    {
        if (this.kg != null && m_ShouldPlayEffect)
        {
            this.kg.PopupStarEft();
            m_ShouldPlayEffect = false;
        }
    }
}
