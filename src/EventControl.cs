/*
 * Event hub on a MonoBehaviour: the subclass T1 stores itself as the static instance in Awake, and
 * callers then add, remove and trigger delegates keyed by a T2 flag. Each method converts the
 * object flag to T2 the same way, and TriggerEvent runs the OnEventTrigger hook before any
 * registered handler. instance is null until some T1 has awakened.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class EventControl<T1, T2> : MonoBehaviour where T1 : EventControl<T1, T2>
{
	private static T1 _instance;
	
	private Dictionary<T2, EventHandler> _eventHandlers = new Dictionary<T2, EventHandler>();
	
	public static T1 instance
	{
		get { return _instance; }
	}
	
	private void Awake()
	{
		// A T1 that awakens later overwrites the earlier instance.
		_instance = this as T1;
		OnAwake();
	}
	
	public virtual void OnAwake()
	{
	}
	
	public void AddEventHanlder(object flag, EventHandler eventHandler)
	{
		// A flag of another type goes through Convert.ChangeType, e.g. an enum value to an int
		// key; a flag that can't be converted throws.
		T2 key = flag is T2 ? (T2)flag : (T2)Convert.ChangeType(flag, typeof(T2));
		if(_eventHandlers.ContainsKey(key))
		{
			var invocationList = _eventHandlers[key].GetInvocationList();
			// Adding a handler that is already registered for the key does nothing.
			if(!invocationList.Contains(eventHandler))
				_eventHandlers[key] += eventHandler;
		}
		else
		{
			_eventHandlers.Add(key, eventHandler);
		}
	}
	
	public void RemoveEventHandler(object flag, EventHandler eventHandler)
	{
		T2 key = flag is T2 ? (T2)flag : (T2)Convert.ChangeType(flag, typeof(T2));
		if(_eventHandlers.ContainsKey(key))
		{
			var invocationList = _eventHandlers[key].GetInvocationList();
			if(invocationList.Contains(eventHandler))
			{
				_eventHandlers[key] -= eventHandler;
				// -= leaves null once the last handler is gone, and the key is then removed so
				// TriggerEvent finds nothing.
				if(_eventHandlers[key] == null || invocationList.Length == 0)
				{
					_eventHandlers.Remove(key);
				}
			}
		}
	}
	
	public void TriggerEvent(object flag, params object[] args)
	{
		T2 key = flag is T2 ? (T2)flag : (T2)Convert.ChangeType(flag, typeof(T2));
		// The hook runs even when no handler is registered.
		OnEventTrigger(key, args);
		
		if(_eventHandlers.ContainsKey(key))
		{
			_eventHandlers[key](args);
		}
	}
	
	protected virtual void OnEventTrigger(T2 eventFlag, params object[] args)
	{
	}
}
