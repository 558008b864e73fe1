/*
 * Runs the achievement dialog. On start it asks for wardrobe and achievement info, and when the
 * info reply arrives it may open a preset achievement type straight away. The items array holds
 * four panels in ItemFlag order, and the type, back and collection handlers turn them on and off.
 * AchieveManager holds the shared state: selectedType picks the type, that type's achievementIDs
 * list is sorted, and its first entry decides whether the task or the collection panel opens. Back
 * navigation goes from an open panel to the type panel, and from there to the previous scene or to
 * closing the popup.
 */
using UnityEngine;

[RequireComponent(typeof(PopupClose))]
[AddComponentMenu("Dailog/Achieve")]

public class AchieveDialog : EventBehaviour {

    #region Define

    /// <summary>
    /// Used as indexes into items, so the inspector array must list at least these four objects in
    /// this order.
    /// </summary>
    private enum ItemFlag
    {
        TypePanel,
        TaskType,
        CollectionType,
        CollectionDialog,
    }

    private class AchieveData
    {
        public bool hideTypePanel;
        public PopupClose popupClose;
    }

    #endregion

    /// <summary>
    /// Compared against defalutTypeOpening; any other value makes the dialog open directly on that
    /// type.
    /// </summary>
    private const int INVALID_DEFAULT_TYPE = 255;

    private AchieveData _achieveData = new AchieveData();

    public GameObject[] items;
    public string[] extraFields;
    public GameObject[] extraItems;

    /// <summary>
    /// Read from the player detail on every access; nothing is cached.
    /// </summary>
    public int gold
    {
        get { return DataShortcut.GetMyDatail().M_GoldCash; }
    }

    public int diamond
    {
        get { return DataShortcut.GetMyDatail().M_DiamondCash; }
    }

    #region Get

    /// <summary>
    /// Fetched once and then cached in _achieveData; the RequireComponent attribute makes sure the
    /// component is present.
    /// </summary>
    PopupClose _popupClose
    {
        get 
        {
            if (_achieveData.popupClose == null)
            {
                _achieveData.popupClose = GetComponent<PopupClose>();
            }
            return _achieveData.popupClose;
        }
    }

    GameObject _typePanel
    {
        get { return items[(int)ItemFlag.TypePanel]; }
    }

    GameObject _taskType
    {
        get { return items[(int)ItemFlag.TaskType]; }
    }

    GameObject _collectionType
    {
        get { return items[(int)ItemFlag.CollectionType]; }
    }

    GameObject _collectionDialog
    {
        get { return items[(int)ItemFlag.CollectionDialog]; }
    }

    bool _hideTypePanel
    {
        get { return _achieveData.hideTypePanel; }
        set { _achieveData.hideTypePanel = value; }
    }

    #endregion

    void Start()
    {
        BackPackMessage.HOWardRobeReq();
        Singleton<AchieveManager>.instance.OnAchievementGetInfoReq();
        // Start only sets the flag; LateUpdate does the hiding once the frame's updates have run.
        _hideTypePanel = Singleton<AchieveManager>.instance.defalutTypeOpening != INVALID_DEFAULT_TYPE;
    }

    void LateUpdate()
    {
        // Runs once: the flag is cleared right after hiding, so OnBackClick can show the panel
        // again later.
        if (_hideTypePanel)
        {
            _typePanel.SetActive(false);
            _hideTypePanel = false;
        }
    }

    void OnDestroy()
    {
        // Resets the shared manager so the next dialog starts with empty data.
        Singleton<AchieveManager>.instance.Clear();
    }

    void OnAchieveTypeClick()
    {
        // With no achievements the click does nothing and the type panel stays open.
        if (Singleton<AchieveManager>.instance.achievementCount != 0)
        {
            // Puts completed achievements before open ones, then sorts by ascending ID; IDs 5
            // (open), 3 and 7 (completed) end up as 3, 7, 5.
            Singleton<AchieveManager>.instance[Singleton<AchieveManager>.instance.selectedType].achievementIDs.Sort(
                (x, y) =>
                {
                    AchieveManager.AchieveData xd = ((CollectionSingleton<AchieveManager, AchieveManager.AchieveData, int>)Singleton<AchieveManager>.instance)[x];
                    AchieveManager.AchieveData yd = ((CollectionSingleton<AchieveManager, AchieveManager.AchieveData, int>)Singleton<AchieveManager>.instance)[y];
                    if (xd.completed != yd.completed)
                    {
                        return xd.completed ? -1 : 1;
                    }
                    else
                    {
                        return System.Math.Sign(xd.ID - yd.ID);
                    }
                });

            // The first ID after sorting picks the panel, so if any achievement is completed, the
            // lowest-ID completed one decides the mode.
            int achievementID = Singleton<AchieveManager>.instance[Singleton<AchieveManager>.instance.selectedType].achievementIDs[0];

            // A mode other than these two opens no panel, but the type panel is still hidden
            // below.
            switch (((CollectionSingleton<AchieveInformationManager, AchieveInformationManager.AchieveInformation, int>)Singleton<AchieveInformationManager>.instance)[achievementID].mode)
            {
                case AchieveInformationManager.Mode.TaskType:
                    _taskType.SetActive(true);
                    break;
                case AchieveInformationManager.Mode.CollectionType:
                    _collectionType.SetActive(true);
                    break;
            }

            _typePanel.SetActive(false);
        }
    }

    void OnAchievementClick()
    {
        _collectionDialog.SetActive(true);
    }

    void OnCollectionDialogClose()
    {
        _collectionDialog.SetActive(false);
    }

    void OnAchieveRewardClick()
    {
        Singleton<AchieveManager>.instance.OnAchievementGetRewardReq();
    }

    void OnBackClick()
    {
        // Checks run from the innermost view outward: an open task or collection panel returns to
        // the type panel, and only when neither is open does the button leave the scene or close
        // the popup.
        if (_taskType.activeInHierarchy)
        {
            // Setting the grid's count to zero before hiding clears the list the closed panel was
            // showing.
            _taskType.GetComponentInChildren<UIResourceGrid>().resourceCount = 0;
            _taskType.SetActive(false);
            _typePanel.SetActive(true);
        }
        else if (_collectionType.activeInHierarchy)
        {
            _collectionType.GetComponentInChildren<UIResourceGrid>().resourceCount = 0;
            _collectionType.SetActive(false);
            _typePanel.SetActive(true);
        }
        else if (Singleton<SwitchSceneManager>.instance.GetCurState() == State.StateAchievement)
        {
            // In the achievement scene state the back button returns to the previous main scene
            // instead of closing the popup.
            Singleton<SwitchSceneManager>.instance.BackToLastMainScene();
        }
        else
        {
            _popupClose.Close();
        }
    }
    //ACK
    void OnHoWardrobeAck(Message message)
    {

    }

    void OnAchievementGetInfoAck(Message message)
    {
        // The manager must process the reply first, so that defalutTypeOpening and the achievement
        // lists are filled before a type is chosen.
        Singleton<AchieveManager>.instance.OnAchievementGetInfoAck(message);
        if (Singleton<AchieveManager>.instance.defalutTypeOpening != INVALID_DEFAULT_TYPE)
        {
            // Acts as a click on the default type; together with the LateUpdate hide, this skips
            // the type list.
            Singleton<AchieveManager>.instance.selectedType = Singleton<AchieveManager>.instance.defalutTypeOpening;
            OnAchieveTypeClick();
        }
    }

    void OnAchievementGetRewardAck(Message message)
    {
        Singleton<AchieveManager>.instance.OnAchievementGetRewardAck(message);
    }
}
