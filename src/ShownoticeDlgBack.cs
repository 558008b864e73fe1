/*
 * Sizes the sibling Back of a notice dialog from this label's height relative to the sibling temp
 * object. It recomputes every frame, so the size follows text changes. A frame is skipped while
 * any sprite or label under either object is still unloaded.
 */
using UnityEngine;

public class ShownoticeDlgBack : MonoBehaviour {

	private Bounds boundsLabel;
	private Bounds boundsBack;
	private Bounds boundsTmp;
	private Transform Back;
	private Transform Tmp;
	public float xx;
	// Use this for initialization
	void Start () {

	
		// Back and temp are looked up once here. Update then assumes that both exist.
		Back = transform.parent.Find ("Back");
		Tmp = transform.parent.Find ("temp");
	}
	
	// Update is called once per frame
	void Update () {
		foreach(UISprite tmp in transform.GetComponentsInChildren<UISprite>()){
			if(tmp.atlas == null)
			{
				return;
			}
		}
		foreach(UISprite tmp in Tmp.GetComponentsInChildren<UISprite>()){
			if(tmp.atlas == null)
			{
				return;
			}
		}
		foreach(UILabel tmp in transform.GetComponentsInChildren<UILabel>()){
			if(tmp.font == null)
			{
				return;
			}
		}
		foreach(UILabel tmp in Tmp.GetComponentsInChildren<UILabel>()){
			if(tmp.font == null)
			{
				return;
			}
		}
		string t = gameObject.GetComponent<UILabel> ().text;
		boundsLabel = NGUIMath.CalculateAbsoluteWidgetBounds(transform, false, false);
		boundsTmp = NGUIMath.CalculateAbsoluteWidgetBounds(Tmp, false, false);

		float miny = boundsLabel.min.y;
		float maxy = boundsLabel.max.y;

		float scale = (boundsLabel.max.y - boundsLabel.min.y) / (boundsTmp.max.y - boundsTmp.min.y);
		// Back never gets shorter than three reference heights.
		if (scale < 3) {
			scale = 3;
		}
		// Back's y scale is temp's y scale times the ratio, plus 32. For example, a 40-high label
		// and a 20-high temp give 2, which is raised to 3, and a temp y scale of 20 then yields
		// 92.
		Back.transform.localScale = new Vector3 (Back.transform.localScale.x, Tmp.transform.localScale.y * scale + 32, Back.transform.localScale.z);


	}


}
