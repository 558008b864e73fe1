using Common.Utility;
using UnityEngine;

public class FamilyTaskManager : CollectionSingleton<FamilyTaskManager, FamilyTaskManager.FamilyTaskInformation, int>
{
    protected override int indexerFieldID { get { return 1; } }

    /// <summary>
    /// Row of the task table. Fields are filled by position, so their order must match the table
    /// columns.
    /// </summary>
    public class FamilyTaskInformation
    {
        public int taskID;
        public byte difficulty;   //难度

        public byte tasktype;    //预留字段
        public byte paramtype;   //预留字段

        public ushort num;       //预留字段
        public byte weight;      //预留字段

        public byte taskType1;   //任务类型1
        public byte paramType1;  //任务参数类型一（比如任务类型1是战役 那么param1为战役副本的类型 是普通副本或者精英副本）
        public string num1;      //任务目标数量一

        public byte taskType2;   //任务类型2
        public byte paramType2;  //任务参数类型二
        public string num2;      //任务目标数量二

        public byte taskType3;   //任务类型3
        public byte paramType3;  //任务参数类型三
        public string num3;      //任务目标数量三

        public byte taskType4;   //任务类型4
        public byte paramType4;  //任务参数类型四
        public string num4;      //任务目标数量四

        public byte act;         //活跃度
        public byte contribute;  //贡献
        public int itemID;       //奖励物品
        public byte itemnum;     //物品数量
        public string desc;

    }
}
