using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Protocol number to message names, for EventBehaviour's hand-off by name. The names are the
/// members of each *_BASE enum, numbered from its major (the Major member of the same name); of
/// each set MajorProtocol names (its member X, the enum XProtocol); and the ProtocolConst names
/// without RESP_ and MSG_. For each protocol the keys to look up come in order: the whole names
/// first, then the names without their two-letter group (GW_, XG_, RM_, ...).
/// </summary>
public static class ProtocolNames
{
	private static Dictionary<int, List<string>> m_Keys;

	public static List<string> GetKeys(int protocol)
	{
		if (m_Keys == null)
		{
			m_Keys = Build();
		}
		List<string> keys;
		return m_Keys.TryGetValue(protocol, out keys) ? keys : null;
	}

	private static Dictionary<int, List<string>> Build()
	{
		Dictionary<int, List<string>> names = new Dictionary<int, List<string>>();
		Dictionary<string, Type> enums = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
		Type[] types;
		try
		{
			types = typeof(Major).Assembly.GetTypes();
		}
		catch (ReflectionTypeLoadException ex)
		{
			types = ex.Types;
		}
		foreach (Type type in types)
		{
			if (type != null && type.IsEnum && type.Namespace == null)
			{
				enums[type.Name] = type;
			}
		}
		AddSets(names, enums, typeof(Major), string.Empty);
		AddSets(names, enums, typeof(MajorProtocol), "Protocol");
		foreach (FieldInfo field in typeof(ProtocolConst).GetFields(BindingFlags.Public | BindingFlags.Static))
		{
			string name = field.Name.StartsWith("RESP_") ? field.Name.Substring(5) : field.Name;
			Add(names, (int)field.GetValue(null), name.StartsWith("MSG_") ? name.Substring(4) : name);
		}
		Dictionary<int, List<string>> keys = new Dictionary<int, List<string>>();
		foreach (KeyValuePair<int, List<string>> pair in names)
		{
			List<string> list = new List<string>();
			foreach (string name in pair.Value)
			{
				AddKey(list, name);
			}
			foreach (string name in pair.Value)
			{
				int underscore = name.IndexOf('_');
				if (underscore > 0 && underscore <= 2)
				{
					AddKey(list, name.Substring(underscore + 1));
				}
			}
			keys[pair.Key] = list;
		}
		return keys;
	}

	private static void AddSets(Dictionary<int, List<string>> names, Dictionary<string, Type> enums, Type majors, string suffix)
	{
		foreach (string major in Enum.GetNames(majors))
		{
			Type set;
			if (!enums.TryGetValue(major + suffix, out set) || set == majors)
			{
				continue;
			}
			int number = Convert.ToInt32(Enum.Parse(majors, major));
			foreach (string member in Enum.GetNames(set))
			{
				Add(names, number + Convert.ToInt32(Enum.Parse(set, member)), member);
			}
		}
	}

	private static void Add(Dictionary<int, List<string>> names, int protocol, string name)
	{
		List<string> list;
		if (!names.TryGetValue(protocol, out list))
		{
			names[protocol] = list = new List<string>();
		}
		if (!list.Contains(name))
		{
			list.Add(name);
		}
	}

	private static void AddKey(List<string> keys, string name)
	{
		string key = name.Replace("_", string.Empty).ToLowerInvariant();
		if (!keys.Contains(key))
		{
			keys.Add(key);
		}
	}
}
