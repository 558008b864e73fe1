using System;

/// <summary>
/// Column indices of a task table row, from TaskId at 0 to Desc at 27.
/// </summary>
public enum TableTaskInfo
{
    TaskId = 0,             //任务ID
    Type,                   //任务类型
    TaskName,               //任务名
    PreId,                  //前置任务id
    Level,                  //开启的等级
    StoryType,              //任务对话起始点
    /// <summary>
    /// There are five condition groups of three columns each, so TaskType1 is column 6 and Num5 is
    /// column 20.
    /// </summary>
    TaskType1,              //任务类型1
    ParamType1,             //参数类型1
    Num1,                   //参数值1
    TaskType2,              //任务类型2
    ParamType2,             //参数类型2
    Num2,                   //参数值2
    TaskType3,              //任务类型3
    ParamType3,             //参数类型3
    Num3,                   //参数值3
    TaskType4,              //任务类型4
    ParamType4,             //参数类型4
    Num4,                   //参数值4
    TaskType5,              //任务类型5
    ParamType5,             //参数类型5
    Num5,                   //参数值5
    Destination,            //任务目的地
    /// <summary>
    /// The reward columns begin at 22.
    /// </summary>
    Gold,                   //奖励金币
    Diamond,                //奖励钻石
    Charm,                  //奖励魅力
    Exp,                    //奖励经验
    RewardKey,              //奖励物品编号
    Desc,                   //任务描述
};
