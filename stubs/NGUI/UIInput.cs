// Stand-in for NGUI's UIInput: an editable text shown on its label; typed characters arrive as OnInput, Enter submits.
using System.Text;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public delegate void OnSubmit(string inputString);
    public delegate void OnInputChanged(string inputString);

    public UILabel label;
    /// <summary>Most characters the text may hold; 0 for no limit.</summary>
    public int maxChars;
    /// <summary>Receives functionName (with the text) on submit.</summary>
    public GameObject eventReceiver;
    public string functionName = "OnSubmit";
    public OnSubmit onSubmit;
    /// <summary>Called with the new text whenever it changes.</summary>
    public OnInputChanged onInputChanged;

    string mText = "";
    string mDefaultText;
    int mCountLimit;

    /// <summary>Shown on the label while the text is empty.</summary>
    public string DefaultText
    {
        get { return mDefaultText ?? ""; }
        set { mDefaultText = value; UpdateLabel(); }
    }

    /// <summary>Largest number the input takes; a bigger number typed is replaced by it. 0 for no limit.</summary>
    public int nCountLimit
    {
        get { return mCountLimit; }
        set { mCountLimit = value; text = mText; }
    }

    public string text
    {
        get { return mText; }
        set
        {
            string t = value ?? "";
            if (maxChars > 0 && t.Length > maxChars) t = t.Substring(0, maxChars);
            int n;
            if (mCountLimit > 0 && int.TryParse(t, out n) && n > mCountLimit) t = mCountLimit.ToString();
            bool changed = t != mText;
            mText = t;
            UpdateLabel();
            if (changed && onInputChanged != null) onInputChanged(mText);
        }
    }

    void Awake()
    {
        if (label == null) label = GetComponentInChildren<UILabel>();
        if (mDefaultText == null && label != null) mDefaultText = label.text;
        UpdateLabel();
    }

    void UpdateLabel()
    {
        if (label != null) label.text = mText.Length == 0 ? DefaultText : mText;
    }

    /// <summary>Typed characters: '\b' deletes the last one, '\n' or '\r' submits, others are appended.</summary>
    void OnInput(string input)
    {
        if (!enabled || input == null) return;
        StringBuilder sb = new StringBuilder(mText);
        foreach (char c in input)
        {
            if (c == '\b')
            {
                if (sb.Length > 0) sb.Length--;
            }
            else if (c == '\n' || c == '\r')
            {
                text = sb.ToString();
                Submit();
                sb = new StringBuilder(mText);
            }
            else
            {
                sb.Append(c);
            }
        }
        text = sb.ToString();
    }

    void Submit()
    {
        if (onSubmit != null) onSubmit(mText);
        if (eventReceiver == null) eventReceiver = gameObject;
        if (!string.IsNullOrEmpty(functionName))
            eventReceiver.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
    }
}
