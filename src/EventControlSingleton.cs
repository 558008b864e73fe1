/*
 * The same keyed-delegate registry as EventControl, built on Singleton instead of a MonoBehaviour,
 * so it needs no Awake, and it adds Clear to drop every handler. The Singleton type argument is
 * EventControlSingleton<T1, T2> itself rather than T1.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

	public class EventControlSingleton<T1,T2> : Singleton<EventControlSingleton<T1, T2>>, ICollectionSingleton
		where T1 : EventControlSingleton<T1, T2>
	{
		private Dictionary<T2, EventHandler> _eventHandlers = new Dictionary<T2, EventHandler>();

		#region public methods
		
		/// <summary>
		/// Removes the handlers for every flag at once.
		/// </summary>
		public void Clear()
		{
			_eventHandlers.Clear();
		}
		
		public void AddEventHandler(object flag, EventHandler eventHandler)
		{
			// A non-T2 flag goes through Convert.ChangeType, as in EventControl.
			T2 key = flag is T2 ? (T2)flag : (T2)Convert.ChangeType(flag, typeof(T2));
			if(_eventHandlers.ContainsKey(key))
			{
				var invocationList = _eventHandlers[key].GetInvocationList();
				// Duplicate registrations are skipped, so a handler runs once per trigger.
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
					// The key is deleted once its delegate becomes null.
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
			// The subclass hook runs first, then the handlers with the same args.
			OnEventTrigger(key, args);
			
			if(_eventHandlers.ContainsKey(key))
			{
				_eventHandlers[key](args);
			}
		}
		
		//protected stuff
		protected virtual void OnEventTrigger(T2 eventFlag, params object[] args)
		{
		}
		
		#endregion
	}
