/*
 * Three-option picker for the revert difficulty: slot 0 shows the current value and slots 1 and 2
 * show the other two, with numList mapping each slot to its value. Each click toggles the list's
 * tween. A click that closes the list stores the chosen slot's value, redraws slot 0 and calls
 * diffSelect. The value is written to the text file on destroy.
 */
using UnityEngine;

public class PanelRevertMode : MonoBehaviour {
	public UISprite direct;
	public GameObject[] revertGameObject = new GameObject[3];
	public UISprite[] pngList = new UISprite[3];
	public UISprite[] iconList = new UISprite[3];
	private byte getRevertDiff;
	private bool isShow;
	public SelectEvent diffSelect;
	private int[] numList = new int[3]{0,1,2};
	private int[] tempList= new int[3]{0, 1, 2};

	public delegate void SelectEvent(int diff);
	void Awake () {
		InitializeSHow();
	}

	void OnDestroy () {
		TxtFileHelper.Write(TxtFileHelper.TxtFileEnum.revertDiff, 
		                    DataShortcut.M_DanceData.M_RevertModeDiff.ToString());
		TxtFileHelper.Save();
	}

	public void selectDialog(GameObject clockObject) {
		Singleton<LogManager>.instance.DebugLog("clockObject.name " + clockObject.name);
		revertGameObject[0].GetComponent<UIButtonTween>().Play(isShow);
		isShow = !isShow;
		int msgIndex = 0;
		// A click on an object not in revertGameObject leaves msgIndex at 0, so the current value
		// is kept.
		if (!isShow) {
			for (int i = 0; i < revertGameObject.Length; i++) {
				if (clockObject == revertGameObject[i]) {
					msgIndex = i;
					break;
				}
			}
			DataShortcut.M_DanceData.SetRevertModeDiff((byte)numList[msgIndex]);
			ShowContent(0, DataShortcut.M_DanceData.M_RevertModeDiff);
			SendSelectMessage(DataShortcut.M_DanceData.M_RevertModeDiff);
			direct.gameObject.SetActive(true);
		}
		else { 
			direct.gameObject.SetActive(false);
			InitializeSHow();
		}
	}

	private void SendSelectMessage(int diff) {
		if (diffSelect!=null) {
			diffSelect(diff);
		}
	}

	/// <summary>
	/// With current value 1, slots 1 and 2 receive 0 and 2, so numList becomes {1,0,2}.
	/// </summary>
	private void InitializeSHow () {
		int temp = 1;
		for (byte i = 0; i < tempList.Length; i++) {
			if (DataShortcut.M_DanceData.M_RevertModeDiff != tempList[i]) {
				ShowContent(temp, tempList[i]);
				numList[temp] = tempList[i];
				temp++;
			}
		}
		ShowContent(0, DataShortcut.M_DanceData.M_RevertModeDiff);
		numList[0] = DataShortcut.M_DanceData.M_RevertModeDiff;
	}

	public void ShowContent(int uiIndex, 
	                         int numIndex) {
		iconList[uiIndex].gameObject.SetActive(true);
		iconList[uiIndex].spriteName = "revert" + numIndex;
		pngList[uiIndex].spriteName = "word" + numIndex;
	}

	public int GetShowRevertDiff () {
		// Skips the six-letter "revert" prefix, so "revert2" gives 2.
		return int.Parse(iconList[0].spriteName.Substring(6));
	}
}
