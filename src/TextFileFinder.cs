/*
 * Configures a FileBrowser for .ogg files and keeps the chosen path. When the static flag is
 * raised, it loads that file through WWW and then switches to the room scene. Update starts
 * WaitLoad once for each raise of the flag and then clears it.
 */
using UnityEngine;
using System.Collections;

public class TextFileFinder : MonoBehaviour
{
	public static bool flag = false;
	public GUITexture text;
	protected string m_textPath;
	public GUISkin skin;

	protected FileBrowser m_fileBrowser;

	[SerializeField]
	protected Texture2D m_directoryImage;

	[SerializeField]
	protected Texture2D m_fileImage;

	private string error = string.Empty;
	private string url = string.Empty;

	void Start()
	{
		m_fileBrowser = FileBrowser.GetInstance();
		m_fileBrowser.SelectionPattern = "*.ogg";
		m_fileBrowser.DirectoryImage = m_directoryImage;
		m_fileBrowser.FileImage = m_fileImage;
	}

	protected void OnGUI()
	{
		GUI.skin = skin;
	}

	void Update()
	{
		if (flag)
		{
			StartCoroutine(WaitLoad());
			flag = false;

		}
	}
	IEnumerator WaitLoad()
	{
		WWW aa = new WWW("file:///" + m_textPath);
		yield return aa;
		string str = aa.url;
		int index;
		// The separator searched for depends on the platform: "/" on Android and a backslash
		// elsewhere.
		if (Application.platform == RuntimePlatform.Android)
		{
			index = aa.url.LastIndexOf("/");
		}
		else
		{
			index = aa.url.LastIndexOf(@"\");
		}
		// Takes the text after the separator minus its last four characters. For a url ending in
		// "/song.ogg", the length is the url length minus index minus 5, which gives "song".
		string songName = aa.url.Substring(index + 1, str.Length - index - 5);
		Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateRoom);
	}



	protected void OnGUIMain()
	{
		GUILayout.BeginHorizontal();
		GUILayout.Label("Text File", GUILayout.Width(100), GUILayout.Width(150), GUILayout.Height(100));
		GUILayout.FlexibleSpace();
		GUILayout.Label(m_textPath ?? "none selected", GUILayout.Width(150), GUILayout.Height(100));
		if (GUILayout.Button("...", GUILayout.ExpandWidth(false), GUILayout.Width(200), GUILayout.Height(100)))
		{
			m_fileBrowser = FileBrowser.GetInstance();
			m_fileBrowser.SelectionPattern = "*.ogg";
			m_fileBrowser.DirectoryImage = m_directoryImage;
			m_fileBrowser.FileImage = m_fileImage;
		}
		GUILayout.EndHorizontal();
		GUILayout.Label("error :" + error);
		GUILayout.Label("url :" + url);
	}

	protected void FileSelectedCallback(string path)
	{
		// Dropping the browser reference and storing the path makes the next flag-triggered load
		// use this file.
		m_fileBrowser = null;
		m_textPath = path;
	}
	

}
