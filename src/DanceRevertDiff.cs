/*
 * Shows a revert-difficulty icon for each player slot during a dance and offers a panel for
 * choosing a difficulty. Awake builds one RevertData per icon, starting with slot equal to the
 * index and a revert value of 0. It then hides the panel and icons and subscribes to dance events.
 * RefreshDiff writes incoming revert values into the records by slot, and SortScoreResort reorders
 * the records so that icon i follows whoever is at position i of a score list. ChangeDiffView then
 * shows or hides the icons. A choice made on the panel is sent on as a SelectDiff event carrying a
 * JSON string.
 */
using UnityEngine;
using LitJson;

public class DanceRevertDiff : MonoBehaviour
{
	public UISprite[] diffIcon;
	public PanelRevertMode panelChoose;
	public GameObject wenhao;

	private RevertData[] revertDataArr;
	private int playerCount;

	void Awake()
	{
		// One record per icon; a revert value of 0 means the icon stays hidden.
		revertDataArr = new RevertData[diffIcon.Length];
		for (int i = 0; i < diffIcon.Length; i++)
		{
			RevertData data = new RevertData();
			data.slot = i;
			data.slotRevert = 0;
			revertDataArr[i] = data;
		}
		wenhao.SetActive(false);

		EventControl<DanceControl,int>.instance.AddEventHanlder(DanceEvent.StartDance, StartDanceHandle);
		EventControl<DanceControl,int>.instance.AddEventHanlder(DanceEvent.StartNotes, StartNotes);
		EventControl<DanceControl,int>.instance.AddEventHanlder(DanceEvent.RevertDiffUI, RefreshDiff);
		EventControl<DanceControl,int>.instance.AddEventHanlder(DanceEvent.SortScoreResort, SortScoreResort);
		EventControl<DanceControl,int>.instance.AddEventHanlder(DanceEvent.EndDance, EndDance);
		// The panel starts hidden; StartNotes decides later whether this player may see it.
		panelChoose.diffSelect += new PanelRevertMode.SelectEvent(SendSelectMessage);
		panelChoose.gameObject.SetActive(false);
		foreach(UISprite ui in diffIcon)
		{
			ui.alpha = 0;
		}
	}

	void StartDanceHandle(params object[] args)
	{
		// Starting the dance only asks for the initial data; the icons are filled in when
		// RevertDiffUI arrives.
		EventControl<DanceControl,int>.instance.TriggerEvent(DanceEvent.IniRevertDiffUI);
	}

	void StartNotes(params object[] args)
	{
		// The panel appears only when all three hold: the mode is not heartbeat, the player's
		// level reaches opposite_notes_open, and the room is not a wedding.
		if (DataShortcut.M_RoomData.M_DanceMode != DANCE_MODE.DANCEMODE_HEARTBEAT
		    && DataShortcut.GetMyDatail().M_Level >= Singleton<GlobalManager>.instance.opposite_notes_open
		    && DataShortcut.M_RoomData.M_RoomType != ROOM_TYPE.WEDDING)
		{
			panelChoose.gameObject.SetActive(true);
		}
		else
		{
			panelChoose.gameObject.SetActive(false);
		}
	}

	void RefreshDiff(params object[] args)
	{
		// Expects a JSON string with a "jsonDatas" array of {slot, revertDiff}; each entry updates
		// the first record with that slot, and entries for slots held by no record are dropped.
		string data = (string)args[0];
		JsonData datas = JsonMapper.ToObject(data);
		playerCount = datas["jsonDatas"].Count;
		for (int j = 0; j < datas["jsonDatas"].Count; j++)
		{
			JsonData jsonData = datas["jsonDatas"][j];
			int slot = jsonData["slot"].ToInt();
			int diff = jsonData["revertDiff"].ToInt();
			foreach(RevertData rData in revertDataArr)
			{
				if (rData.slot == slot)
				{
					rData.slotRevert = diff;
					break;
				}
			}
		}
		ChangeDiffView();
	}

	/// <summary>
	/// Example with four icons and content slots [2,0]: record 0 becomes slot 2 with slot 2's old
	/// value, record 1 becomes slot 0, and records 2 and 3 get slot -1 and value 0. A slot found in
	/// no record keeps value 0.
	/// </summary>
	void SortScoreResort(params object[] args)
	{
		string data = (string)args[0];
		JsonData datas = JsonMapper.ToObject(data);
		JsonData contents = datas["content"];
		int[] tempSlot = new int[diffIcon.Length];
		int[] tempRevert = new int[diffIcon.Length];
		for (int i = 0; i < revertDataArr.Length; i++)
		{
			if (i < contents.Count)
			{
				JsonData info = contents[i];
				int slot = info["slot"].ToInt();
				tempSlot[i] = slot;
				for (int j = 0; j < revertDataArr.Length; j++)
				{
					if (revertDataArr[j].slot == slot)
					{
						tempRevert[i] = revertDataArr[j].slotRevert;
					}
				}
			}
			else
			{
				tempSlot[i] = -1;
				tempRevert[i] = 0;
			}
		}
		for (int k = 0; k < tempSlot.Length; k++)
		{
			// New objects replace the old ones, so later RefreshDiff calls match slots in the new
			// order.
			RevertData rData = new RevertData();
			rData.slot = tempSlot[k];
			rData.slotRevert = tempRevert[k];
			revertDataArr[k] = rData;
		}
		ChangeDiffView();
	}

	void ChangeDiffView()
	{
		for (int i = 0; i < diffIcon.Length; i++)
		{
			// Relies on revertDataArr having the same length as diffIcon, as set in Awake; a value
			// n other than 0 shows sprite "revert" + n, e.g. 3 gives "revert3".
			if (revertDataArr[i].slotRevert == 0)
			{
				diffIcon[i].alpha = 0;
			}
			else
			{
				diffIcon[i].alpha = 1;
				diffIcon[i].spriteName = "revert"+revertDataArr[i].slotRevert;
			}
			
		}
	}

	void EndDance(params object[] args)
	{
		foreach(UISprite ui in diffIcon)
		{
			ui.alpha = 0;
		}
		panelChoose.gameObject.SetActive(false);
	}

	void SendSelectMessage(int diff)
	{
		// Sends {"selectDiff": diff} as a JSON string in the event.
		JsonData ret = new JsonData();
		ret["selectDiff"] = diff;
		EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.SelectDiff, ret.ToJson());
	}

}


public class RevertData
{
	public int slot;
	public int slotRevert; 
}
