/*
 * Keeps a stack of requested panel types plus the last selected nickname; GetOpenPanelType peeks
 * at the top and returns Null when the stack is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class CommonData:BaseData
{
	public enum ShowPanelType
	{
		Null = 0x0,
		Social = 0x1,
		Player = 0x2,
	}

	private List<ShowPanelType> m_showPanelType = new List<ShowPanelType>();
	private string m_selectNickName = string.Empty;
	public void Reset()
	{
		this.m_showPanelType.Clear ();
	}

	public void AddOpenPanelType(ShowPanelType type, string nickName)
	{
		this.m_showPanelType.Add (type);
		this.m_selectNickName = nickName;
	}

	public void RemoveOpenPanelType()
	{
		if (m_showPanelType.Count > 0)
		{
			m_showPanelType.RemoveAt (m_showPanelType.Count - 1);
			// Popping clears the nickname to null, not empty, even if earlier entries remain.
			this.m_selectNickName = null;
		}
	}


	public ShowPanelType GetOpenPanelType()
	{
		if (m_showPanelType.Count > 0) {
						return m_showPanelType [m_showPanelType.Count - 1];
				}
		return ShowPanelType.Null;

	}

	public string GetSelectNickName()
	{
		return m_selectNickName;
	}

}
