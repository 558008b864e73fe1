/*
 * Turns plain chat, system and name text into the HTML-like markup of a rich-text label, swapping
 * short codes for image tags. Text is escaped and split on '/', so each code sits right after a
 * slash, and every piece after the first is tested with ImageContains against one code table. A
 * piece whose start matches becomes an img tag plus its remaining text; other pieces get their
 * slash back. The chat and name paths drop codes under "Express/V" unless VIPManager's
 * isExpression entry allows them, and ProcessTextSimple or inline tags add the colour and
 * paragraph wrappers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HtmlWord
{
    /// <summary>
    /// Table used by ParseSimpleLine and NameContent; the key becomes the folder in the image path,
    /// so "bs" turns into "Express/bs".
    /// </summary>
    private static Dictionary<string, string[]> images = new Dictionary<string, string[]>()
    {
        { "images",new string[]{"vo","er" } },
        { "Express",new string[]{"bs","dx","gz","hx","ku","lh","ng","se","sj","tx","wq","zj","Vbs", "Vdx","Vgz","Vhx","Vdk","Vlh","Vbgx","Vse","Vfk","Vtx","Vdsz","Vzj" } },
        { "VIPNumHtml",new string[]{"vipnew0","vipnew1","vipnew2","vipnew3","vipnew4","vipnew5","vipnew6","vipnew7","vipnew8","vipnew9","vipnew10","vipnew11","vipnew12","vipnew13","vipnew14","vipnew15"} }
    };

    /// <summary>
    /// Only for system messages. Codes are tried in array order and the first prefix match wins, so
    /// "vor" stands before "vo" to be matched whole.
    /// </summary>
    private static Dictionary<string, string[]> systemInfoImages = new Dictionary<string, string[]>()
    {
        { "images",new string[]{"ld","vor","vo","er","jz" } }
    };

    /// <summary>
    /// Chat table, used by the ProcessText overloads that take an svip byte.
    /// </summary>
    private static Dictionary<string, string[]> chatInfoImages = new Dictionary<string, string[]>()
    {
        { "Express",new string[]{"bs","dx","gz","hx","ku","lh","ng","se","sj","tx","wq","zj","Vbs", "Vdx","Vgz","Vhx","Vdk","Vlh","Vbgx","Vse","Vfk","Vtx","Vdsz","Vzj"} },
    };


    /// <summary>
    /// Used only by the ProcessText overload with an image width.
    /// </summary>
    private static Dictionary<string, string[]> userInfoImages = new Dictionary<string, string[]>()
    {
        { "VIPNumHtml",new string[]{"vip4","vip3","vip2","vip1","vipnew15","vipnew14","vipnew13","vipnew12","vipnew11","vipnew10","vipnew9","vipnew8","vipnew7","vipnew6","vipnew5","vipnew4","vipnew3","vipnew2","vipnew1"} }
    };


    /// <summary>
    /// Width used by the ProcessText overloads that take no width. As a static int it is 0 until
    /// some code sets it.
    /// </summary>
    public static int DefaultImageWidth;

    /// <summary>
    /// Spaces become this entity before splitting, so runs of spaces survive the HTML layout.
    /// </summary>
    public const string blankSpace = "&nbsp;";


    /// <summary>
    /// Searches the fixed images table. It returns "key/code" for the first code that the piece
    /// starts with, or string.Empty when none does, so callers test for empty rather than null.
    /// </summary>
    private static string ImageContains(string text)
    {
        foreach (var imageData in images)
        {
            foreach (var imageName in imageData.Value)
            {
                if (text.IndexOf(imageName) == 0)
                {
                    return imageData.Key + "/" + imageName;
                }
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Same prefix search over a caller-chosen table.
    /// </summary>
    private static string ImageContains(string text, Dictionary<string, string[]> imageGroup)
    {
        foreach (var imageData in imageGroup)
        {
            foreach (var imageName in imageData.Value)
            {
                if (text.IndexOf(imageName) == 0)
                {
                    return imageData.Key + "/" + imageName;
                }
            }
        }

        return string.Empty;
    }

    public static string ProcessText(string text, bool singleLine = false)
    {
        return ProcessText(text, string.Empty, DefaultImageWidth, singleLine);
    }

    public static string ProcessText(string text, string colorString, bool singleLine = false)
    {
        return ProcessText(text, colorString, DefaultImageWidth, singleLine);
    }

    /// <summary>
    /// The first piece is text before any '/', so it is never read as a code. Matches get a fixed
    /// width and fix=1 and no animation, and no VIP check is made.
    /// </summary>
    public static string ProcessText(string text, string colorString, int imageWidth, bool singleLine = false)
    {
        string[] textList = SplitText(text);

        bool head = true;
        string finalText = string.Empty;

        foreach (string subText in textList)
        {
            if (head)
            {
                finalText = finalText + subText;
                head = false;
            }
            else
            {
                string imageName = ImageContains(subText, userInfoImages);

                if (string.IsNullOrEmpty(imageName))
                {
                    finalText = finalText + "/" + subText;
                }
                else
                {
                    // The code is cut from the piece and the rest is kept. For "bs&nbsp;hi"
                    // matching "Express/bs", "&nbsp;hi" follows the image.
                    finalText = finalText + "<img src='" + imageName + "' width=" + imageWidth + " fix=1>" + subText.Substring(imageName.Split('/')[1].Length);
                }
            }
        }

        return ProcessTextSimple(finalText, colorString, singleLine);
    }

    /// <summary>
    /// Uses the system table, where only "images" codes exist, so the "Express/V" gate in
    /// _ProcessText never blocks anything here.
    /// </summary>
    public static string ProcessSystemText(string text, byte svip, bool singleLine = false, int fps = 4)
    {
        return _ProcessText(text, svip, string.Empty, systemInfoImages, singleLine, fps);
    }

    public static string ProcessText(string text, byte svip, bool singleLine = false, int fps = 4)
    {
        return ProcessText(text, svip, string.Empty, singleLine, fps);
    }

    public static string ProcessText(string text, byte svip, string colorString, bool singleLine = false, int fps = 4)
    {
        return _ProcessText(text, svip, colorString, chatInfoImages, singleLine, fps);
    }

    /// <summary>
    /// Shared chat and system path. It builds the text piece by piece and hands the result to
    /// ProcessTextSimple for colour and paragraph wrapping.
    /// </summary>
    private static string _ProcessText(string text, byte svip, string colorString, Dictionary<string, string[]> imageGroup, bool singleLine = false, int fps = 4)
    {
        string[] textList = SplitText(text);

        bool head = true;
        string finalText = string.Empty;

        foreach (string subText in textList)
        {
            if (head)
            {
                finalText = finalText + subText;
                head = false;
            }
            else
            {
                string imageName = ImageContains(subText, imageGroup);

                if (!string.IsNullOrEmpty(imageName))
                {
                    // Any code outside "Express/V" is always drawn. "Express/V" codes are drawn
                    // only when isExpression allows this svip, and otherwise they stay as literal
                    // "/code" text.
                    if (Singleton<VIPManager>.instance.isExpression[svip] || !imageName.StartsWith("Express/V"))
                    {
                        string htmlImageString = "<img src='" + imageName + "'";
                        // With fps at 0 or below the tag has no fps or id, so the image is static.
                        if (fps > 0)
                        {
                            htmlImageString = htmlImageString + " fps=" + fps + " id='anim'";
                        }
                        htmlImageString = htmlImageString + ">";

                        // For the piece "Vbs&nbsp;ok", "Express/Vbs" matches, three characters are
                        // dropped, and "&nbsp;ok" follows the animated tag.
                        finalText = finalText + htmlImageString + subText.Substring(imageName.Split('/')[1].Length);
                    }
                    else
                    {
                        finalText = finalText + "/" + subText;
                    }
                }
                else
                {
                    finalText = finalText + "/" + subText;
                }
            }
        }

        return ProcessTextSimple(finalText, colorString, singleLine);
    }

    /// <summary>
    /// The order matters. Spaces become "&amp;nbsp;", then '&lt;' and '&gt;' are escaped, and only
    /// after that are newlines turned into "&lt;br&gt;", so the break tags are not escaped again.
    /// Splitting on '/' comes last, and "&lt;br&gt;" holds no slash that could split.
    /// </summary>
    public static string[] SplitText(string text)
    {
        return text.Replace(" ", blankSpace).Replace("<", "&lt;").Replace(">", "&gt;").Replace("\n", "<br>").Split('/');
    }

    /// <summary>
    /// Colour goes inside and the paragraph outside, as in "&lt;p&gt;&lt;font
    /// color=#ff0000&gt;hi&lt;/font&gt;&lt;/p&gt;". colorString is hex with no '#', and an empty
    /// one skips the font tag.
    /// </summary>
    public static string ProcessTextSimple(string text, string colorString, bool singleLine)
    {
        string finalText = text;

        if (!string.IsNullOrEmpty(colorString))
        {
            finalText = "<font color=#" + colorString + ">" + finalText + "</font>";
        }

        if (singleLine)
        {
            finalText = "<p>" + finalText + "</p>";
        }

        return finalText;
    }


    /// <summary>
    /// Builds one coloured paragraph with the vipNew badge after the first piece and animated
    /// images for later codes.
    /// </summary>
    public static string ParseSimpleLine(string text, Color color, byte vip = 0, byte vipNew = 0, byte sendColor = (byte)0)
    {
        int num = 0;
        // Packs the colour into 0xRRGGBB. Red 1, green 0 and blue 0 give 16711680, which "x6"
        // writes as "ff0000".
        num |= Mathf.RoundToInt(color.r * 255f) << 16;
        num |= Mathf.RoundToInt(color.g * 255f) << 8;
        num |= Mathf.RoundToInt(color.b * 255f);

        if (sendColor == 1)
        {
            // 16777215 prints as "ffffff" and replaces the colour passed in.
            num = 16777215;
        }

        if (sendColor == 2)
        {
            // Reads a decimal colour from the "family_no_1" setting, or falls back to "ffffff"
            // when that setting is missing. int.Parse throws if the value is not a number.
            num = Singleton<GlobalManager>.instance["family_no_1"] != null ? int.Parse(Singleton<GlobalManager>.instance["family_no_1"].value) : 16777215;
        }

        // Only 0 to 12 are kept, so 15 becomes 0 and gives "vipnew0".
        if (vipNew > 12)
        {
            vipNew = 0;
        }

        string str = string.Empty;

        foreach (string subText in text.Replace(" ", HtmlWord.blankSpace).Replace("<", "&lt;").Replace(">", "&gt;").Replace("\n", "<br>").Split('/'))
        {
            // str is empty only on the first pass, so the header and badge are written once and
            // every later piece goes to the else branch.
            if (string.IsNullOrEmpty(str))
            {
                str = str + "<p><font color=#" + num.ToString("x6") + ">" + subText;
                str += string.Format("<img src='VIPNumHtml/vipnew{0}'>", vipNew);
            }
            else
            {
                string imageName = HtmlWord.ImageContains(subText);

                // One blocked "Express/V" code discards the work so far. The whole text returns
                // escaped, with no images and no badge.
                if (!Singleton<VIPManager>.instance.isExpression[vip] && imageName.StartsWith("Express/V"))
                {
                    return "<p><font color=#" + num.ToString("x6") + ">" + text.Replace(" ", HtmlWord.blankSpace).Replace("<", "&lt;").Replace(">", "&gt;").Replace("\n", "<br>") + "</font></p>";
                }

                str += string.IsNullOrEmpty(imageName) ? ("/" + subText) : ("<img src='" + imageName + "' fps=4 id='anim'>" + subText.Substring(imageName.Split('/')[1].Length));
            }
        }

        str += "</font></p>";

        return str;
    }

    /// <summary>
    /// Renders a name between a vip badge and a vipnew badge. str is empty when it is tested, so
    /// the block always runs, and only the text before the first '/' is kept.
    /// </summary>
    public static string TranlateHtmlName(string text, Color color, byte vip = 0, byte vipNew = 0, byte sendColor = (byte)0)
    {
        int num = 0;
        num |= Mathf.RoundToInt(color.r * 255f) << 16;
        num |= Mathf.RoundToInt(color.g * 255f) << 8;
        num |= Mathf.RoundToInt(color.b * 255f);

        if (sendColor == 1)
        {
            num = 16777215;
        }

        if (sendColor == 2)
        {
            num = Singleton<GlobalManager>.instance["family_no_1"] != null ? int.Parse(Singleton<GlobalManager>.instance["family_no_1"].value) : 16777215;
        }

        if (vipNew > 12)
        {
            vipNew = 0;
        }

        string str = string.Empty;
        string[] strArray = text.Replace(" ", HtmlWord.blankSpace).Replace("<", "&lt;").Replace(">", "&gt;").Replace("\n", "<br>").Split('/');

        if (string.IsNullOrEmpty(str))
        {
            str = str + "<p><font color=#" + num.ToString("x6") + ">";
            str = str + string.Format("<img src='VIPNumHtml/vip{0}'>", vip) + strArray[0];

            str += string.Format("<img src='VIPNumHtml/vipnew{0}'>", vipNew);
        }

        str += "</font></p>";
        return str;
    }

    /// <summary>
    /// Combines the badge-wrapped name with message text inside one font tag, handling codes in the
    /// text as ParseSimpleLine does.
    /// </summary>
    public static string NameContent(string name, string text, Color color, byte vip = 0, byte vipNew = 0, byte sendColor = (byte)0)
    {
        int num = 0;
        num |= Mathf.RoundToInt(color.r * 255f) << 16;
        num |= Mathf.RoundToInt(color.g * 255f) << 8;
        num |= Mathf.RoundToInt(color.b * 255f);

        if (sendColor == 1)
        {
            num = 16777215;
        }

        if (sendColor == 2)
        {
            num = Singleton<GlobalManager>.instance["family_no_1"] != null ? int.Parse(Singleton<GlobalManager>.instance["family_no_1"].value) : 16777215;
        }

        if (vipNew > 12)
        {
            vipNew = 0;
        }

        string str = string.Empty;
        string[] strArray = name.Replace(" ", HtmlWord.blankSpace).Replace("<", "&lt;").Replace(">", "&gt;").Replace("\n", "<br>").Split('/');
        if (string.IsNullOrEmpty(str))
        {
            str = str + "<p><font color=#" + num.ToString("x6") + ">";
            str = str + string.Format("<img src='VIPNumHtml/vip{0}'>", vip) + strArray[0];

            str += string.Format("<img src='VIPNumHtml/vipnew{0}'>", vipNew);
        }

        // str already holds the name header, so every text piece, the first included, is checked
        // for an image code. Unmatched pieces after the first get back the '/' the split removed.
        bool head = true;
        foreach (string subText in text.Replace(" ", HtmlWord.blankSpace).Replace("<", "&lt;").Replace(">", "&gt;").Replace("\n", "<br>").Split('/'))
        {
            if (string.IsNullOrEmpty(str))
            {
                str = str + "<p><font color=#" + num.ToString("x6") + ">" + subText;

                str += string.Format("<img src='VIPNumHtml/vipnew{0}'>", vipNew);
            }
            else
            {
                string imageName = HtmlWord.ImageContains(subText);

                // On this path the return holds the text alone, so the name and badges built above
                // are dropped.
                if (!Singleton<VIPManager>.instance.isExpression[vip] && imageName.StartsWith("Express/V"))
                {
                    return "<p><font color=#" + num.ToString("x6") + ">" + text.Replace(" ", HtmlWord.blankSpace).Replace("<", "&lt;").Replace(">", "&gt;").Replace("\n", "<br>") + "</font></p>";
                }

                // head suppresses the slash only for the first piece, which had none before it.
                // Later unmatched pieces get "/" back, so "a/b" keeps its slash.
                str = str + (string.IsNullOrEmpty(imageName) ? ((head ? string.Empty : "/") + subText) : ("<img src='" + imageName + "' fps=4 id='anim'>" + subText.Substring(imageName.Split('/')[1].Length)));
                head = false;
            }
        }

        str += "</font></p>";

        return str;
    }
}
