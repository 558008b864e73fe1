/*
 * Stretches the sibling Back object vertically, once, after Start. It waits until the background
 * sprites have atlases and the reference labels have fonts. Then it scales Back in proportion to
 * this label's height relative to the sibling temp reference.
 */
using UnityEngine;
using System.Collections;

public class ShowLabelBackground : MonoBehaviour {

	private Bounds boundsLabel;
	private Bounds boundsBack;
	private Bounds boundsTmp;
	private Transform Back;
	private Transform Tmp;

	// Use this for initialization
	void Start () {
		StartCoroutine (OnStart());
	}

	IEnumerator OnStart ()
	{
		Back = transform.parent.Find ("Back");
		Tmp = transform.parent.Find ("temp");
		foreach (var tmp in Back.GetComponentsInChildren<UISprite>()){
			// Waits one frame at a time until each widget is loaded, so that bounds are measured
			// only on loaded widgets.
			while (tmp.atlas == null) {
				yield return 1;
			}
		}
		foreach (var tmp in Tmp.GetComponentsInChildren<UILabel>()){
			while (tmp.font == null) {
				yield return 1;
			}
		}
		string t = gameObject.GetComponent<UILabel> ().text;
		boundsLabel = NGUIMath.CalculateAbsoluteWidgetBounds(transform, false, false);
		boundsTmp = NGUIMath.CalculateAbsoluteWidgetBounds(Tmp, false, false);

		float miny = boundsLabel.min.y;
		float maxy = boundsLabel.max.y;

		float scale = (boundsLabel.max.y - boundsLabel.min.y) / (boundsTmp.max.y - boundsTmp.min.y);

		// Back's y scale becomes its old y scale times label height over temp height, plus 10. For
		// example, a 60-high label, a 20-high temp and a y scale of 100 give 310.
		Back.transform.localScale = new Vector3 (Back.transform.localScale.x, Back.transform.localScale.y * scale+10, Back.transform.localScale.z);
	}
	
	// Update is called once per frame
	void Update () {
	
	}


}
