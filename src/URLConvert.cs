using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// Rewrites the server hosts and URLs the game names before it connects, and picks the address
/// family of the socket.
/// The rewrites come from the setting file Settings/hosts.txt under Application.dataPath: one
/// "from = to" a line, from being a host or host:port and to a host or host:port ('#' starts a
/// comment). A host:port rule wins over a host rule. A host given alone (ClientSocket) comes back
/// as an IP address of the socket's family, resolved once and kept until ClearIPDic; a URL comes
/// back with its host (and port) rewritten.
/// </summary>
public static class URLConvert
{
	public static readonly string settingFile = "Settings/hosts.txt";

	private static Dictionary<string, string> m_Hosts;
	private static Dictionary<string, string> m_IPDic = new Dictionary<string, string>();

	/// <summary>
	/// InterNetworkV6 for an IPv6 address, else InterNetwork: the game's hosts are IPv4 ones, so the
	/// socket made before the address is known (empty host) is an IPv4 one.
	/// </summary>
	public static AddressFamily GetAddressFamily(string host)
	{
		IPAddress address;
		if (!string.IsNullOrEmpty(host) && IPAddress.TryParse(GetURLByIPType(host), out address))
		{
			return address.AddressFamily;
		}
		return AddressFamily.InterNetwork;
	}

	public static string GetURLByIPType(string url)
	{
		if (string.IsNullOrEmpty(url))
		{
			return url;
		}
		Uri uri;
		if (url.Contains("://") && Uri.TryCreate(url, UriKind.Absolute, out uri))
		{
			string to = Rewrite(uri.Host + ":" + uri.Port) ?? Rewrite(uri.Host);
			if (to == null)
			{
				return url;
			}
			UriBuilder builder = new UriBuilder(uri);
			int colon = to.LastIndexOf(':');
			if (colon > 0 && to.IndexOf(':') == colon)
			{
				builder.Host = to.Substring(0, colon);
				builder.Port = int.Parse(to.Substring(colon + 1));
			}
			else
			{
				builder.Host = to;
			}
			return builder.Uri.AbsoluteUri;
		}
		lock (m_IPDic)
		{
			string ip;
			if (!m_IPDic.TryGetValue(url, out ip))
			{
				ip = Resolve(Rewrite(url) ?? url);
				m_IPDic[url] = ip;
			}
			return ip;
		}
	}

	/// <summary>
	/// Forgets the resolved addresses and the rewrites read, so both are read again.
	/// </summary>
	public static void ClearIPDic()
	{
		lock (m_IPDic)
		{
			m_IPDic.Clear();
			m_Hosts = null;
		}
	}

	private static string Resolve(string host)
	{
		IPAddress address;
		if (IPAddress.TryParse(host, out address))
		{
			return host;
		}
		foreach (IPAddress found in Dns.GetHostAddresses(host))
		{
			if (found.AddressFamily == AddressFamily.InterNetwork)
			{
				return found.ToString();
			}
		}
		return host;
	}

	private static string Rewrite(string from)
	{
		Dictionary<string, string> hosts = m_Hosts;
		if (hosts == null)
		{
			hosts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			string path = Path.Combine(Application.dataPath, settingFile);
			if (File.Exists(path))
			{
				foreach (string raw in File.ReadAllLines(path))
				{
					string line = raw.Split('#')[0];
					int equals = line.IndexOf('=');
					if (equals > 0)
					{
						hosts[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
					}
				}
			}
			m_Hosts = hosts;
		}
		string to;
		return hosts.TryGetValue(from, out to) ? to : null;
	}
}
