/*
 * Every frame, finds the first active checkbox in order 1 to 4. It moves that box and the ones
 * after it to fixed x positions for that count, keeping y and z. Boxes before it are not moved,
 * and nothing moves when none is active.
 */
using UnityEngine;

public class PurchaseDlgSelectCenter : MonoBehaviour {
	public GameObject CheckBox1;
	public GameObject CheckBox2;
	public GameObject CheckBox3;
	public GameObject CheckBox4;
	void Update() {
		// The offsets shrink as fewer boxes remain; when box 4 is the first active one, it goes to
		// -70.1.
		if(CheckBox1.activeInHierarchy) {
			CheckBox1.transform.localPosition=new Vector3(51.3f,CheckBox1.transform.localPosition.y,CheckBox1.transform.localPosition.z);
			CheckBox2.transform.localPosition=new Vector3(-25.2f,CheckBox2.transform.localPosition.y,CheckBox2.transform.localPosition.z);
			CheckBox3.transform.localPosition=new Vector3(-103f,CheckBox3.transform.localPosition.y,CheckBox3.transform.localPosition.z);
			CheckBox4.transform.localPosition=new Vector3(-181.4f,CheckBox4.transform.localPosition.y,CheckBox4.transform.localPosition.z);
		}
		else if(CheckBox2.activeInHierarchy) {
			CheckBox2.transform.localPosition=new Vector3(18.75f,CheckBox2.transform.localPosition.y,CheckBox2.transform.localPosition.z);
			CheckBox3.transform.localPosition=new Vector3(-68f,CheckBox3.transform.localPosition.y,CheckBox3.transform.localPosition.z);
			CheckBox4.transform.localPosition=new Vector3(-157.4f,CheckBox4.transform.localPosition.y,CheckBox4.transform.localPosition.z);
		}
		else if(CheckBox3.activeInHierarchy) {
			CheckBox3.transform.localPosition=new Vector3(-9f,CheckBox3.transform.localPosition.y,CheckBox3.transform.localPosition.z);
			CheckBox4.transform.localPosition=new Vector3(-123.9f,CheckBox4.transform.localPosition.y,CheckBox4.transform.localPosition.z);
		}
		else if(CheckBox4.activeInHierarchy) {
			CheckBox4.transform.localPosition=new Vector3(-70.1f,CheckBox4.transform.localPosition.y,CheckBox4.transform.localPosition.z);
		}
	}
}
