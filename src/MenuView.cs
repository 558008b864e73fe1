/*
 * Holds the menu's badge widgets in parallel arrays indexed by (int)MenuType and updates them on
 * request. Awake raises MENU_VIEW_OPEN, passing itself, and OnDestroy raises MENU_VIEW_CLOSE;
 * these are the events MenuControl registers its view handling on. SetPointAndCount sets one slot
 * and records its count when that slot is flagged to add to the total. SetTotalCount then sums the
 * recorded counts onto slot 0.
 */
using UnityEngine;

public class MenuView : BaseView
{
    /// <summary>
    /// m_count is sized by this and HideAllRedPoint walks this many slots, so the serialized arrays
    /// need at least seven entries.
    /// </summary>
    const int ARRAYLENGTH = 7;

    [SerializeField]
    private GameObject m_ActivityNew;
    [HideInInspector]
    [SerializeField]
    private bool[] m_IsSendReq = new bool[ARRAYLENGTH];
    [HideInInspector]
    [SerializeField]
    private GameObject[] m_RedPoints = new GameObject[ARRAYLENGTH];
    [HideInInspector]
    [SerializeField]
    private UILabel[] m_RedCounts = new UILabel[ARRAYLENGTH];
    [HideInInspector]
    [SerializeField]
    private ButtonEftRound[] m_EftRound = new ButtonEftRound[ARRAYLENGTH];
    [HideInInspector]
    [SerializeField]
    private bool[] m_AddToTotal = new bool[ARRAYLENGTH];

    /// <summary>
    /// Per-slot counts that feed the total; a slot is written only when its M_AddToTotal flag is
    /// set, and otherwise keeps its previous value, initially 0.
    /// </summary>
    private int[] m_count = new int[ARRAYLENGTH];

    public bool[] M_IsSendReq
    {
        get
        {
            return m_IsSendReq;
        }
        set
        {
            m_IsSendReq = value;
        }
    }

    public GameObject[] M_RedPoint
    {
        get
        {
            return m_RedPoints;
        }
        set
        {
            m_RedPoints = value;
        }
    }

    public UILabel[] M_RedCounts
    {
        get
        {
            return m_RedCounts;
        }
        set
        {
            m_RedCounts = value;
        }
    }

    public ButtonEftRound[] M_EftRound
    {
        get
        {
            return m_EftRound;
        }
        set
        {
            m_EftRound = value;
        }
    }

    public bool[] M_AddToTotal
    {
        get
        {
            return m_AddToTotal;
        }
        set
        {
            m_AddToTotal = value;
        }
    }

    public GameObject M_ActivityNew
    {
        get
        {
            return m_ActivityNew;
        }
        set
        {
            m_ActivityNew = value;
        }
    }

    private void Awake()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.MENU_VIEW_OPEN, this);
    }

    private void OnDestroy()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.MENU_VIEW_CLOSE);
    }

    public void SetPointAndCount(int count, MenuType menuType)
    {
        
        int index = (int)menuType;
        bool isCount = count > 0;
        // Uses Unity's object null check: a slot without a red point is skipped entirely,
        // including its contribution to the total.
        if (!M_RedPoint[index])
            return;
        M_RedPoint[index].SetActive(isCount);

        if (M_RedCounts[index])
            M_RedCounts[index].text = isCount ? count.ToString() : string.Empty;

        if (M_EftRound[index])
            M_EftRound[index].enabled = isCount;

        // Example: mail 3 and gift 2, both flagged, leave m_count holding 3 and 2, so
        // SetTotalCount shows 5.
        if (M_AddToTotal[index])
            m_count[index] = count;
    }

    public void ActivityNewFlag(bool show)
    {
        m_ActivityNew.SetActive(show);
    }

    public void SetTotalCount()
    {
        // Slot 0 carries the total badge, and the sum also includes m_count[0] itself.
        int index = 0;
        if (!M_RedPoint[index])
            return;
        int count = 0;
        for (int i = 0; i < m_count.Length; i++)
        {
            count += m_count[i];
        }
        M_RedCounts[index].text = count > 0 ? count.ToString() : string.Empty;
        M_RedPoint[index].SetActive(count > 0);
    }

    public void HideAllRedPoint()
    {
        // Clears the visuals only; m_count keeps its values, so a later SetTotalCount shows them
        // again.
        for (int i = 0; i < ARRAYLENGTH; i++)
        {
            if (M_RedPoint[i])
                M_RedPoint[i].SetActive(false);

            if (M_RedCounts[i])
                M_RedCounts[i].text = string.Empty;

            if (M_EftRound[i])
                M_EftRound[i].enabled = false;
        }
    }
}
