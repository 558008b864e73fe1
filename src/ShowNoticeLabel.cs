/*
 * Resizes a notice dialog once its sprites and reference fonts are loaded. It measures this label
 * against the sibling temp object, sets the sibling Back's y scale from that height ratio and
 * moves ButtonOK relative to the new height.
 */
using UnityEngine;
using System.Collections;

public class ShowNoticeLabel : MonoBehaviour {

	private Bounds boundsLabel;
	private Bounds boundsBack;
	private Bounds boundsTmp;
	private Transform Back;
	private Transform Tmp;
	Transform ButtonOK;
	Transform ButtonCancel;

	// Use this for initialization
	void Start () {
		StartCoroutine (OnStart());
	
	}

	IEnumerator OnStart ()
	{
		Back = transform.parent.Find ("Back");
		Tmp = transform.parent.Find ("temp");
		foreach (var tmp in Back.GetComponentsInChildren<UISprite>()){
			while (tmp.atlas == null) {
				yield return 1;
			}
		}
		foreach (var tmp in Tmp.GetComponentsInChildren<UILabel>()){
			while (tmp.font == null) {
				yield return 1;
			}
		}
		// The buttons are looked up only after the loading wait.
		ButtonOK = transform.parent.Find ("ButtonOK");
		ButtonCancel = transform.parent.Find ("ButtonCancel");
		string t = gameObject.GetComponent<UILabel> ().text;
		boundsLabel = NGUIMath.CalculateAbsoluteWidgetBounds(transform, false, false);
		boundsTmp = NGUIMath.CalculateAbsoluteWidgetBounds(Tmp, false, false);

		float miny = boundsLabel.min.y;
		float maxy = boundsLabel.max.y;

		float scale = (boundsLabel.max.y - boundsLabel.min.y) / (boundsTmp.max.y - boundsTmp.min.y);

		// The y scale is 26 per reference height plus 90, replacing Back's previous y scale rather
		// than multiplying it. For example, a ratio of 2 gives 142.
		Back.transform.localScale = new Vector3 (Back.transform.localScale.x, 26 * scale+90, Back.transform.localScale.z);
		// Puts ButtonOK at 56 above minus half of Back's new height. With a height of 142, y = -71
		// + 56 = -15.
		ButtonOK.transform.localPosition = new Vector3 (ButtonOK.transform.localPosition.x, -(26 * scale+90)/2+56, ButtonOK.transform.localPosition.z);

	}
	
	// Update is called once per frame
	void Update () {
	
	}


}
