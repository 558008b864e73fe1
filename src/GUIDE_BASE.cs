/// <summary>
/// Step ids run from 1 to 22; when none is returned, the step counts as 1.
/// </summary>
public enum GUIDE_BASE
{

		GUIDE_GET_STEP_ID_REQ,
//请求返回当前新手指导的状态 （定位到新手指导中断的步骤 1-22）

		GUIDE_GET_STEP_ID_ACK,
//返回当前玩家的的新手指导状态（不返回默认为1）

		GUIDE_GET_SET_ID_REQ,
//请求保存当前新手指导状态

		GUIDE_GET_SET_ID_ACK ,
}
