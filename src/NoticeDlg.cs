/*
 * A modal notice dialog that shows localized or raw text with two, one or no buttons, and records
 * how it was dismissed. ShowNoticeDialog activates the object, fills the label and picks the
 * button layout through showDlgState. Confirm and Close forward stored message names with
 * SendMessage, hide the dialog, restore the two-button layout and set result (0 confirm, 1 close).
 * While the object is enabled it is registered with PopupMask, and `_result` returns to -1 on each
 * enable. SetFunctionName must be called before Confirm runs, because Confirm clears the name
 * afterwards.
 */
using System;
using UnityEngine;

public class NoticeDlg : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake and cleared in OnDestroy, so it points to the most recently awakened
    /// dialog.
    /// </summary>
    public static NoticeDlg instance;

    private UILabel _text;
    NoticeDlgState curstate = NoticeDlgState.STATE_CHOOSE;

    /// <summary>
    /// Message name sent on Confirm. An empty value makes Confirm only hide the dialog.
    /// </summary>
    private string _functionName = string.Empty;
    /// <summary>
    /// Sent to UI_Root on Close. It is set only through the private SetCloseFunName and is never
    /// cleared here.
    /// </summary>
    private string _closefunName = string.Empty;
    public GameObject UI_Root;
    /// <summary>
    /// Optional target. Whenever it is non-null it receives the confirm message, even for names
    /// containing "Temp".
    /// </summary>
    public GameObject TempPanel;

    //-1 for unfinished 1 for close 0 for confirm
    int _result = -1;

    /// <summary>
    /// Write-only shortcut that toggles the whole dialog object.
    /// </summary>
    public bool actived
    {
        set
        {
            gameObject.SetActive(value);
        }
    }

    public UILabel text {
        // Found lazily among the children, taking the last UILabel named "Label". If none matches,
        // this stays null, the search repeats on the next read, and setting text on the result
        // would throw.
        get {
            if (_text == null)
            {
                UILabel[] tmplist = (UILabel[])GetComponentsInChildren<UILabel>();
                foreach (UILabel item in tmplist)
                {
                    if (item.name == "Label")
                    {
                        _text = item;
                    }
                }
            }
            return _text;
        }
    }
    /// <summary>
    /// -1 while open, 0 after Confirm, 1 after Close, so callers can poll how the dialog ended.
    /// </summary>
    public int result
    {
        get { return _result; }
    }
	// Use this for initialization
	void Awake () {

        showDlgState(NoticeDlgState.STATE_CHOOSE);
        instance = this;
	    
	}
	
	void Start(){

        // OnEnable also registers, but only after a null check. This call has no such check, so
        // PopupMask.instance must already exist by Start.
        PopupMask.instance.Add(transform, string.Empty);
	}
	// Update is called once per frame
	void Update () {
        
	}
    void OnEnable()
    {
        _result = -1;

        if (PopupMask.instance != null)
        {
            PopupMask.instance.Add(transform, string.Empty);
        }

    }

    void OnDisable()
    {
        // Unregisters on every hide, which keeps the mask in step with visibility.
        PopupMask.instance.Remove(transform);
    }
    void OnDestroy()
    {
        instance = null;
    }

    public void ShowNoticeDialog(LanguageKey languageKey, NoticeDlgState state = NoticeDlgState.STATE_CHOOSE)
    {
        ShowNoticeDialog(UserMgr.getInstance.languageReader[languageKey], state);
    }

    public void ShowNoticeDialog(string word,NoticeDlgState state = NoticeDlgState.STATE_CHOOSE)
    {
        // The dialog is activated before the label is read, because GetComponentsInChildren skips
        // inactive children by default. Activating first also lets OnEnable reset result.
        gameObject.SetActive(true);
        text.text = word;
        showDlgState(state);
    }
    public void SetFunctionName(string name)
    {
        _functionName = name;
    }
    void SetCloseFunName(string name)
    {
        _closefunName = name;
    }
    /// <summary>
    /// Order is message, hide, restore the default buttons, then result = 1.
    /// </summary>
    void Close()
    {
        if (_closefunName != string.Empty)
        {
            UI_Root.SendMessage(_closefunName);
        }
        gameObject.SetActive(false);
        showDlgState(NoticeDlgState.STATE_CHOOSE);
        _result = 1;
    }
    void Confirm()
    {

        if (_functionName != string.Empty)
        {
            // Names containing "Temp" skip UI_Root. For example, "TempSave" reaches only
            // TempPanel.
            if (!_functionName.Contains("Temp"))
            {
                if (_functionName == "ExitGame"){
                    if (Singleton<Platform>.instance.platform.platformName == "LANRARO_GOOGLE_NO31" ||
                        Singleton<Platform>.instance.platform.platformName == "DuoKu" ||
                        Singleton<Platform>.instance.platform.platformName == "LANRARO_GOOGLE")
                    {
                        // The cast relies on the platform object being an AndroidPlatform for
                        // these three platform names. The native call runs before UI_Root receives
                        // ExitGame.
                        AndroidPlatform andPlatform = (AndroidPlatform)Singleton<Platform>.instance.platform;
                        andPlatform.InvokeMethod("baiduDestroy",new object[]{});
                    }

                }

                UI_Root.SendMessage(_functionName);}
            if (TempPanel != null)
            {
                TempPanel.SendMessage(_functionName);
            }
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(false);
        }
        // Cleared so that a later Confirm without a new SetFunctionName sends nothing.
        _functionName = string.Empty;
        _result = 0;
        showDlgState(NoticeDlgState.STATE_CHOOSE);
    }
    /// <summary>
    /// With flag true, both buttons show and OK sits at x=88 beside Cancel. With flag false, Cancel
    /// is hidden and OK moves to x=2.74. Only direct children are matched, and the z position is
    /// kept.
    /// </summary>
    void ShowCloseBtn (bool flag)
    { 
        if (flag)
        {
            foreach (Transform child in transform)
            {
                if (child.name == "ButtonCancel")
                {
                    child.gameObject.SetActive(true);
                }
                if (child.name == "ButtonOK")
                {
                    child.gameObject.SetActive(true);
                    child.gameObject.transform.localPosition = new Vector3(88f, -86f, child.gameObject.transform.localPosition.z);
                }
            }
        }
        else
        {
            foreach (Transform child in transform)
            {
                if (child.name == "ButtonCancel")
                {
                    child.gameObject.SetActive(false);
                }
                if (child.name == "ButtonOK")
                {
                    child.gameObject.SetActive(true);
                    child.gameObject.transform.localPosition = new Vector3(2.74f, -86f, child.gameObject.transform.localPosition.z);
                }
            }
        }
    
    }
    /// <summary>
    /// 状態に応じてダイアログを表示する。
    /// </summary>
    public void showDlgState(NoticeDlgState state = NoticeDlgState.STATE_CHOOSE)
    {
        // A state matching none of the branches records curstate and leaves the buttons unchanged.
        // STATE_NO_BTN leaves no button to press.
        this.curstate = state;
        if (state == NoticeDlgState.STATE_CHOOSE)
        {
            ShowCloseBtn(true);
        }
        else if (state == NoticeDlgState.STATE_OK_ONLY)
        {
            ShowCloseBtn(false);
        }
        else if (state == NoticeDlgState.STATE_NO_BTN)
        {
            //ボタンを何も表示しない。
            foreach (Transform child in transform)
            {
                if (child.name == "ButtonCancel")
                {
                    child.gameObject.SetActive(false);
                }
                if (child.name == "ButtonOK")
                {
                    child.gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Runs only when the message "ExitGame" is sent to this object itself.
    /// </summary>
    void ExitGame()
    {
        Application.Quit();
    }

}
