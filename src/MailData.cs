/*
 * Holds the client-side mailbox: MailInfo entries keyed by mail id, a separate attachment
 * collection where identical items are merged, read and unread counters, the selected mail and
 * paging state. The selection is kept twice, as a mail id in m_selectId and as a position in the
 * key list in selectIndex, and GetMailIdByIndex and DealWithRemove move that position. Changes to
 * either collection are committed through MailCollectionAccpetChange or MailAttachAccpetChange.
 * MailInfo holds one mail's header, body, type and attachments, and MailAttachment holds one item
 * with its count and time limit.
 */
using System.Collections.Generic;

//使用dictionary后随机选中参数只允许传入索引 然后换算成id使用
public class MailData : BaseData
{
  private int m_HasRead;//已读邮件数量
  private int m_NoRead;//未读邮件数量
  private int m_selectId;//选中的邮箱Id

  /// <summary>
  /// Last page reported by SetPageData. It is 0 until the first reply, so GetNextPage first returns
  /// 1.
  /// </summary>
  private int m_curPage = 0;
  private bool m_hasmore;
  /// <summary>
  /// Page size used for the scroll threshold. It is replaced by the server's count only when more
  /// pages exist.
  /// </summary>
  private int m_perPageCount = 40;
  ///<summary>
  ///邮箱信息集合
  ///</summary>
  private MailDataCollection m_MailDataCollection = new MailDataCollection();
  ///<summary>
  ///附件信息
  ///</summary>
  private MailAttachDataCollection m_MailAttachDataCollection = new MailAttachDataCollection();

  public MailData() { }
  public int GetHasReadCount()
  {
    return m_HasRead;
  }
  public int GetNoReadCount()
  {
    return m_NoRead;
  }
  public int GetSelectId()
  {
    return m_selectId;
  }
  public int GetNextPage()
  {
    return m_curPage+1;
  }
  public bool GetHasMore()
  {
    return m_hasmore;
  }

  public void SetSelectId(int nMailId)
  {
    m_selectId = nMailId;
  }

  /// <summary>
  /// Scroll position halfway into the current page. Example: page 2 with size 40 gives 1 * 40 + 20
  /// = 60. Before any page is set the result is -40 + 20 = -20.
  /// </summary>
  public int GetCurPageSendLimitCount()
  {
      return (m_curPage - 1) * m_perPageCount + (int)(m_perPageCount*0.5f);
  }
  /// <summary>
  /// hasMore counts as true only when it equals 1. On the last page the previous page size is kept.
  /// </summary>
  public void SetPageData(int page,int hasMore,int count)
  {
      m_curPage = page;
      m_hasmore = hasMore == 1;
      if (m_hasmore)
      {
          m_perPageCount = count;
      }
  }
  /// <summary>
  /// 设置读信和未读信数量
  /// </summary>
  /// <param name="hasread">已读信数量</param>
  /// <param name="noread">未读信数量</param>
  public void SetMailReadState(int hasread, int noread)
  {
    m_HasRead = hasread;
    m_NoRead = noread;
  }
  /// <summary>
  /// Unlike ClearMailData, this also zeroes the read counters. Attachments are left in place.
  /// </summary>
  public void Reset()
  {

    ClearMailData();

    m_HasRead = 0;
    m_NoRead = 0;
  }

  /// <summary>
  /// 清楚附件信息
  /// </summary>
  public void ClearAttachment()
  {
    m_MailAttachDataCollection.Clear();
  }

  /// <summary>
  /// 增加附件，
  /// 相同物品相加
  /// </summary>
  /// <param name="count"></param>
  /// <param name="itemCode"></param>
  /// <param name="datelimit"></param>
  public void AddAttachment(int count,int itemCode, int datelimit)
  {
    // Attachments with the same item code and time limit are merged into one entry by summing
    // counts. Example: an existing count of 3 plus a new count of 2 is stored at the same index as
    // a new object with count 5.
    MailAttachment attachInfo = new MailAttachment();

    int nIndex = CheckIsContain(itemCode, datelimit);
    if (nIndex != -1)
    {
      count += m_MailAttachDataCollection[nIndex].M_Count;
    }

    attachInfo.SetMailAttachmentInfo(itemCode, count, datelimit);
    if (nIndex != -1)
      m_MailAttachDataCollection.UpdateInformation(nIndex, attachInfo);
    else
      m_MailAttachDataCollection.AddInformation(attachInfo);
  }

  /// <summary>
  /// 检测是否包含该物品
  /// </summary>
  /// <param name="itemCode"></param>
  /// <param name="datelimit"></param>
  /// <returns></returns>
  int CheckIsContain(int itemCode, int datelimit)
  {
    // Linear scan that returns the first index where both item code and time limit match, or -1 if
    // none does.
    for (int i = 0; i < m_MailAttachDataCollection.count; i++)
    {
      if (m_MailAttachDataCollection[i].M_ItemCode == itemCode && m_MailAttachDataCollection[i].M_DateLimit == datelimit)
      {
        return i;
      }
    }
    return -1;
  }

  /// <summary>
  ///添加邮件信息 
  /// </summary>
  /// <param name="nMailId">邮件ID </param>
  /// <param name="sendernickname">邮件发送者名字</param>
  /// <param name="title">邮件题目</param>
  /// <param name="arriveDate">邮件时间</param>
  /// <param name="hasAttachment">是否有附件</param>
  /// <param name="isRead">是否已读 </param>
  /// <param name="isSelect">是否选中</param>
  public void AddMail(int nMailId, string sendernickname, string title, string arriveDate, int hasAttachment, byte isRead, bool isSelect)
  {
    // Builds a MailInfo from header fields only; the type and body arrive later through
    // UpdateMailInfo.
    MailInfo m_Mail = new MailInfo();
    m_Mail.AddMail(nMailId, sendernickname, title, arriveDate, hasAttachment, isRead, isSelect);
    m_MailDataCollection.AddInformation(nMailId, m_Mail);
  }
  /// <summary>
  /// After removing mailid, selectIndex is kept on a valid entry: it becomes -1 when the list is
  /// empty, or moves one step back when it fell off the end. Example: with 3 mails and index 2
  /// selected, removal leaves 2 mails and the index becomes 1. With index 0 selected it stays 0 and
  /// now points at the next mail.
  /// </summary>
  public void DealWithRemove(int mailid)
  {
      m_MailDataCollection.Remove(mailid);
    if (m_MailDataCollection.count == 0)
    {
      m_MailDataCollection.selectIndex = -1;
    }
    else if (m_MailDataCollection.count <= m_MailDataCollection.selectIndex)
    {
        m_MailDataCollection.selectIndex = m_MailDataCollection.selectIndex-1;
    }
    MailCollectionAccpetChange();
  }
  /// <summary>
  /// 更新邮件信息 
  /// </summary>
  /// <param name="nMailId">邮件ID</param>
  /// <param name="mailType">邮件类型</param>
  /// <param name="mailContent">邮件内容</param>
  public void UpdateMailInfo(int nMailId, byte mailType, string mailContent)
  {
    // Stores the type and body on the cached mail, which marks it as requested so MailControl
    // stops asking the server for its content.
    MailInfo m_Mail = m_MailDataCollection[nMailId];
    m_Mail.RefreshMail(mailType, mailContent);
  }
  /// <summary>
  /// 根据邮件ID 获取邮件信息
  /// </summary>
  /// <param name="nMailId">邮件ID</param>
  /// <returns>邮件信息</returns>
  public MailInfo GetMailInfo(int nMailId)
  {
    MailInfo m_Mail = m_MailDataCollection[nMailId];
    return m_Mail;
  }
  /// <summary>
  /// 集合随着自己MailInfo集合进行刷新
  /// </summary>
  public void MailCollectionAccpetChange()
  {
    m_MailDataCollection.AcceptChanges();
  }
  public int GetMailDataCollectionCount()
  {
    return m_MailDataCollection.count;
  }
  public List<int> GetMailDataCollectionKeys()
  {
     return m_MailDataCollection.keys;
  }
  public int GetMailIdByIndex(int index)
  {
      // Side effect: index becomes the collection's selectIndex, so reading an id also moves the
      // selection.
      int nMailId = m_MailDataCollection.keys[index];

    m_MailDataCollection.selectIndex = index;
    return nMailId;
  }

  public MailDataCollection GetMailDataCollection()
  {
    return m_MailDataCollection;
  }

  /// <summary>
  /// Drops only the mail entries; the counters, selected id and attachments are untouched.
  /// </summary>
  public void ClearMailData()
  {
    m_MailDataCollection.Clear();
  }
  public void MailAttachAccpetChange()
  {
      m_MailAttachDataCollection.AcceptChanges();
  }
  /// <summary>
  /// 获取附件信息
  /// </summary>
  /// <returns></returns>
  public MailAttachDataCollection GetMailAttachCollection()
  {
    return m_MailAttachDataCollection;
  }
}


/// <summary>
/// 邮件附件类
/// </summary>
public class MailAttachment
{


  private int m_ItemCode;//物品代码
  private int m_Count;//物品数量
  /// <summary>
  /// -1 means no time limit under M_Cpunt's display rules.
  /// </summary>
  private int m_dateLimit;//是否时限 -1

  public MailAttachment() { }

  public void SetMailAttachmentInfo(int itemcode, int count, int datelimit)
  {
    // An item code of int.MaxValue leaves all three fields at their defaults, though the object is
    // still returned to its caller.
    if (itemcode != int.MaxValue)
    {
      m_ItemCode = itemcode;
      m_Count = count;
      m_dateLimit = datelimit;
    }
  }

  public string M_ItemName
  {
    get { return Singleton<ItemInformationManager>.instance[M_ItemCode].itemName; }
  }

  public int M_ItemCode
  {
    get { return m_ItemCode; }
  }
  public int M_DateLimit
  {
    get { return m_dateLimit; }
  }
  public int M_Count
  {
    get { return m_Count; }
  }

  /// <summary>
  /// Count text for display. A count of -1 with a time limit shows × plus the limit and a suffix
  /// text, e.g. limit 7 gives ×7 followed by that text. A limit of -1 with a real count shows
  /// ×count, e.g. ×5. When both are -1 or both are set, a fixed text is shown.
  /// </summary>
  public string M_Cpunt
  {
    get
    {
      string strcount;
      if (m_Count == -1 && m_dateLimit != -1)
      {
        strcount = "×" + m_dateLimit + UserMgr.getInstance.languageReader[LanguageKey.NEWMAIL_DLG_ML_MAILREAD_ACK_TIP1];
      }
      else if (m_dateLimit == -1 && m_Count != -1)
      {
        strcount = "×" + m_Count.ToString();
      }
      else
      {
        strcount = UserMgr.getInstance.languageReader[LanguageKey.NEWMAIL_DLG_ML_MAILREAD_ACK_TIP2];
      }
      return strcount;
    }
  }
}


/// <summary>
/// 邮件信息类
/// </summary>
public class MailInfo
{
  private int m_Mailid;//邮件ID
  private string m_Title=string.Empty;//邮件标题
  private string m_Sender=string.Empty;//发件人
  private string m_Date=string.Empty;//日期
  
  private bool m_HasAttachment;//是否有附件
  private bool m_IsNew;//是否是新邮件
  private bool m_IsSelect;//是否是选中的邮件
  private List<MailAttachment> m_MailAttList = new List<MailAttachment>();//附件列表
  private List<int> m_MailAttListKey = new List<int>();
  /// <summary>
  /// Stays 0, which matches no MailType value, until RefreshMail sets it.
  /// </summary>
  private MailType m_MailType;//邮件类型
  private string m_MailContent;//邮件内容
  /// <summary>
  /// Set by RefreshMail. Once it is true, MailControl shows the cached body instead of requesting
  /// it again.
  /// </summary>
  private bool m_IsRequest;//是否已经请求邮件内容
  public enum MailType
  {
    Normal = 1,
    Pay = 2,
    System = 3,
    Friend = 4,
    DivorceByAgreement = 5,
    MarrySucceed = 6,
    MarryEscape = 7,
    Unknown = 8,
    Flower = 9,
    Divorce = 10





  }
  public MailInfo() { }
  /// <summary>
  /// Selecting a mail also clears its new flag; deselecting leaves that flag unchanged.
  /// </summary>
  public void SetSelect(bool isSelect)
  {
    m_IsSelect = isSelect;
    if (isSelect) m_IsNew = false;
  }
  /// <summary>
  /// Returns positions 0 to count - 1 in the attachment list, not item codes, e.g. three
  /// attachments give [0, 1, 2].
  /// </summary>
  public List<int> GetMailAttListKey()
  {
      List<int> intList = new List<int>();
      for (int i = 0; i < m_MailAttList.Count; i++)
      {
          intList.Add(i);
      }
      return intList;
  }
  public void ClearMailAttachment()
  {
    m_MailAttList.Clear();
  }
  public void AddMailAttachment(int itemcode, int count, int datelimit)
  {
    MailAttachment m_MailAtt = new MailAttachment();
    m_MailAtt.SetMailAttachmentInfo(itemcode, count, datelimit);
    m_MailAttList.Add(m_MailAtt);
  }
  public MailAttachment GetMailAttachmentInfo(int index)
  {
    return m_MailAttList[index];
  }
  public int GetMailAttachmentCnt()
  {
    return m_MailAttList.Count;
  }
  /// <summary>
  /// 添加资料数据
  /// </summary>
  /// <param name="mailid">id</param>
  /// <param name="sendernickname">发送者</param>
  /// <param name="title">标题</param>
  /// <param name="arriveDate">发送日期</param>
  /// <param name="hasAttachment">附件数</param>
  /// <param name="isRead">邮件状态 0 未读 1 已读</param>
  public void AddMail(int mailid, string sendernickname, string title, string arriveDate, int hasAttachment, byte isRead, bool isSelect)
  {
    m_Mailid = mailid;
    m_Title = title;
    m_Sender = sendernickname;
    m_Date = arriveDate;
    m_IsSelect = isSelect;

    // A hasAttachment of int.MaxValue means none, and any other value sets the flag; nothing here
    // sets it back to false. An unread mail counts as new unless it arrives already selected.
    if (hasAttachment != int.MaxValue) m_HasAttachment = true;
    if (isRead == 0)
    {
      m_IsNew = true;
      if (isSelect) m_IsNew = false;
    }

    
  }
  /// <summary>
  /// 刷新邮件内容
  /// </summary>
  /// <param name="mailContent">内容</param>
  public void RefreshMail(byte mailType, string mailContent)
  {
    // The byte is cast to MailType without a check, so values outside 1 to 10 are kept as they
    // are.
    m_MailType = (MailType)mailType;
    m_MailContent = mailContent;
    m_IsRequest = true;
  }
  /// <summary>
  /// 邮件类型
  /// </summary>
  public MailType M_MailType
  {
    get { return m_MailType; }
  }
  /// <summary>
  /// 邮件ID
  /// </summary>
  public int GetMailId()
  {
    return m_Mailid;
  }
  /// <summary>
  /// 是否已经请求邮件
  /// </summary>
  public bool M_IsRequest 
  {
    get { return m_IsRequest; }
  }
  /// <summary>
  /// 是否有附件
  /// </summary>
  public bool M_HasAttachment 
  {
    get { return m_HasAttachment; }
  }
  /// <summary>
  /// 设置附件
  /// </summary>
  public void SetMailAttachment()
  {
    // Clears only the attachment flag; the attachment list itself is kept.
    m_HasAttachment = false;
  }
  /// <summary>
  /// 是否是新邮件
  /// </summary>
  public bool M_IsNew {
    get { return m_IsNew; }
  }
  /// <summary>
  /// 是否是选中邮件
  /// </summary>
  public bool M_IsSelect
  {
    get { return m_IsSelect; }
  }
  /// <summary>
  /// 邮件标题
  /// </summary>
  public string M_Title
  {
    get { return m_Title; }
  }
  /// <summary>
  /// 邮件发送日期
  /// </summary>
  public string M_Date 
  {
    get { return m_Date; }
  }
  /// <summary>
  /// 邮件发送者
  /// </summary>
  public string M_Sender
  {
    get { return m_Sender; }
  }
  /// <summary>
  /// 邮件内容
  /// </summary>
  public string M_MailContent
  {
    get { return m_MailContent; }
  }

 
}

/// <summary>
/// 邮箱信息集合
/// </summary>


public class MailDataCollection : DataCollection<MailInfo,int>
{
  /// <summary>
  /// Auto-property holding the selected position in the key list. It starts at 0, and -1 means no
  /// selection.
  /// </summary>
  public override int selectIndex
  {
    get;
    set;
  }
}
public class MailAttachDataCollection : DataCollection<MailAttachment>
{

  private List<MailAttachment> _informations = new List<MailAttachment>();
  public override int count
  {
    get { return _informations.Count; }
  }

  /// <summary>
  /// Returns null for an index at or past count, while a negative index reaches the list and
  /// throws.
  /// </summary>
  public MailAttachment this[int index]
  {
    get { return count > index ? _informations[index] : null; }
  }

  public void UpdateInformation(int index, MailAttachment att)
  {
    // Replaces the entry at index; AddAttachment uses this to store merged counts.
    _informations[index] = att;
  }
  public void AddInformation(MailAttachment att)
  {
    _informations.Add(att);

  }
  public void Clear()
  {
    _informations.Clear();
  }
  public override MailAttachment GetDataValueAt(int index)
  {
    return count > index ? _informations[index] : null;
  }
}
