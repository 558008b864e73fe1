// Stand-in for NGUI's UIButtonTween: on its trigger, plays the tweens of a target object.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public class UIButtonTween : MonoBehaviour
{
    /// <summary>The object whose tweens play; this object when not set.</summary>
    public GameObject tweenTarget;
    /// <summary>Only tweens of this group play.</summary>
    public int tweenGroup;
    public Trigger trigger = Trigger.OnClick;
    public Direction playDirection = Direction.Forward;
    /// <summary>Tweens start over from their beginning each time.</summary>
    public bool resetOnPlay;
    public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
    public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
    /// <summary>Plays the tweens of the target's children too.</summary>
    public bool includeChildren;
    /// <summary>Receives callWhenFinished when all the tweens have ended.</summary>
    public GameObject eventReceiver;
    public string callWhenFinished;

    readonly List<UITweener> mTweens = new List<UITweener>();
    bool mWaiting;
    bool mLastForward;

    /// <summary>Whether a tween started by the last Play is still running.</summary>
    public bool isPlaying
    {
        get
        {
            foreach (UITweener tw in mTweens)
            {
                if (tw != null && tw.enabled) return true;
            }
            return false;
        }
    }

    void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick) Play(true);
    }

    void OnDoubleClick()
    {
        if (enabled && trigger == Trigger.OnDoubleClick) Play(true);
    }

    void OnHover(bool isOver)
    {
        if (enabled && (trigger == Trigger.OnHover || trigger == Trigger.OnHoverTrue && isOver || trigger == Trigger.OnHoverFalse && !isOver)) Play(isOver);
    }

    void OnPress(bool isPressed)
    {
        if (enabled && (trigger == Trigger.OnPress || trigger == Trigger.OnPressTrue && isPressed || trigger == Trigger.OnPressFalse && !isPressed)) Play(isPressed);
    }

    void OnSelect(bool isSelected)
    {
        if (enabled && (trigger == Trigger.OnSelect || trigger == Trigger.OnSelectTrue && isSelected || trigger == Trigger.OnSelectFalse && !isSelected)) Play(isSelected);
    }

    void OnActivate(bool isActive)
    {
        if (enabled && (trigger == Trigger.OnActivate || trigger == Trigger.OnActivateTrue && isActive || trigger == Trigger.OnActivateFalse && !isActive)) Play(isActive);
    }

    /// <summary>Plays the target's tweens forward (or the other way, as playDirection says; Toggle turns each around).</summary>
    public void Play(bool forward)
    {
        GameObject go = tweenTarget == null ? gameObject : tweenTarget;
        if (!go.activeInHierarchy)
        {
            if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) return;
            go.SetActive(true);
        }

        mTweens.Clear();
        mTweens.AddRange(includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>());
        mTweens.RemoveAll(tw => tw.tweenGroup != tweenGroup);
        if (mTweens.Count == 0)
        {
            if (disableWhenFinished != DisableCondition.DoNotDisable) go.SetActive(false);
            return;
        }

        if (playDirection == Direction.Reverse) forward = !forward;
        foreach (UITweener tw in mTweens)
        {
            if (playDirection == Direction.Toggle)
            {
                tw.Toggle();
            }
            else
            {
                tw.Play(forward);
                if (resetOnPlay) tw.Reset();
            }
        }
        mLastForward = forward;
        mWaiting = true;
    }

    void Update()
    {
        if (!mWaiting || isPlaying) return;
        mWaiting = false;
        GameObject go = tweenTarget == null ? gameObject : tweenTarget;
        if (disableWhenFinished == DisableCondition.DisableAfterForward && mLastForward || disableWhenFinished == DisableCondition.DisableAfterReverse && !mLastForward)
            go.SetActive(false);
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
    }
}
