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
	protected override int indexerFieldID
	{
		get { return 1;}
	}
}
