/*
 * Holds the badge table rows keyed by badge id and builds two kinds of per-style state from them:
 * ordered id lists for display (types, with a load-time copy in typeSave) and five-slot bonus
 * totals (badgeLandList). OnInformationHanlder sorts rows into the lists as they load.
 * initBadgeCsv then reorders the lists and rebuilds the totals from the owned ids held by
 * BadgeSystemManager. RefreshBadgeInfoForAll updates the selected style's list and totals when one
 * badge replaces another, and the string properties format totals summed over all styles.
 * selectTypeID picks the style that the selection properties and RefreshBadgeInfoForAll act on.
 */
using System.Collections.Generic;
using UnityEngine;

public class BadgeCSVData : CollectionSingleton<BadgeCSVData, BadgeCSVInfo, int> {
    #region member

    public bool isInitOnce = true;//第一次
    /// <summary>
    /// Five bonus slots per style id. Slots 0 and 1 come from attribute types 1 and 2, slot 2 from
    /// type 5, slot 3 from type 4, and slot 4 from each counted badge's star value; other types add
    /// only to slot 4.
    /// </summary>
    public Dictionary<int, List<int>> badgeLandList = new Dictionary<int, List<int>>();
    /// <summary>
    /// setBadgeOrderLayout walks styles 1 to stylenum.
    /// </summary>
    private int stylenum = 3; //3个装饰标签
    public int selectTypeID = 1; //默认选中的装饰风格id=1

    /// <summary>
    /// 根据装饰风格来分类获得装饰风格的种类id (1,2,3)
    /// 1:固定style
    /// </summary>
    public Dictionary<int, List<int>> types = new Dictionary<int, List<int>>();
    /// <summary>
    /// A copy of types as first loaded. changeSDKAcccountRefreash rebuilds types from it with fresh
    /// lists, so edits to types never reach it.
    /// </summary>
    public Dictionary<int, List<int>> typeSave = new Dictionary<int, List<int>>();
    #endregion

    #region property
    public string badgegoldCoin {
        get {
            // Shows slot 0 summed over every style, not only the selected one. For example, style
            // 1 at 10 and style 3 at 5 give "+15". The count check guards the index into the
            // totals.
            int gold = badgeSelectList.Count < 1 ? 0 : badgeAllAttributeValue[0];
            return "+" + gold.ToString();
        }
    }
    public string badgeExpValue {
        get {
            int exp = badgeSelectList.Count < 2 ? 0 : badgeAllAttributeValue[1];
            return "+" + exp.ToString();
        }
    }

    public string badgeHeartValueget {
        get {
            int heart = badgeSelectList.Count < 3 ? 0 : badgeAllAttributeValue[2];
            return "+" + heart.ToString();
        }
    }

    public string badgeWishValueget {
        get {
            int wish = badgeSelectList.Count < 4 ? 0 : badgeAllAttributeValue[3];
            // Slot 3 is shown with a minus sign and a percent, so a total of 8 gives "-8%".
            return "-" + wish.ToString()+"%";
        }
    }

    public string badgeStarFashion {
        get {
            int star = badgeSelectList.Count < 5 ? 0 : badgeAllAttributeValue[4];
            return "+" + star.ToString();
        }
    }

    public List<int> badgeSelectList {
        get {
            // Reading this inserts a zeroed five-slot row for selectTypeID when none exists, so
            // later code can index that row directly.
            if (!badgeLandList.ContainsKey(selectTypeID)) {
                badgeLandList[selectTypeID] = new List<int>();
                for (int i = 0; i < 5; i++) {
                    badgeLandList[selectTypeID].Add(0);
                }
            }
            return badgeLandList[selectTypeID];
        }
    }

    /// <summary>
    /// 获得已经装备并且已经激活的装饰的增益的总值
    /// </summary>
    public List<int> badgeAllAttributeValue {
        get {
            List<int> attributeValues = new List<int>();
            // The result is sized by style 1's row, so style 1 must already be in badgeLandList or
            // the lookup throws. Rows are added slot by slot, so [2,0,0,0,1] and [3,1,0,0,0] give
            // [5,1,0,0,1].
            for (int i = 0; i < badgeLandList[1].Count; i++) {
                attributeValues.Add(0);
            }
            foreach (int typeId in badgeLandList.Keys) {
                for (int i = 0; i < badgeLandList[typeId].Count; i++) {
                    attributeValues[i] += badgeLandList[typeId][i];
                }
            }

            return attributeValues;
        }
    }
    public List<int> selectedBadgeIds
    {
        get
        {
            // Prefers the ordered CSV list for the selected style. When that list is missing or
            // empty, it falls back to the manager's owned ids, and then to a new empty list. In
            // the first two cases the stored list object itself is returned, so writes through it
            // change that list.
            if (types.ContainsKey(selectTypeID))
            {
                if (types[selectTypeID].Count != 0)
                {
                   return types[selectTypeID];
                }
            }
            return Singleton<BadgeSystemManager>.instance.BadgeTypes.ContainsKey(selectTypeID) ? Singleton<BadgeSystemManager>.instance.BadgeTypes[selectTypeID] : new List<int>();
           

        }
    }
    public int badgenum {
        get { return selectedBadgeIds.Count; }
        set {
            // The count follows the selected list, so an assigned value is not stored.
        }
    }
    #endregion

    #region function
    public void changeSDKAcccountRefreash() {
        // BadgeGetLoginAck calls this before the manager handles the login reply. It restores
        // types from the saved load-time lists and sets isInitOnce again, so RefreashBadgeLists
        // runs on the next layout.
        types.Clear();
        foreach (int key in typeSave.Keys) {
            List<int> list = new List<int>(typeSave[key]);
            types.Add(key, list);
        }
        isInitOnce = true;
    }
    protected override int indexerFieldID
    {
        get { return 1; }
    }

    protected override bool OnInformationHanlder(BadgeCSVInfo information) {
        information.ToLogString();
        // Each loaded row is listed under its quality level, which serves as the style key. Level
        // 1 rows are listed only when badgeInitJust is 1. A row without item data has level 0 and
        // is listed, under key 0, only with that same flag.
        if (information.badgeInitJust == 1 || information.getbadgeQualityLevel > 1)
        {
            if (!types.ContainsKey(information.getbadgeQualityLevel))
            {
                types[information.getbadgeQualityLevel] = new List<int>();
            }

            //保存 就是把每种类型的徽章id都存在列表里
            if (!typeSave.ContainsKey(information.getbadgeQualityLevel))
            {
                typeSave[information.getbadgeQualityLevel] = new List<int>();
            }
            types[information.getbadgeQualityLevel].Add(information.BadgeId);
            typeSave[information.getbadgeQualityLevel].Add(information.BadgeId);
        }
        return base.OnInformationHanlder(information);
    }

    /// <summary>
    /// 刷新属性值
    /// </summary>
    /// <param name="id0">旧的徽章Id</param>
    /// <param name="id1">新的徽章Id</param>
    public void RefreshBadgeInfoForAll(int id0, int id1)
    {
        // When the ids differ, id1 takes id0's place in the selected list, and id0's bonus leaves
        // the selected style's row before id1's goes in. Nothing changes if id0 is not in the
        // list. Equal ids only add id1's bonus and leave the list alone.
        bool flag = id0 != id1 ? true : false;
        if (flag)
        {
          //当前维护状态的徽章id包含然后更新
            if (selectedBadgeIds.Contains(id0))
            {
                int index = selectedBadgeIds.IndexOf(id0);
                // Modifies in place whichever stored list selectedBadgeIds returned, the CSV list
                // in types or the manager's list.
                selectedBadgeIds[index] = id1;

                //更新属性值
                int typeIndex = this[id1].badgeAttributeType;
                int oldTypeIndex = this[id0].badgeAttributeType;
                // For example, replacing a type 2 badge of value 3 with a type 2 badge of value 5
                // raises slot 1 by 2, and slot 4 changes by the difference of their star values.
                // The selected style's row must already exist.
                if (oldTypeIndex < 3 && oldTypeIndex > 0)
                {
                    badgeLandList[selectTypeID][oldTypeIndex - 1] -= this[id0].changeValue;
                }
                else if (oldTypeIndex == 5)
                {
                    badgeLandList[selectTypeID][2] -= this[id0].changeValue;
                }
                else if (oldTypeIndex == 4)
                {
                    badgeLandList[selectTypeID][3] -= this[id0].changeValue;
                }

                badgeLandList[selectTypeID][4] -= this[id0].starFashion;

                if (typeIndex < 3 && typeIndex > 0)
                {
                    badgeLandList[selectTypeID][typeIndex - 1] += this[id1].changeValue;
                }
                else if (typeIndex == 5)
                {
                    badgeLandList[selectTypeID][2] += this[id1].changeValue;
                }
                else if (typeIndex == 4)
                {
                    badgeLandList[selectTypeID][3] += this[id1].changeValue;
                }

                badgeLandList[selectTypeID][4] += this[id1].starFashion;

            }
        }
        else
        {

            // Uses the same slot mapping as refreshBadgeUpgrate but skips its badgestate check.
            int typeIndex = this[id1].badgeAttributeType;
            if (typeIndex < 3 && typeIndex > 0)
            {
                badgeLandList[selectTypeID][typeIndex - 1] += this[id1].changeValue;
            }
            else if (typeIndex == 5)
            {
                badgeLandList[selectTypeID][2] += this[id1].changeValue;
            }
            else if (typeIndex == 4)
            {
                badgeLandList[selectTypeID][3] += this[id1].changeValue;
            }


            badgeLandList[selectTypeID][4] += this[id1].starFashion;
        }
    }
    
    /// <summary>
    /// 刷新所有装饰风格的加成值
    /// </summary>
    public void refreshAttributeValue()
    {
        // Totals are rebuilt from empty, so repeated calls do not count a badge twice.
        badgeLandList.Clear();

        for (int i = 1; i <= 3; i++) {
            // Only styles 1 to 3 are totalled. A style whose manager list exists but is empty gets
            // no row here.
            if (Singleton<BadgeSystemManager>.instance.BadgeTypes.ContainsKey(i)) {
                List<int> idList = Singleton<BadgeSystemManager>.instance.BadgeTypes[i];
                foreach (int id in idList) {
                    refreshBadgeUpgrate(id, i);
                }
            } else {
                // Stores an empty list for the missing style only, so the lists of the other
                // styles are kept.
                Singleton<BadgeSystemManager>.instance.BadgeTypes[i] = new List<int>();
                badgeLandList[i] = new List<int>();
                for (int j = 0; j < 5; j++) {
                    badgeLandList[i].Add(0);
                }
            }
        }
    }
    /// <summary>
    /// 更新加成值
    /// </summary>
    /// <param name="Id">更新的装饰id</param>
    /// <param name="selectTypeID">装饰更新的装饰风格id</param>
    public void refreshBadgeUpgrate(int Id, int selectTypeID) {
        // Unknown ids are logged and skipped. The parameter selectTypeID hides the field of that
        // name, so the row updated is the one passed in, not the current selection.
        if (!_informations.ContainsKey(Id)) {
            Singleton<LogManager>.instance.DebugLogError("this Id isnot exist!--->" + Id);
            return;
        }
        int typeIndex = this[Id].badgeAttributeType;
        // A type of 0 is only logged; the badge still adds its star value below.
        if (typeIndex == 0) {
            Singleton<LogManager>.instance.DebugLogError(Id + "badgeAttributeType=0");
        }
        if (!badgeLandList.ContainsKey(selectTypeID)) {
            badgeLandList[selectTypeID] = new List<int>();
            for (int i = 0; i < 5; i++) {
                badgeLandList[selectTypeID].Add(0);
            }
        }
        
        // 只有状态小于2(可使用/已使用)的装饰才叠加增益
        if (this[Id].badgestate < 2)
        {
            if (typeIndex < 3 && typeIndex > 0)
            {
                badgeLandList[selectTypeID][typeIndex - 1] += this[Id].changeValue;
            }
            else if (typeIndex == 5)
            {
                badgeLandList[selectTypeID][2] += this[Id].changeValue;
            }
            else if (typeIndex == 4)
            {
                badgeLandList[selectTypeID][3] += this[Id].changeValue;
            }

            badgeLandList[selectTypeID][4] += this[Id].starFashion;//每加载增值就加上star值

        }

    }

    
    public void setBadgeOrderLayout()
    {

        // count is the number of loaded rows, so an empty table leaves every list unordered.
        if (count == 0) {
            return;
        }
        for (int i = 1; i <= stylenum; i++)
        {
            RefreashBadgeLists(i);
            MakeBadgeOrder(i);

        }


    }

    public void RefreashBadgeLists(int selectIndex)
    {
        // Runs only while isInitOnce is true; changeSDKAcccountRefreash sets it back to true.
        if (!isInitOnce) {
            return;
        }
        List<int> orderList = new List<int>();
        // A style the manager has no list for gets an empty one, and its CSV list is left as it
        // is.
        if (!Singleton<BadgeSystemManager>.instance.BadgeTypes.ContainsKey(selectIndex))
        {
            Singleton<BadgeSystemManager>.instance.BadgeTypes[selectIndex] = new List<int>();
            return;
        }
        else {
            orderList = Singleton<BadgeSystemManager>.instance.BadgeTypes[selectIndex];
        }
        if (!types.ContainsKey(selectIndex))
        {
            types[selectIndex] = new List<int>();
        }
       

        List<int> MoveListInterator = new List<int>();
        // Iterates a copy because entries of types[selectIndex] are replaced inside the loop. Each
        // listed badge with a head position above 0 is replaced by an owned badge at the same
        // position that lies later in its upgrade chain. For example, listed 101 with chain 101 →
        // 102 → 0 and owned 102 at the same position puts 102 in 101's place.
        foreach (int id1 in new List<int>(types[selectIndex])) {
           foreach (int index in orderList)
           {
               Singleton<LogManager>.instance.DebugLog("index:_" + index + "_" + this[index].headShowPos + "_" + this[id1].headShowPos);
               if (this[id1].headShowPos <= 0 || index == id1)
               {
                   continue;
               }
               else if (this[index].headShowPos == this[id1].headShowPos && isBadgeCsvListTopLevel(index, id1))//同一个位置并且等级小的老的装饰替换新的
               {
                   int indexListCopy = types[selectIndex].IndexOf(id1);
                   types[selectIndex][indexListCopy] = index;
               }
               else
               {
                   bool isContaineTypes = types[selectIndex].Contains(index);
                   if (!isContaineTypes && this[index].badgeInitJust != 1)
                   {
                   }
               }
           }
        }
        if (MoveListInterator.Count > 0)
        {
            foreach (int ix in MoveListInterator) {
                types[selectIndex].Add(ix);
            }
        }
    }

    /// <summary>
    /// 在同一个星座中的装扮是否是顶端等级的装扮是的话那么其他的则不予显示
    /// </summary>
    /// <param name="index">循环出来的装扮</param>
    /// <param name="id">初始放进来的装扮</param>
    /// <returns></returns>
    public bool isBadgeCsvListTopLevel(int index, int id) {
        // A badge with badgeInitJust 1 never counts as a higher tier.
        if (this[index].badgeInitJust == 1) {
            return false;
        }
        int ids = id;
        bool isTopLevel = false;
        List<int> listIds = new List<int>();
        // Follows updateBadgeId from id, collecting id and every later tier. The chain must end at
        // 0 for the loop to stop, and every id on it must be a loaded row.
        do {
            listIds.Add(ids);
            ids = this[ids].updateBadgeId;
        } while (ids!=0);

        isTopLevel = listIds.Contains(index);//index id是否是同一系列的Boolean 值 
        return isTopLevel;
    }

    public void MakeBadgeOrder(int selectIndex) {
        List<BadgeCSVInfo> orderList = new List<BadgeCSVInfo>();
        if (!types.ContainsKey(selectIndex)) {
            return;
        }
        foreach (int id in types[selectIndex]) {
            orderList.Add(this[id]);
        }
        // The sort goes by state, then BadgeOrder, then id, so a usable badge (state 0) comes
        // before one not obtained (state 3).
        orderList.Sort(new ListCompare());

        // The stored list is replaced by a new one, so lists taken earlier from selectedBadgeIds
        // keep the old order.
        types[selectIndex] = new List<int>();
        foreach (BadgeCSVInfo badge in orderList)
        {
            types[selectIndex].Add(badge.BadgeId);
        }

    }


    /// <summary>
    /// 初始加载徽章csv
    /// </summary>
    public void initBadgeCsv() {
        // Lists are reordered before the totals are rebuilt. Both steps read
        // BadgeSystemManager.BadgeTypes and give missing styles 1 to 3 empty lists.
        setBadgeOrderLayout();
        refreshAttributeValue();
    }
    #endregion
}
