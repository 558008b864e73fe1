/*
 * On start, passes the player's strHeadTime, userIndex and this object to
 * iconSpriteInit.checkAndDownImage.
 */
using UnityEngine;

public class exUISelfUpdata : MonoBehaviour {
	
	void Start () {
		iconSpriteInit.checkAndDownImage(DataShortcut.GetMyDatail().strHeadTime, DataShortcut.GetMyDatail().userIndex, this.gameObject);
	}
}
