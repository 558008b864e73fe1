/// <summary>
/// None is 0.
/// </summary>
public enum TipsStyle
{
	None,	
    Btn,  //砸奖品的Tips
    Avatar, 
    BtnRed, //装备按钮(红)

}
