/*
 * Scrolls a label sideways through its parent panel's clip area when the text is wider than that
 * area. Awake caches the label, the tween, the panel and the panel's starting clip size. Every
 * second, StartTween measures the label and then starts, restarts or stops the TweenPosition.
 */
using UnityEngine;

public class AutoTween : MonoBehaviour {
	UILabel thisLabel;
	TweenPosition tween;
	UIPanel panel;
	string labelContent = string.Empty;
	/// <summary>
	/// Starting clip width (z) and height (w), used to put the clip range back to its first size
	/// before a new scroll.
	/// </summary>
	float clipz,clipw;
	void Awake()
	{
		thisLabel = transform.GetComponent<UILabel>();
		tween = transform.GetComponent<TweenPosition>();
		panel = transform.parent.transform.GetComponent<UIPanel>();
		clipz = panel.clipRange.z;
		clipw = panel.clipRange.w;
	}

	// Use this for initialization
	void Start () {
		// First check after 0.3 s, then one check each second.
		InvokeRepeating("StartTween",0.3f,1);
	}
	
	void StartTween(){
		string str = thisLabel.text;
		// Work is done only when the text has changed since the last handled text; the early
		// return below leaves labelContent unchanged, so that text is checked again.
		if(null != tween && labelContent != str){

			Bounds lableBound = NGUIMath.CalculateRelativeWidgetBounds(transform.parent,transform,true,false);
			if(!tween.enabled){
				if(!Mathf.Approximately(lableBound.size.x,panel.clipRange.z)){
					if(lableBound.size.x > panel.clipRange.z ){
						panel.clipRange = new Vector4(0,0,clipz,clipw);
						transform.localPosition = new Vector3(0,0,-1);
						// A clip 200 wide and a label 400 wide give from.x 300 and to.x -300, so
						// the text enters fully from the right and leaves fully on the left; the
						// duration is (|300-400|+200)/40 = 7.5 s.
						tween.from = new Vector3((panel.clipRange.z+lableBound.size.x)/2,tween.from.y,tween.from.z);
						tween.to = new Vector3(-(panel.clipRange.z+lableBound.size.x)/2,tween.to.y,tween.to.z);
						tween.duration = Mathf.Abs((Mathf.Abs(tween.from.x-lableBound.size.x) + panel.clipRange.z) / 40);
						tween.enabled = true;
					}
				}
			}else{
				if(lableBound.size.x < panel.clipRange.z){
					transform.localPosition = new Vector3(0,0,-1);
					tween.enabled = false;
				}else{
					// New text that is still too wide restarts the scrolling with its own width on the next check.
					transform.localPosition = new Vector3(0,0,-1);
					tween.enabled = false;
					return;
				}
			}
			labelContent = str;
		}
	}
	// Update is called once per frame
	void Update () {
		
	}
}
