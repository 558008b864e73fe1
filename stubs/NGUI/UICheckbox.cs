// Stand-in for NGUI's UICheckbox: a click toggles it; radio groups keep one checked; changes call onStateChange and the event receiver.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
    public delegate void OnStateChange(bool state);

    /// <summary>The checkbox whose change is being reported (set while its handlers run).</summary>
    public static UICheckbox currentChecked;

    /// <summary>Shown (alpha 1) when checked, hidden (alpha 0) when not.</summary>
    public UISprite checkSprite;
    /// <summary>The state before the first frame.</summary>
    public bool startsChecked = true;
    /// <summary>When set, the checkboxes under it form a radio group: checking one unchecks the others.</summary>
    public Transform radioButtonRoot;
    /// <summary>Whether clicking the checked box of a radio group unchecks it.</summary>
    public bool optionCanBeNone;
    public GameObject eventReceiver;
    public string functionName = "OnActivate";
    public OnStateChange onStateChange;

    bool mChecked = true;
    bool mStarted;
    bool mEnabled = true;

    public bool isChecked
    {
        get { return mChecked; }
        set { if (radioButtonRoot == null || value || optionCanBeNone || !mStarted) Set(value); }
    }

    /// <summary>Whether clicks toggle it.</summary>
    public bool isEnabled { get { return mEnabled; } set { mEnabled = value; } }

    /// <summary>Sets the state, even unchecking a radio button, and reports the change.</summary>
    public void SetState(bool state)
    {
        Set(state);
    }

    void Awake()
    {
        mChecked = startsChecked;
        if (checkSprite != null) checkSprite.alpha = mChecked ? 1f : 0f;
    }

    void Start()
    {
        if (eventReceiver == null) eventReceiver = gameObject;
        mChecked = !startsChecked;
        mStarted = true;
        Set(startsChecked);
    }

    void OnClick()
    {
        if (enabled && mEnabled) isChecked = !isChecked;
    }

    void Set(bool state)
    {
        if (!mStarted)
        {
            mChecked = state;
            startsChecked = state;
            if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
            return;
        }
        if (mChecked == state) return;

        if (radioButtonRoot != null && state)
        {
            foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
            {
                if (cb != this && cb.radioButtonRoot == radioButtonRoot) cb.Set(false);
            }
        }

        mChecked = state;
        if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;

        UICheckbox previous = currentChecked;
        currentChecked = this;
        if (onStateChange != null) onStateChange(mChecked);
        if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
            eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
        currentChecked = previous;
    }
}
