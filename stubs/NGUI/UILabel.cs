// Stand-in for NGUI's UILabel: holds its text (with an optional {0} parameter), font and line width, and measures the text.
using System.Text;
using UnityEngine;

public class UILabel : UIWidget
{
    [SerializeField] UIFont mFont;
    [SerializeField] string mText = "";
    [SerializeField] int mLineWidth;
    [SerializeField] Color mEffectColor = Color.black;
    string mParam;

    /// <summary>Name of the font the label was made with, so it can be found again when the font asset is missing.</summary>
    public string fontName;

    public UIFont font { get { return mFont; } set { mFont = value; } }
    public string text { get { return mText; } set { mText = value ?? ""; } }
    public int lineWidth { get { return mLineWidth; } set { mLineWidth = value; } }
    public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }

    /// <summary>A value put in place of "{0}" in the label's text.</summary>
    public string param { get { return mParam; } set { mParam = value; } }

    /// <summary>The text as shown: the parameter filled in.</summary>
    public string processedText
    {
        get { return mParam == null ? mText : mText.Replace("{0}", mParam); }
    }

    /// <summary>
    /// The printed size in units of the font size (the transform's scale): x is the widest line, y the
    /// number of lines after wrapping at lineWidth. A CJK character is one unit wide, others half a unit.
    /// </summary>
    public override Vector2 relativeSize
    {
        get
        {
            string shown = StripColorTags(processedText);
            float scale = cachedTransform.localScale.x;
            float maxWidth = mLineWidth > 0 && scale > 0f ? mLineWidth / scale : float.MaxValue;
            float widest = 0f, width = 0f;
            int lines = 1;
            foreach (char ch in shown)
            {
                if (ch == '\n')
                {
                    lines++;
                    width = 0f;
                    continue;
                }
                float w = ch >= 0x2E80 ? 1f : 0.5f;
                if (width + w > maxWidth && width > 0f)
                {
                    lines++;
                    width = 0f;
                }
                width += w;
                if (width > widest) widest = width;
            }
            return new Vector2(widest, lines);
        }
    }

    /// <summary>Drops NGUI's color markup ([rrggbb] and [-]), which prints nothing.</summary>
    static string StripColorTags(string s)
    {
        StringBuilder sb = new StringBuilder(s.Length);
        for (int i = 0; i < s.Length; i++)
        {
            if (s[i] == '[')
            {
                int end = s.IndexOf(']', i);
                if (end == i + 2 && s[i + 1] == '-') { i = end; continue; }
                if (end == i + 7 && IsHex(s, i + 1, 6)) { i = end; continue; }
            }
            sb.Append(s[i]);
        }
        return sb.ToString();
    }

    static bool IsHex(string s, int start, int count)
    {
        for (int i = start; i < start + count; i++)
        {
            if (!System.Uri.IsHexDigit(s[i])) return false;
        }
        return true;
    }
}
