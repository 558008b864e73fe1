/*
 * Rewrites a label every second as HeadStr followed by one to RepeatCount copies of DynamicStr,
 * cycling. Only Start sets the counter to zero, so the -1 set on disable stops all later updates.
 */
using UnityEngine;
using System.Collections;

public class UILabelExtend : MonoBehaviour {
	public UILabel DisplayLabel;
	public string HeadStr;
	public string DynamicStr;
	public int RepeatCount=3;
	private int curRepeatCount=-1;

	void Start () {
		curRepeatCount = 0;
		StartCoroutine("StartDynamicDisplayYield");
	}

	void OnDisable()
	{
		curRepeatCount = -1;
	}

	IEnumerator StartDynamicDisplayYield()
	{
		while(true)
		{
			yield return new WaitForSeconds(1);
			if(curRepeatCount>=0 && DisplayLabel!=null && RepeatCount>0 && DynamicStr!=string.Empty)
			{
				string txt = HeadStr;
				// With RepeatCount 3 the counter runs 0, 1, 2, 0, so the label shows 1, 2, 3, then
				// 1 copy.
				curRepeatCount = curRepeatCount%RepeatCount;
				for(int i=0;i<(curRepeatCount+1);i++)
				{
					txt+=DynamicStr;
				}
				curRepeatCount ++;

				DisplayLabel.text = txt;
			}
		}
	}
}
