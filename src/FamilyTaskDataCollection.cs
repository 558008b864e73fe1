/*
 * Collection of per-task display rows whose State decides which task widgets show, and whose
 * counts come from FamilyData and the FamilyTaskManager table. FamilyData.SetTaskDataInfo is one
 * path that changes State, and the properties here then return new values on their next read.
 */
using UnityEngine;

public class FamilyTaskDataCollection : CollectionSingleton<FamilyTaskDataCollection, FamilyTaskDataCollection.FamilyTaskDataInfo, int>
{
    protected override int indexerFieldID { get { return 1; } }

    /// <summary>
    /// 家族数据结构
    /// </summary>
    public class FamilyTaskDataInfo
    {
        public int ID;                  //本次任务的id
        /// <summary>
        /// Captured once when the row is created, so later reads of finish counts use that
        /// FamilyData object.
        /// </summary>
        private FamilyData data = DataShortcut.M_FamilyData;
        public FamilyData.eTaskFlag State; //任务标志
        public string Content;          //文本
        public string Activity;         //活跃度
        public string Contribute;       //贡献度
        public string ItemCode;         //物品编码
        public string ItemNum;          //物品数量


        /// <summary>
        /// Init, Finish and Reward each turn on exactly one of the three alphas, and GetTextAlpha
        /// hides text only in the Reward state.
        /// </summary>
        public float InitAlpha
        {
            get
            {
                if (State == FamilyData.eTaskFlag.eTaskFlag_Init)
                    return 1;
                else
                    return 0;
            }
        }

        public float FinishAlpha
        {
            get
            {
                if (State == FamilyData.eTaskFlag.eTaskFlag_Finish)
                    return 1;
                else
                    return 0;
            }
        }

        public bool FinishActive
        {
            get
            {
                if (State == FamilyData.eTaskFlag.eTaskFlag_Finish)
                    return true;
                else
                    return false;
            }
        }

        public float RewardAlpha
        {
            get
            {
                if (State == FamilyData.eTaskFlag.eTaskFlag_Reward)
                    return 1;
                else
                    return 0;
            }
        }

        public float GetTextAlpha
        {
            get
            {
                if (State == FamilyData.eTaskFlag.eTaskFlag_Reward)
                    return 0;
                else
                    return 1;
            }
        }

        public string FinishCurCount
        {
            get
            {
                // Throws if FamilyData holds no finish count for this ID.
                return data.GetCurFinishCount(ID);
            }
        }

        public string FinishAllCount
        {
            get
            {
                // Produces the second half of a "done/target" pair, for example "/3" for a target
                // num of 3.
                return "/" + Singleton<FamilyTaskManager>.instance[ID].num.ToString();
            }
        }

        public Color FinishCurColor
        {
            get
            {
                // Green once the task is finished or rewarded, and red while it is still in its
                // initial state.
                if (State == FamilyData.eTaskFlag.eTaskFlag_Finish
                    || State == FamilyData.eTaskFlag.eTaskFlag_Reward)
                    return new Color(0, 0.5529412f, 0.05490196f);
                return Color.red;
            }
        }

    }

}
