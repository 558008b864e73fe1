/*
 * Groups reward rows by their rewardkey and turns one group into item code and count pairs for a
 * given gender. AllInformationHanlder walks the loaded rows and appends each to rewardSimple under
 * its rewardkey, creating the list on first sight. GetItemCodeByID then reads that map, so the
 * handler must have run before any lookup.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using LanlaLix;

public class RewardSimpleCSVModel : CollectionSingleton<RewardSimpleCSVModel, RewardSimpleCSVNode, int>
{
    public class RewardNode
    {
        public int itemCode;

        public int itemCount;
    }

    public Dictionary<int, List<RewardSimpleCSVNode>> rewardSimple = new Dictionary<int, List<RewardSimpleCSVNode>>();

    protected override int indexerFieldID
    {
        get
        {
            return 1;
        }
    }

    protected override void AllInformationHanlder()
    {
        // Reads _informations at 1 through Count inclusive, so rows must sit at those indices;
        // e.g. three rows are read at 1, 2 and 3.
        for (int i = 1; i <= this._informations.Count; i++)
        {
            int num = this._informations[i].rewardkey;
            // Rows sharing a rewardkey, e.g. two rows with key 5, end up in one list in loop
            // order.
            if (this.rewardSimple.ContainsKey(num))
            {
                this.rewardSimple[num].Add(this._informations[i]);
            }
            else
            {
                List<RewardSimpleCSVNode> list = new List<RewardSimpleCSVNode>();
                list.Add(this._informations[i]);
                this.rewardSimple.Add(num, list);
            }
        }
    }

    public List<RewardSimpleCSVModel.RewardNode> GetItemCodeByID(int id, Gender sex)
    {
        List<RewardSimpleCSVModel.RewardNode> list = new List<RewardSimpleCSVModel.RewardNode>();
        // The id is a rewardkey, not a row id; an id with no group makes this indexer throw
        // KeyNotFoundException.
        List<RewardSimpleCSVNode> list2 = this.rewardSimple[id];
        for (int i = 0; i < list2.Count; i++)
        {
            RewardSimpleCSVModel.RewardNode rewardNode = new RewardSimpleCSVModel.RewardNode();
            RewardSimpleCSVNode rewardSimpleCSVNode = list2[i];
            // Any value other than Male takes the female columns.
            if (sex == Gender.Male)
            {
                // int.Parse throws FormatException when the item text is not an integer, including
                // the default empty string.
                rewardNode.itemCode = int.Parse(rewardSimpleCSVNode.item_m);
                rewardNode.itemCount = rewardSimpleCSVNode.number_m;
            }
            else
            {
                rewardNode.itemCode = int.Parse(rewardSimpleCSVNode.item_f);
                rewardNode.itemCount = rewardSimpleCSVNode.number_f;
            }
            list.Add(rewardNode);
        }
        return list;
    }
}
