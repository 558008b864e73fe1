/*
 * Builds the server list from two sources: SetServerStatusData fills it from JSON status entries,
 * then LoadServerList adds names, addresses and ports from a local file for IDs already present
 * and marks them updated. LoadData then reads the saved server file, picks the selected server,
 * copies it into Msg and hands the list to ServerCollection. The saved file is a
 * semicolon-separated ID list with the selected server first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ServerManager : Singleton<ServerManager>
{
	public Dictionary<int, ServerInfo> m_ServerList = new Dictionary<int, ServerInfo>();

	private const byte LastServerIDRecordCount = 2;
	
	private List<int> m_MyServerIDList = new List<int>();
	private int m_MySelServerID = -1;
	
	private string m_NotifyAddress;

	public string GetServerNameByGSCode(int gscode)
	{
		// First server with a matching code wins; empty string if none.
		List<ServerInfo> tmpList = new List<ServerInfo>(m_ServerList.Values);

		for (int i = 0; i < tmpList.Count; ++i)
		{
			if (tmpList[i].GSCode == gscode)
			{
				return tmpList[i].name;
			}
		}

		return string.Empty;
	}

	public void SetServerStatusData(LitJson.JsonData data)
	{
		// Replaces the whole list, so it must run before LoadData or file details are lost.
		m_ServerList.Clear();
		for (int i = 0; i < data.Count; i++)
		{
			LitJson.JsonData sData = data[i];
			ServerInfo sInfo = new ServerInfo();
			sInfo.per = sData["per"].ToByte();
			sInfo.status = sData["status"].ToByte();
			sInfo.isNew = sData["isNew"].ToByte();
			sInfo.serverID = sData["id"].ToInt();

			// Recharge counts as open when the key is absent.
			sInfo.isRechargeOpen = true;
			if (sData.ContainsKey("PackagesOpenRecharge"))
			{
				sInfo.isRechargeOpen = sData["PackagesOpenRecharge"].ToBoolean();
			}

			// Stays false until the local list file supplies this server's details.
			sInfo.isUpdate = false;
			m_ServerList.Add(sInfo.serverID, sInfo);
		}
	}

	public void LoadData ()
	{
		LoadServerList ();
		LoadMyServerFile ();
		UpdateMsgInfo();

		if (m_MySelServerID != -1)
		{
			Singleton<ServerCollection>.instance.CreateData(m_ServerList, m_MySelServerID, m_MyServerIDList);
		}
	}

	private void LoadServerList ()
	{
		string org_s_path = VersionConfig.GetServerListFileName();

		System.IO.StreamReader org_s_sr = new System.IO.StreamReader(@org_s_path);
		// The first line is a count, followed by that many
		// "id;name;address;ports;charaddress[;gscode]" lines with ports split on '|', e.g.
		// "8001|8002" gives [8001,8002]. Lines for unknown IDs are read and skipped.
		int iServerCount = int.Parse(org_s_sr.ReadLine());
		ModelLocator.getInstance.DebugString = iServerCount.ToString();
		{
			for (int i = 0; i < iServerCount; ++i)
			{
				string org_s_sre = org_s_sr.ReadLine();
				string[] org_s_split = org_s_sre.Split(";".ToCharArray());

				int server_id = int.Parse(org_s_split[0]);

				if (m_ServerList.ContainsKey(server_id))
				{
					ServerInfo sInfo = m_ServerList[server_id];

					sInfo.isUpdate = true;
					sInfo.name = org_s_split[1];
					sInfo.address = org_s_split[2];
					string[] org_s_ports = org_s_split[3].Split("|".ToCharArray());
					sInfo.port = new int[org_s_ports.Length];
					for (int j = 0; j < org_s_ports.Length; j++)
					{
						sInfo.port[j] = int.Parse(org_s_ports[j]);
					}
					sInfo.charaddress = org_s_split[4];

					if (org_s_split.Length > 5)
					{
						sInfo.GSCode = int.Parse(org_s_split[5]);
					}
				}
			}
		}

		// The line right after the server lines holds the notify address.
		m_NotifyAddress = org_s_sr.ReadLine();
		org_s_sr.Close();
	}

	public ServerInfo ReadServerInfoByID(int serverID)
	{
		if (m_ServerList.ContainsKey(serverID)) {
			return m_ServerList[serverID];
		}

		return null;
	}

	public string GetNewServerInfoName() {

		foreach (KeyValuePair<int, ServerInfo> pair in m_ServerList)
		{
			ServerInfo info = pair.Value;

			// Two passes: first a new server that is not the current one, then one with isNew 0;
			// other isNew values are never returned.
			if (info.isNew == 1 && info.serverID != Msg.serverID)
			{
				return info.name;
			}
		}

		foreach (KeyValuePair<int, ServerInfo> pair in m_ServerList)
		{
			ServerInfo info = pair.Value;
			
			if (info.isNew == 0 && info.serverID != Msg.serverID)
			{
				return info.name;
			}
		}

		return string.Empty;
	}

	public string GetNotifyAddress()
	{
		return m_NotifyAddress;
	}

	private void LoadMyServerFile()
	{
		m_MyServerIDList.Clear();

		string org_path = VersionConfig.GetMyServerFileName();

		if (System.IO.File.Exists(org_path))
		{
			string org_contenrt = WebFileUtil.ReadStringFromFile(org_path);
			string[] org_splits = org_contenrt.Split(';');
			
			for (int i = 0; i < org_splits.Length; ++i)
			{
				// Keeps at most two IDs, each known and updated from the list file; entries that
				// fail to parse are skipped by the empty catch.
				if (m_MyServerIDList.Count >= LastServerIDRecordCount)
				{
					break;
				}

				try
				{
					int org_server_id = int.Parse(org_splits[i]);
					
					if (m_ServerList.ContainsKey(org_server_id) && m_ServerList[org_server_id].isUpdate)
					{
						m_MyServerIDList.Add(org_server_id);
					}
				}
				catch
				{
				}
			}
		}
		
		// With no saved IDs the first updated server in dictionary order is selected; if there is
		// none the previous selection stays.
		if (m_MyServerIDList.Count == 0)
		{
			foreach (KeyValuePair<int, ServerInfo> pair in m_ServerList)
			{
				if (pair.Value.isUpdate)
				{
					m_MySelServerID = pair.Value.serverID;
					break;
				}
			}
		}
		else
		{
			m_MySelServerID = m_MyServerIDList[0];
		}
	}

	public void SaveToMyServerFile()
	{
		// The selected ID goes first and is not repeated; e.g. selected 5 and list [3,5] give
		// "5;3;".
		string str = m_MySelServerID + ";";

		for (int i = 0; i < m_MyServerIDList.Count; ++i)
		{
			if (m_MyServerIDList [i] != m_MySelServerID) {
				str += m_MyServerIDList [i] + ";";
			}
		}

		WebFileUtil.SavaStringToFile (str, VersionConfig.GetMyServerFileName ());
	}

	private void UpdateMsgInfo()
	{
		if (m_MySelServerID != -1)
		{
			ServerInfo sInfo = ReadServerInfoByID(m_MySelServerID);
			Msg.serverID = sInfo.serverID;
			Msg.name = sInfo.name;
			Msg.address = sInfo.address;
			// Only the first port is used.
			Msg.port = sInfo.port[0];
			Singleton<RechargeSwitch>.instance.SetRechargeOpenServerFlag(sInfo.isRechargeOpen);
		}
	}
	
	public void SetMyServerID(int serverID)
	{
		m_MySelServerID = serverID;
		UpdateMsgInfo();
	}
}
