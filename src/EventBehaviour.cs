using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Base of the behaviours that take server messages by name: each frame's message
/// (GameMainControl.message, handed over by GameMainControl.Update) goes to every active
/// EventBehaviour that has a method named after it, taking the Message. The names come from the
/// protocol number through ProtocolNames. A handler name may leave out the message's two-letter
/// group (MSG_LOGIN_ACK for GW_LOGIN_ACK), carry a leading MSG_, Msg_, On or Word_ (OnShBuyItemAck
/// for SH_BUYITEM_ACK, UpGrade_BADGEUPACK for BADGE_UP_ACK), and is compared without underscores
/// or case. Each handler reads the message from its start.
/// </summary>
public abstract class EventBehaviour : BaseView {

	private static Dictionary<Type, Dictionary<string, MethodInfo>> m_Handlers = new Dictionary<Type, Dictionary<string, MethodInfo>>();

	public static void HandleFrameMessage()
	{
		Message message = GameMainControl.message;
		if (message == null)
		{
			return;
		}
		List<string> keys = ProtocolNames.GetKeys(message.protocol);
		if (keys == null)
		{
			return;
		}
		foreach (EventBehaviour behaviour in FindObjectsOfType(typeof(EventBehaviour)))
		{
			Dictionary<string, MethodInfo> handlers = GetHandlers(behaviour.GetType());
			foreach (string key in keys)
			{
				MethodInfo handler;
				if (handlers.TryGetValue(key, out handler))
				{
					// Every behaviour gets the same Message instance. Clear rewinds reading to
					// offset 8, so each handler starts at the body.
					message.Clear();
					try
					{
						handler.Invoke(behaviour, new object[] { message });
					}
					catch (TargetInvocationException ex)
					{
						Singleton<LogManager>.instance.DebugLogException(ex.InnerException);
					}
					// A behaviour gets at most one handler per message: the first key that
					// matches, in ProtocolNames order.
					break;
				}
			}
		}
	}

	/// <summary>
	/// The key a handler name is compared by: without a leading Word_ prefix (mixed case), without
	/// underscores, in lower case and without a leading "msg" or "on".
	/// </summary>
	public static string HandlerKey(string name)
	{
		int underscore = name.IndexOf('_');
		// The prefix is dropped only when it has a lowercase letter, so an all-caps group like GW_
		// stays. For example, UpGrade_BADGEUPACK gives badgeupack, and MSG_LOGIN_ACK gives
		// loginack.
		if (underscore > 0 && name.Substring(0, underscore) != name.Substring(0, underscore).ToUpperInvariant())
		{
			name = name.Substring(underscore + 1);
		}
		string key = name.Replace("_", string.Empty).ToLowerInvariant();
		if (key.StartsWith("msg"))
		{
			return key.Substring(3);
		}
		return key.StartsWith("on") ? key.Substring(2) : key;
	}

	private static Dictionary<string, MethodInfo> GetHandlers(Type type)
	{
		// The cache is shared across calls and filled once per type.
		lock (m_Handlers)
		{
			Dictionary<string, MethodInfo> handlers;
			if (!m_Handlers.TryGetValue(type, out handlers))
			{
				handlers = new Dictionary<string, MethodInfo>();
				// Walks from the type up to, but not including, EventBehaviour. A derived class's
				// method wins over a base method with the same key.
				for (Type t = type; t != typeof(EventBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						ParameterInfo[] parameters = method.GetParameters();
						string key = HandlerKey(method.Name);
						if (parameters.Length == 1 && parameters[0].ParameterType == typeof(Message) && !handlers.ContainsKey(key))
						{
							handlers[key] = method;
						}
					}
				}
				m_Handlers[type] = handlers;
			}
			return handlers;
		}
	}
}
