/*
 * Fills the offer dialog from PropleManager when it starts. It shows the pay or claim button for
 * state 0 or 1 and one item slot per offered item, placed at fixed x offsets. Item names get a
 * limit suffix, and the recharge amount is drawn as digit sprites. GetReward sends the claim
 * request and asks the root to close the reward panel. Update closes the popup once the shared
 * countdown has run out, unless a reward is waiting to be claimed.
 */
using UnityEngine;

public class PropleDialog : MonoBehaviour {
	public GameObject ButtonPay;
	public GameObject ButtonGetReward;
	public UILabel[] itemNames;
	public ResourceLoad[] itemPics;
	public UISprite[] rechargeNums;
	public GameObject[] itemsParent;
	public Transform closeWind;
	protected bool isClose=false;
	
	void Start() {
		if(Singleton<PropleManager>.instance.state==0){
			ButtonPay.SetActive(true);
			ButtonGetReward.SetActive(false);
		}
		else if(Singleton<PropleManager>.instance.state==1){
			ButtonPay.SetActive(false);
			ButtonGetReward.SetActive(true);
		}
		// Activation stops at the first empty entry in itemsParent.
		for(int i=0;i<Singleton<PropleManager>.instance.count;i++){
			if(itemsParent[i]==null)
				break;
			itemsParent[i].SetActive(true);
		}
		// Only x changes; y and z stay as placed in the scene.
		if(Singleton<PropleManager>.instance.count==1) {
			itemsParent[0].transform.localPosition=new Vector3(28,itemsParent[0].transform.localPosition.y,itemsParent[0].transform.localPosition.z);
		}
		else if(Singleton<PropleManager>.instance.count==2){
			itemsParent[0].transform.localPosition=new Vector3(-20f,itemsParent[0].transform.localPosition.y,itemsParent[0].transform.localPosition.z);
			itemsParent[1].transform.localPosition=new Vector3(130f,itemsParent[1].transform.localPosition.y,itemsParent[1].transform.localPosition.z);
		}
		else if(Singleton<PropleManager>.instance.count==3){
			itemsParent[0].transform.localPosition=new Vector3(-47.6f,itemsParent[0].transform.localPosition.y,itemsParent[0].transform.localPosition.z);
			itemsParent[1].transform.localPosition=new Vector3(83.5f,itemsParent[1].transform.localPosition.y,itemsParent[1].transform.localPosition.z);
			itemsParent[2].transform.localPosition=new Vector3(217.8f,itemsParent[2].transform.localPosition.y,itemsParent[2].transform.localPosition.z);
		}
		for(int i=0;i<Singleton<PropleManager>.instance.count;i++) {
			itemPics[i].resourceName=Singleton<PropleManager>.instance.itemcode[i].ToString();
			itemNames[i].text=Singleton<ItemInformationManager>.instance[Singleton<PropleManager>.instance.itemcode[i]].itemName;
			// Suffix rules: both limits at -1 appends TIP1, only timelimit at -1 formats TIP2 with
			// the day limit, and only datelimit at -1 adds a new line with x and the count. When
			// neither is -1, nothing is appended.
			if(Singleton<PropleManager>.instance.timelimits[i]==-1&&Singleton<PropleManager>.instance.datelimits[i]==-1)
				itemNames[i].text+=UserMgr.getInstance.languageReader[LanguageKey.STATE_COMMUNITY_HALL_CHECK_FIRST_PAY_ACK_TIP1];
			else if(Singleton<PropleManager>.instance.timelimits[i]==-1)
				itemNames[i].text+=string.Format(UserMgr.getInstance.languageReader[LanguageKey.STATE_COMMUNITY_HALL_CHECK_FIRST_PAY_ACK_TIP2],Singleton<PropleManager>.instance.datelimits[i]);
			else if(Singleton<PropleManager>.instance.datelimits[i]==-1)
				itemNames[i].text+="\nx"+Singleton<PropleManager>.instance.timelimits[i];
		}
		// countTemp is the number of digits shown. For 648, 648/1000 is 0 but 648/100 is 6, so the
		// sprites become 6, 4, 8 and three are shown.
		int countTemp=1;
		if(Singleton<PropleManager>.instance.rechargeNum/1000>0){
			countTemp=4;
			rechargeNums[0].spriteName=(Singleton<PropleManager>.instance.rechargeNum/1000).ToString();
			rechargeNums[1].spriteName=(Singleton<PropleManager>.instance.rechargeNum/100%10).ToString();
			rechargeNums[2].spriteName=(Singleton<PropleManager>.instance.rechargeNum/10%10).ToString();
			rechargeNums[3].spriteName=(Singleton<PropleManager>.instance.rechargeNum%10).ToString();
		}
		else if(Singleton<PropleManager>.instance.rechargeNum/100>0){
			countTemp=3;
			rechargeNums[0].spriteName=(Singleton<PropleManager>.instance.rechargeNum/100).ToString();
			rechargeNums[1].spriteName=(Singleton<PropleManager>.instance.rechargeNum/10%10).ToString();
			rechargeNums[2].spriteName=(Singleton<PropleManager>.instance.rechargeNum%10).ToString();
		}
		else if(Singleton<PropleManager>.instance.rechargeNum/10>0){
			countTemp=2;
			rechargeNums[0].spriteName=(Singleton<PropleManager>.instance.rechargeNum/10%10).ToString();
			rechargeNums[1].spriteName=(Singleton<PropleManager>.instance.rechargeNum%10).ToString();
		}
		else{
			rechargeNums[0].spriteName=(Singleton<PropleManager>.instance.rechargeNum%10).ToString();
		}
		// Only the used digit sprites are activated; the rest keep their state from the scene.
		for(int i=0;i<countTemp;i++) {
			rechargeNums[i].gameObject.SetActive(true);
		}

	}

	void GetReward() {
		Singleton<ClientSocket>.instance.SendMessage((ushort)MainProtocol.ED_ADVANCED, 
		                                             (byte)AdvancedProtocol.CS_ADVANCED_PAY_RECV, 
		                                             new object[0]);
		// Closing is requested by message name on the UIRoot.
		NGUITools.FindInParents<UIRoot>(gameObject).SendMessage("CloseButtonPropleReward");
	}
	void Update() {
		// isClose keeps Close from running again on later frames. State 1 keeps the dialog open so
		// the reward can still be claimed.
		if(Calculagraph.timeSpan.TotalSeconds<=0&&closeWind!=null&&!isClose&&
		   Singleton<PropleManager>.instance.state!=1) {
			closeWind.GetComponent<PopupClose>().Close();
			isClose=true;
		}
	}
}
