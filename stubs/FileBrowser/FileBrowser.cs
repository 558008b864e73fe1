// Stand-in for the FileBrowser script (an immediate-mode GUI file picker): it holds its pattern and
// images, shows nothing and finds no file, so no selection callback is ever made.
using UnityEngine;

public class FileBrowser
{
    private static FileBrowser s_Instance;

    /// <summary>The shared browser, made on first use.</summary>
    public static FileBrowser GetInstance()
    {
        if (s_Instance == null)
        {
            s_Instance = new FileBrowser();
        }
        return s_Instance;
    }

    /// <summary>The file names offered, e.g. "*.ogg".</summary>
    public string SelectionPattern { get; set; }

    public Texture2D DirectoryImage { get; set; }

    public Texture2D FileImage { get; set; }

    /// <summary>Closes the browser's popup; this one never shows one.</summary>
    public void OnPopupClose()
    {
    }
}
