/*
 * Builds the notice dialog's on-screen panel and turns its button clicks into game events. On
 * Awake it parents itself under the object tagged Prompt, registers with PopupMask and raises the
 * open event carrying itself; on destroy it undoes both and raises the close event. Icon tags in
 * the content text are replaced by spaces in the label and by cloned icons placed at the positions
 * the tags give.
 */
using System.Collections.Generic;
using UnityEngine;

public class NoticeDlgView : BaseView
{
    [SerializeField] UIEventListener m_BtnOK;
    [SerializeField] UIEventListener m_BtnCancle;
    [SerializeField] UIEventListener m_BtnClose;
    [SerializeField] UILabel m_LabelContent;
    [SerializeField] UILabel m_LabelTitle;
    [SerializeField] ResourceLoad m_ResLoadItem;
    List<ResourceLoad> m_ResLoadGroup = new List<ResourceLoad>();
    List<Vector3> m_ListPos = new List<Vector3>();
    List<int> m_ListItemCode = new List<int>();
    [SerializeField] GameObject m_PinkButton;
    [SerializeField] GameObject m_YellowButton;
    void Awake()
    {
        m_BtnOK.onClick += OnBtnConfrimClick;
        m_BtnCancle.onClick += OnBtnCancleClick;
        // FindWithTag returns null when no object carries the Prompt tag, and the next line would
        // then throw.
        var parent = GameObject.FindWithTag("Prompt");
        TransCache.parent = parent.transform;
        TransCache.localPosition = Vector3.zero;
        TransCache.localScale = Vector3.one;
        PopupMask.instance.Add(TransCache, "Notice");
        GameEventControl.instance.TriggerEvent(GameEvent.NOTICEDLG_VIEW_OPEN, this);
    }

    void OnDestroy()
    {
        m_BtnOK.onClick -= OnBtnConfrimClick;
        m_BtnCancle.onClick -= OnBtnCancleClick;
        PopupMask.instance.Remove(TransCache);
        GameEventControl.instance.TriggerEvent(GameEvent.NOTICEDLG_VIEW_CLOSE);
    }
    public void SetButtonColorShow(bool isYellow)
    {
        m_YellowButton.SetActive(isYellow);
        m_PinkButton.SetActive(!isYellow);
    }

    public void SetDlgType(NoticeDlgState dlgState)
    {
        // Any other state, such as STATE_CHOOSE, leaves the prefab's own button layout untouched.
        if(dlgState == NoticeDlgState.STATE_OK_ONLY)
        {
            m_BtnCancle.gameObject.SetActive(false);
            m_BtnOK.gameObject.SetActive(true);
            m_BtnOK.transform.localPosition = new Vector3(2,m_BtnOK.transform.localPosition.y,-1f);
        }
        else if(dlgState == NoticeDlgState.STATE_NO_BTN)
        {
            m_BtnCancle.gameObject.SetActive(false);
            m_BtnOK.gameObject.SetActive(false);
        }
    }
    public void SetDlgContent(string content)
    {
        // FormatMessage fills both lists as a side effect, so they are cleared first and read only
        // after the label text is set.
        m_ListPos.Clear();
        m_ListItemCode.Clear();
        m_LabelContent.text = FormatMessage(content);
        for(int i =0 ;i < m_ListPos.Count;i++)
        {
            SetResLoadIcon(m_ResLoadItem,m_ListItemCode[i],m_ListPos[i]);
        }
    }

    public void SetDlgTitle(string title)
    {
        if(m_LabelTitle != null)
        {
            m_LabelTitle.text = title;
        }
    }

    public void SetDlgLayer(string layerName)
    {
        // NameToLayer returns -1 for a layer name that does not exist.
        int layer = LayerMask.NameToLayer(layerName);
        CommonUtil.ChangeLayer(transform,layer);
        PopupMask.instance.ChangeLayer(layer);
    }

    void OnBtnConfrimClick(GameObject obj)
    {
        GameEventControl.instance.TriggerEvent(GameEvent.NOTICEDLG_BTNCONFIRM_CLICK);
    }

    void OnBtnCancleClick(GameObject obj)
    {
        GameEventControl.instance.TriggerEvent(GameEvent.NOTICEDLG_BTNCANCLE_CLICK);
    }
    void SetResLoadIcon(ResourceLoad resLoadItem,int itemCode,Vector3 pos)
    {
        GameObject item = Instantiate(resLoadItem.gameObject) as GameObject;
        item.transform.parent = resLoadItem.transform.parent;
        // Clones are shown at 0.4 scale whatever the template's scale is.
        item.transform.localScale = new Vector3(0.4f,0.4f,0.4f);
        ResourceLoad info = item.GetComponent<ResourceLoad>();
        m_ResLoadGroup.Add(item.GetComponent<ResourceLoad>());
        info.resourceName = itemCode.ToString();
        item.transform.localPosition = pos;
    }

    /// <summary>
    /// Recursively replaces each tag of the form &lt;code,x,y&gt; with three spaces, adding code to
    /// m_ListItemCode and (x, y, -1) to m_ListPos. For "Get &lt;1001,10,20&gt; now" the first pass
    /// keeps "Get ", records 1001 and (10, 20, -1), appends three spaces and recurses on " now",
    /// which has no tag and is returned unchanged. A tag without three comma-separated numbers
    /// makes int.Parse, float.Parse or the array index throw.
    /// </summary>
    string FormatMessage(string message)
    {
        if(message.Contains("<") && message.Contains(">"))
        {
            System.Text.StringBuilder content = new System.Text.StringBuilder();
            int startIndex = message.IndexOf('<');
            string subStr  = message.Substring(0,startIndex);
            message = message.Substring(startIndex,message.Length - startIndex);
            content.Append(subStr);
            startIndex = message.IndexOf('>');
            // The remainder starts with '<' and startIndex now points at '>', so this takes only
            // the text between them.
            string str = message.Substring(1,startIndex - 1);
            string[] pos = str.Split(new char[] { ',' });
            m_ListItemCode.Add(int.Parse (pos[0]));
            m_ListPos.Add(new Vector3(float.Parse(pos[1]),float.Parse(pos[2]),-1));
            message = message.Substring(startIndex + 1,message.Length - startIndex - 1);
            content.Append("   ");

            return content.ToString() + FormatMessage(message);
        }
        else
        {
            return message;
        }
    }
}
