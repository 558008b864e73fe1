/*
 * Log severity levels, valued by declaration order from Debug 0 to Error 3.
 */
namespace HTMLEngine
{
	public enum HtLogLevel
	{
		Debug,
		Info,
		Warning,
		Error,
	}
}
