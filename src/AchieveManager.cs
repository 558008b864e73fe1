/*
 * Keeps the player's achievement records by ID and groups them into per-type summaries for the
 * achievement screens. A full info reply clears everything and re-parses the message. Each parsed
 * record goes through OnInformationHanlder, which fills its item slots from the achievement table
 * according to the player's gender and adds it to its type's ID list and counters. A reward reply
 * either swaps the claimed achievement for the next one of the same type or marks it received. It
 * then adjusts the counters, re-sorts task-mode lists and pays or announces the reward.
 * selectedType and selectedAchievementID, set from outside, drive the list, collection and
 * reward-request members.
 */
using System;
using System.Collections.Generic;

public class AchieveManager : CollectionSingleton<AchieveManager, AchieveManager.AchieveData, int>
{
    /// <summary>
    /// Stored as a raw byte in stateFlag so a message can pop the value straight into the record;
    /// the declaration order gives the byte values 0 to 3.
    /// </summary>
    public enum AchieveState : byte
    {
        Overdue,
        InProgress,
        Completed,
        Received
    }
    /// <summary>
    /// Per-player state for one achievement. Text and item lists come from
    /// AchieveInformationManager through ID, while parts and collections are filled in by
    /// OnInformationHanlder.
    /// </summary>
    public class AchieveData
    {
        public int ID;
        public int progress;
        public byte stateFlag;

        private int _collectionCount;

        /// <summary>
        /// Indexed by an item's part number (smallType % 100), so it holds at most one item ID per
        /// part.
        /// </summary>
        private int[] _parts = new int[23];
        /// <summary>
        /// Item IDs of the achievement in table order, padded with 0 up to six entries;
        /// collectionCount tells how many are real.
        /// </summary>
        private int[] _collections = new int[6];

        public AchieveState state
        {
            get
            {
                return (AchieveState)stateFlag;
            }
            set
            {
                stateFlag = (byte)value;
            }
        }

        public AchieveInformationManager.AchieveInformation achieveInformation
        {
            get
            {
                return Singleton<AchieveInformationManager>.instance[ID];
            }
        }
        public string condition
        {
            get
            {
                // Inserts progress as argument 0 of the table text, so a content of "Collect {0}"
                // with progress 2 reads "Collect 2"; empty when the ID is not in the table.
                return achieveInformation == null ? string.Empty : string.Format(achieveInformation.content, progress);
            }
        }
        public bool inProgress
        {
            get
            {
                return state == AchieveState.InProgress;
            }
        }
        public bool notInProgress
        {
            get
            {
                return state != AchieveState.InProgress;
            }
        }
        public bool completed
        {
            get
            {
                return state == AchieveState.Completed;
            }
        }
        public bool uncompleted
        {
            get
            {
                return state != AchieveState.Completed;
            }
        }
        public bool received
        {
            get
            {
                return state == AchieveState.Received;
            }
        }
        public bool unreceived
        {
            get
            {
                return state != AchieveState.Received;
            }
        }
        public int[] parts
        {
            get
            {
                return _parts;
            }
        }
        public int[] collections
        {
            get
            {
                return _collections;
            }
        }
        public int collectionCount
        {
            get
            {
                return _collectionCount;
            }
            set
            {
                _collectionCount = value;
            }
        }
        public float progressScale
        {
            get
            {
                // Fraction collected, e.g. progress 3 of collectionCount 6 gives 0.5; with no
                // items it reads as full (1) instead of dividing by zero.
                return _collectionCount == 0 ? 1f : progress * 1f / _collectionCount;
            }
        }
        public string progressText
        {
            get
            {
                // e.g. "3/6".
                return progress + "/" + _collectionCount;
            }
        }
        
        /// <summary>
        /// collection0 to collection5 expose each of the six slots as its own property; an unused
        /// slot reads 0.
        /// </summary>
        public int collection0
        {
            get
            {
                return _collections[0];
            }
        }
        public int collection1
        {
            get
            {
                return _collections[1];
            }
        }
        public int collection2
        {
            get
            {
                return _collections[2];
            }
        }
        public int collection3
        {
            get
            {
                return _collections[3];
            }
        }
        public int collection4
        {
            get
            {
                return _collections[4];
            }
        }
        public int collection5
        {
            get
            {
                return _collections[5];
            }
        }

        /// <summary>
        /// collectedN and uncollectedN report, per slot, whether the bag holds that slot's item
        /// permanently.
        /// </summary>
        public bool collected0
        {
            get
            {
                return IsCollected(0);
            }
        }
        public bool collected1
        {
            get
            {
                return IsCollected(1);
            }
        }
        public bool collected2
        {
            get
            {
                return IsCollected(2);
            }
        }
        public bool collected3
        {
            get
            {
                return IsCollected(3);
            }
        }
        public bool collected4
        {
            get
            {
                return IsCollected(4);
            }
        }
        public bool collected5
        {
            get
            {
                return IsCollected(5);
            }
        }

        public bool uncollected0
        {
            get
            {
                return !IsCollected(0);
            }
        }
        public bool uncollected1
        {
            get
            {
                return !IsCollected(1);
            }
        }
        public bool uncollected2
        {
            get
            {
                return !IsCollected(2);
            }
        }
        public bool uncollected3
        {
            get
            {
                return !IsCollected(3);
            }
        }
        public bool uncollected4
        {
            get
            {
                return !IsCollected(4);
            }
        }
        public bool uncollected5
        {
            get
            {
                return !IsCollected(5);
            }
        }

        /// <summary>
        /// A slot counts as collected only when the bag returns an entry for its item code with
        /// M_IsForever set; any other case reads as uncollected.
        /// </summary>
        private bool IsCollected(int index)
        {
            BagInformation bagInformation = DataShortcut.M_BagData.GetBagInfoByItemcode(collections[index]);
            return bagInformation != null && bagInformation.M_IsForever;
        }
    }
    /// <summary>
    /// Summary of one achievement type: the IDs shown in its list plus counters kept up by
    /// OnInformationHanlder and OnAchievementGetRewardAck.
    /// </summary>
    public class TypeInformation
    {
        public byte type;
        /// <summary>
        /// Achievements of this type whose state is Completed or Received.
        /// </summary>
        public int completedCount;
        /// <summary>
        /// Achievements of this type that are Completed but whose reward has not yet been taken.
        /// </summary>
        public int unreceivedCount;
        /// <summary>
        /// Holds only IDs that are tail entries or not yet received; received non-tail IDs are left
        /// out.
        /// </summary>
        public List<int> achievementIDs = new List<int>();

        public int achievementCount
        {
            get
            {
                if (achievementIDs.Count == 0) return 0;

                // The first listed achievement decides the mode for the whole type.
                AchieveInformationManager.AchieveInformation information = Singleton<AchieveInformationManager>.instance[achievementIDs[0]];
                if (information == null) return 0;

                int count = 0;
                switch (information.mode)
                {
                    // Task mode counts every ID the information manager lists for this type, so
                    // achievements dropped from achievementIDs still count toward the total.
                    case AchieveInformationManager.Mode.TaskType:
                        List<int> ID = Singleton<AchieveInformationManager>.instance[type];
                        count = ID == null ? 0 : ID.Count;
                        break;
                    // Collection mode counts only the IDs kept in this type's list.
                    case AchieveInformationManager.Mode.CollectionType:
                        count = achievementIDs.Count;
                        break;
                }

                // Any other mode yields 0.
                return count;
            }
        }
        public bool hasCompleted
        {
            get
            {
                // True while at least one reward of this type is waiting to be received.
                return unreceivedCount != 0;
            }
        }
        public float typeProgressScale
        {
            get
            {
                // e.g. 2 completed out of 8 gives 0.25; a type with no achievements reads as 1.
                return achievementCount == 0 ? 1f : completedCount * 1f / achievementCount;
            }
        }
        public string typeProgress
        {
            get
            {
                return completedCount + "/" + achievementCount;
            }
        }
    }

    const int major_protocol = 4300;

    /// <summary>
    /// Rebuilt from scratch on every full info reply; Clear empties it together with the base
    /// records.
    /// </summary>
    private Dictionary<byte, TypeInformation> _typeInformations = new Dictionary<byte, TypeInformation>();

    public byte selectedType;
    public byte defalutTypeOpening = byte.MaxValue;

    public int selectedAchievementID;

    protected override int indexerFieldID
    {
        get
        {
            return 1;
        }
    }

    /// <summary>
    /// Returns null for a type that has no achievement records.
    /// </summary>
    public TypeInformation this[byte type]
    {
        get
        {
            return _typeInformations.ContainsKey(type) ? _typeInformations[type] : null;
        }
    }

    public List<byte> types
    {
        get
        {
            // Returns a fresh copy, so callers can keep or change it without touching the
            // dictionary.
            return new List<byte>(_typeInformations.Keys);
        }
    }
    
    public int typeCount
    {
        get
        {
            return _typeInformations.Count;
        }
    }

    public override void Clear()
    {
        base.Clear();
        // This must be cleared along with the records because OnInformationHanlder only adds to
        // the type counters; re-parsing without it would double them.
        _typeInformations.Clear();
    }
    
    public List<int> achievements
    {
        get
        {
            // Returns the live ID list of the selected type, not a copy, or null when that type
            // has no records.
            return _typeInformations.ContainsKey(selectedType) ? _typeInformations[selectedType].achievementIDs : null;
        }
    }

    public int achievementCount
    {
        get
        {
            return _typeInformations.ContainsKey(selectedType) ? _typeInformations[selectedType].achievementIDs.Count : 0;
        }
    }

    public AchieveInformationManager.AchieveInformation selectedAchievement
    {
        get
        {
            return Singleton<AchieveInformationManager>.instance[selectedAchievementID];
        }
    }

    public List<int> collections
    {
        get
        {
            // Picks the male or female item list of the selected achievement by the player's
            // gender; null when selectedAchievementID is not in the table.
            return selectedAchievement != null ? (DataShortcut.GetMyDatail().M_Gender == Gender.Male ? selectedAchievement.maleItems : selectedAchievement.femaleItems) : null;
        }
    }

    public List<int> sixCollections
    {
        get
        {
            // Copies the list and pads it with 0 up to six entries, e.g. two items give [a, b, 0,
            // 0, 0, 0]. A selected achievement is required, because the copy is taken from
            // collections.
            List<int> list = new List<int>(collections);
            for (int i = list.Count; i != 6; i++)
            {
                list.Add(0);
            }

            return list;
        }
    }

    /// <summary>
    /// Called for each parsed record. It returns false and logs when the ID is not in the
    /// achievement table, leaving the type summaries untouched.
    /// </summary>
    protected override bool OnInformationHanlder(AchieveData information)
    {
        AchieveInformationManager.AchieveInformation achieveInformation = Singleton<AchieveInformationManager>.instance[information.ID];
        bool idExists = achieveInformation != null;
        if (idExists)
        {
            // The player's gender decides which item list fills the slots.
            List<int> itemIDs = DataShortcut.GetMyDatail().M_Gender == Gender.Male ? achieveInformation.maleItems : achieveInformation.femaleItems;
            List<int> finalTypes = new List<int>();
            for (int i = 0; i != itemIDs.Count; i++)
            {
                int itemID = itemIDs[i];

                ItemInformationManager.ItemInformation itemInformation = Singleton<ItemInformationManager>.instance[itemID];
                if (itemInformation != null)
                {
                    // The last two digits of smallType pick the part, and the first item for each
                    // part wins. For example, items with smallType 1203 and 2203 both map to part
                    // 3, and only the first is stored.
                    int finalType = itemInformation.smallType % 100;
                    if (!finalTypes.Contains(finalType))
                    {
                        information.parts[finalType] = itemID;
                        finalTypes.Add(finalType);
                    }
                }
                
                information.collections[i] = itemID;
            }

            // Zeroes the slots past the item list so unused ones read 0 whatever they held before.
            for (int i = itemIDs.Count; i != information.collections.Length; i++)
            {
                information.collections[i] = 0;
            }

            information.collectionCount = itemIDs.Count;

            byte type = achieveInformation.type;
            if (!_typeInformations.ContainsKey(type))
            {
                // Type summaries are created lazily on the first record of that type.
                _typeInformations[type] = new TypeInformation();
            }
            _typeInformations[type].type = type;
            // Tail entries stay listed even after their reward is received.
            if (achieveInformation.tail || (information.unreceived))
            {
                _typeInformations[type].achievementIDs.Add(information.ID);
            }
            if (information.completed)
            {
                // Completed means the reward is still waiting, so it counts as unreceived.
                _typeInformations[type].unreceivedCount += 1;
            }
            // Received entries also stay in completedCount, so claiming a reward later leaves it
            // unchanged.
            if (information.completed || information.received)
            {
                _typeInformations[type].completedCount += 1;
            }
        }
        else
        {
            LogManager.instance.DebugLogError("Achieve Error(4301): ID " + information.ID + " DONT EXIST");
        }
        return idExists;
    }

    /// <summary>
    /// All achievement requests share one major protocol number and differ by the ACHIEVEMENT_BASE
    /// minor code.
    /// </summary>
    private void SendMessage(ACHIEVEMENT_BASE minor_protocol, params object[] args)
    {
        ClientSocket.instance.SendMessage(major_protocol, (int)minor_protocol, args);
    }

    public void OnAchievementGetInfoReq()
    {
        SendMessage(ACHIEVEMENT_BASE.ACHIEVEMENT_GET_INFO_REQ);
    }

    public void OnAchievementGetRewardReq()
    {
        // Claims the reward of whatever selectedAchievementID holds at call time.
        SendMessage(ACHIEVEMENT_BASE.ACHIEVEMENT_GET_REWARD_REQ, selectedAchievementID);
    }

    public int OnAchievementGetInfoAck(Message message)
    {
        message.Clear();
        // Everything is cleared before parsing because the type counters only accumulate.
        Clear(); ParseMessage(message);
        return 0;
    }

    /// <summary>
    /// The reply holds a result code and, on success, the claimed ID and the next ID. For a
    /// same-type successor it also holds that successor's progress and state byte. Returns the
    /// result code.
    /// </summary>
    public int OnAchievementGetRewardAck(Message message)
    {
        message.Clear();
        int result = 0; message.Pop(ref result);
        // Results 1 to 3 select these keys, e.g. result 2 shows ACHIEVE_ERR_01; 4 and above only
        // log a warning.
        LanguageKey[] errorWord = new LanguageKey[] { LanguageKey.ACHIEVE_ERR_00, LanguageKey.ACHIEVE_ERR_01, LanguageKey.ACHIEVE_ERR_02 };
        if (result == 0)
        {
            int currentAchievementID = 0;
            int nextAchievementID = 0;
            message.Pop(ref currentAchievementID).Pop(ref nextAchievementID);
            if (_informations.ContainsKey(currentAchievementID))
            {
                AchieveInformationManager.AchieveInformation currentInfo = Singleton<AchieveInformationManager>.instance[currentAchievementID];

                byte type = currentInfo.type;
                
                AchieveInformationManager.AchieveInformation nextInfo = Singleton<AchieveInformationManager>.instance[nextAchievementID];
                // A same-type successor replaces the claimed achievement in the list.
                if (nextInfo != null && nextInfo.type == type)
                {
                    // A new record is built and the popped fields go into it. It then runs through
                    // OnInformationHanlder, so its slots, list entry and counters are set as for a
                    // record from a full reply.
                    _informations[nextAchievementID] = new AchieveData();
                    _informations[nextAchievementID].ID = nextAchievementID;
                    message.Pop(ref _informations[nextAchievementID].progress).Pop(ref _informations[nextAchievementID].stateFlag);

                    // The claimed ID leaves the list and its pending reward leaves
                    // unreceivedCount. completedCount keeps it, since Received still counts as
                    // completed.
                    _typeInformations[type].achievementIDs.Remove(currentAchievementID);
                    _typeInformations[type].unreceivedCount -= 1;

                    OnInformationHanlder(_informations[nextAchievementID]);
                }
                else
                {
                    // Without a same-type successor, the achievement stays listed but is marked
                    // Received.
                    _informations[currentAchievementID].state = AchieveState.Received;

                    _typeInformations[type].unreceivedCount -= 1;

                    // A successor of another type is not added, only logged.
                    if (nextInfo != null)
                    {
                        LogManager.instance.DebugLogError("Achievement Error(4303): TYPE MISMATCH");
                    }
                }

                // Task-mode lists put Completed entries first, then order by ascending ID. Every
                // listed ID must have a record in _informations for the comparer's lookups.
                if (currentInfo.mode == AchieveInformationManager.Mode.TaskType)
                {
                    _typeInformations[type].achievementIDs.Sort(delegate(int x, int y)
                    {
                        AchieveData xAchieveInfo = _informations[x];
                        AchieveData yAchieveInfo = _informations[y];
                        return xAchieveInfo.completed != yAchieveInfo.completed ? (xAchieveInfo.completed ? -1 : 1) : Math.Sign(xAchieveInfo.ID - yAchieveInfo.ID);
                    });
                }

                // Reward key 1 credits rewardValue through AddGoldCash and key 2 through
                // AddDiamondCash; other keys add nothing here.
                switch (currentInfo.rewardKey)
                {
                    case 1:
                        DataShortcut.GetMyDatail().AddGoldCash(currentInfo.rewardValue);
                        break;
                    case 2:
                        DataShortcut.GetMyDatail().AddDiamondCash(currentInfo.rewardValue);
                        break;
                }
                // Unless the key is 8, the key is looked up as an item ID and shown with the
                // amount, e.g. "<name>x10".
                if (currentInfo.rewardKey != 8)
                {
                    ItemInformationManager.ItemInformation itemInformation = Singleton<ItemInformationManager>.instance[currentInfo.rewardKey];
                    PromptDlg.getInstance.initSimple(itemInformation.itemName + "x" + currentInfo.rewardValue, -250f);
                }
            }
            else
            {
                LogManager.instance.DebugLogError("Achievement Error(4303): ID " + currentAchievementID + " DONT EXIST");
            }
        } 
        else if (result >= errorWord.Length + 1)
        {
            LogManager.instance.DebugLogWarning("Unhandled Protocol " + message.protocol + " result code: " + result);
        }
        else
        {
            PromptDlg.getInstance.initSimple(errorWord[result - 1], -250f);
        }

        return result;
    }
}
