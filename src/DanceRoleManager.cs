/*
 * Arranges the four dancer objects on stage and moves the top scorer into the front position.
 * Awake records each role's starting local position as a stage position and starts
 * currentSlotIndex as role i to position i. InitSwapRole first swaps the local player's role into
 * position 0. SwapRole, on each RoleState, reads scores from the shared dance data and swaps
 * target positions between the old and new leader. Update then glides active roles toward their
 * targets until EndDance stops the movement. All of this state lives in ManagerData and is reached
 * through private properties.
 */
using UnityEngine;
using System.Collections;
using JsonData = LitJson.JsonData;
using JsonMapper = LitJson.JsonMapper;

public class DanceRoleManager : MonoBehaviour
{
	public GameObject[] roles;

	class ManagerData
	{
		public int[] scores;
		public int oldLeaderIndex;
		public GameObject oldLeader;
		public GameObject newLeader;
		public bool changePosiion = false;
		/// <summary>
		/// Largest distance, in local units, a role moves per frame in Update.
		/// </summary>
		public float PARAMSWAP = 0.07f;
		/// <summary>
		/// Sized for four; Awake reads roles 0 to 3, so roles needs at least four entries.
		/// </summary>
		public Vector3[] slotPositions = new Vector3[4];
		public int[] currentSlotIndex = new int[4];

		/// <summary>
		/// Seconds RoleShowEnd waits before restoring positions.
		/// </summary>
		public float showTime = 2;


	}

	private ManagerData managerData = new ManagerData();

	int[] scores{set{managerData.scores=value;}get{return managerData.scores;}}
	int oldLeaderIndex{set{managerData.oldLeaderIndex=value;}get{return managerData.oldLeaderIndex;}}
	GameObject oldLeader{set{managerData.oldLeader = value;} get{return managerData.oldLeader;}}
	GameObject newLeader{set{managerData.newLeader=value;} get{return managerData.newLeader;}}
	
	float PARAMSWAP{set{managerData.PARAMSWAP = value;} get{return managerData.PARAMSWAP;}}
	Vector3[] slotPositions{set{managerData.slotPositions = value;} get{return managerData.slotPositions;}}
	int[] currentSlotIndex{set{managerData.currentSlotIndex = value;} get{return managerData.currentSlotIndex;}}
	bool changePosition{set{managerData.changePosiion = value;} get{return managerData.changePosiion;}}

	float showTime{set{managerData.showTime = value;} get{return managerData.showTime;}}

	void Awake ()
	{
		EventControl<DanceControl,int>.instance.AddEventHanlder(DanceEvent.InitData,InitSwapRole);
		EventControl<DanceControl,int>.instance.AddEventHanlder(DanceEvent.RoleState,SwapRole);
		EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.EndDance, SwapEnd);

		// currentSlotIndex[i] is the index of the position role i heads for.
		for (int i=0; i<4; i++) 
		{
			currentSlotIndex[i] = i;
			slotPositions[i] = roles[i].transform.localPosition;
		}
	}
	
	// Use this for initialization
	void Start()
	{
		scores = new int[4];
		oldLeaderIndex = 0;
	}

	void Update()
	{
		if(changePosition)
		{
			for (int i=0; i<4; i++)
			{
				if (roles[i].GetComponent<DanceRole>().roleActive)
				{
					// MoveTowards stops exactly on the target, and inactive roles are left where
					// they are.
					roles[i].transform.localPosition = Vector3.MoveTowards(roles[i].transform.localPosition,slotPositions[currentSlotIndex[i]],PARAMSWAP);
				}
			}

		}
	}

	void InitSwapRole(params object[] args)
	{
		JsonData data = JsonMapper.ToObject(EventControl<DanceControl,int>.instance.danceData);
		// Leaves the layout alone when danceType is 1 or the match has npc_scores.
		if(data["danceType"].ToByte() == 1 || data.ContainsKey("npc_scores")){return; }
		JsonData slots = data["slots"];
		string name = DataShortcut.GetMyDatail().M_NickName;
		int masterSlot = DataShortcut.M_RoomData.GetMasterSlot();
		// Uses the local player's slot from "slots" by nickname, else the master's slot. With
		// index 2, roles 2 and 0 swap places at once, the mapping becomes [2,1,0,3], and role 2 is
		// the leader.
		int index = slots.ContainsKey(name) ? slots[name].ToInt() : masterSlot;
		if (index < roles.Length)
		{
			roles[index].transform.localPosition = slotPositions[0];
			roles[0].transform.localPosition = slotPositions[index];
			int indexTemp = currentSlotIndex[index];
			currentSlotIndex[index] = currentSlotIndex[0];
			currentSlotIndex[0] = indexTemp;
			oldLeaderIndex = index;
		}
		
	}

	void SwapRole(params object[] args)
	{
		// Turns on the gliding in Update.
		changePosition = true;
		
		for(int i= 0;i < 4; i++)
		{
			// Slots missing from the roles data keep their previous scores.
			if(LitJson.JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData)["roles"].ContainsKey(i.ToString()))
			{
				scores[i] = LitJson.JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData)["roles"][i.ToString()]["score"].ToInt();
			}
		}
		
		int newLeaderIndex = oldLeaderIndex;
		for(int j=0;j<roles.Length;j++)
		{
			// Only a strictly higher, nonzero score from an active role takes the lead. From
			// mapping [2,1,0,3] with leader 2, a higher role 1 gives [2,0,1,3]: role 1 heads to
			// the front and role 2 to position 1.
			if (scores[j] != 0 && roles[j].activeSelf && roles[j].GetComponent<DanceRole>().roleActive)
			{
				if(scores[j]>scores[newLeaderIndex])
				{
					newLeaderIndex = j;
				}
			}
		}
		int indexTemp = currentSlotIndex[newLeaderIndex];
		currentSlotIndex[newLeaderIndex] = currentSlotIndex[oldLeaderIndex];
		currentSlotIndex[oldLeaderIndex] = indexTemp;
		oldLeaderIndex = newLeaderIndex;
		
	}
	
	void SwapEnd(params object[] args)
	{
		changePosition = false;
	}
	
	void RoleShowPosition(params  object[] obj)
	{
		// Swaps role i with role 0 for a moment; the coroutine puts both back after showTime.
		int i = (int)obj[0];
		if (roles[i].GetComponent<DanceRole>().roleActive)
		{
			roles[i].transform.localPosition = slotPositions[0];
			roles[0].transform.localPosition = slotPositions[i];
			StartCoroutine("RoleShowEnd",i);
		}
		
	}

	IEnumerator RoleShowEnd(object obj)
	{
		int index = (int)obj;
		yield return new WaitForSeconds(showTime);
		// Restores the positions recorded in Awake, not the currentSlotIndex targets.
		roles[index].transform.localPosition = slotPositions[index];
		roles[0].transform.localPosition = slotPositions[0];
	}

}
