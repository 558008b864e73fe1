/// <summary>
/// Empty class; its parameterless constructor does nothing and it holds no state.
/// </summary>
public class BackpackData
{
	public BackpackData()
	{

	}
}
