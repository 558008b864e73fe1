public class DirectInfo
{
	//索引
	public int index;
	//类型
	public int directType;
	//参数1
	public string param;
	//参数2
	public string param2;
}
/// <summary>
/// Table keyed by the field at index 1.
/// </summary>
public class DirectModel:CollectionSingleton<DirectModel, DirectInfo, int>
{
	/// <summary>
	/// Values of DirectInfo.directType: 2 is an avatar motion (see RoomUserDetail.GetDirectId).
	/// </summary>
	public static class DirectType
	{
		public const int Avatar = 2;
	}

	protected override int indexerFieldID
	{
		get { return 1;}
	}
}
