/// <summary>
/// Login data holder whose Reset does nothing.
/// </summary>
public class LoginData : BaseData
{
		public void Reset ()
		{
		}
}
