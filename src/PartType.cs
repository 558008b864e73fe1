/// <summary>
/// Values follow declaration order from Bone at 0.
/// </summary>
public enum PartType
{
    Bone,     //骨骼
    Appendent,  //附属品
    Other,  //其它
	
	
};
