/*
 * Logging entry points for four levels; every body is empty, so calls do nothing.
 */
using UnityEngine;

public class LogManager: Singleton<LogManager>
{
		public void DebugLog(object message)
		{
		}
	
		public void DebugLogWarning(object message)
		{
		}
	
		public void DebugLogError(object message)
		{
		}
	
		public void DebugLogException(System.Exception exception)
		{
		}
}
