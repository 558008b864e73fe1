/*
 * Scrolls this widget sideways when it is wider than 131.1 units by retuning its TweenPosition
 * every frame, and stops the tween when the widget fits.
 */
using UnityEngine;

public class SongNameAdapt : MonoBehaviour {

	void Start () {;
    }

    void Update()
    {
        adpt();
    }

    void adpt()
    {
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform.parent, transform, true, false);
        float controlVal = 131.1f;
        TweenPosition tweenPosition = GetComponent<TweenPosition>();
        if (tweenPosition != null)
        {
            if (!Mathf.Approximately(bounds.size.x, controlVal))
            {
                if (bounds.size.x > controlVal)
                {
                    // For a width w above 131.1, the tween runs from (131.1+w)/2 to its negative,
                    // and the duration reduces to (w+131.1)/80. For w=200, the widget moves 331.1
                    // units in about 4.14 s.
                    tweenPosition.from = new Vector3((controlVal + bounds.size.x) / 2, tweenPosition.from.y, tweenPosition.from.z);
                    tweenPosition.to = new Vector3(-(controlVal + bounds.size.x) / 2, tweenPosition.to.y, tweenPosition.to.z);
                    tweenPosition.duration = Mathf.Abs((Mathf.Abs(tweenPosition.from.x - bounds.size.x) + controlVal) / 40);
                    tweenPosition.enabled = true;
                    bounds = NGUIMath.CalculateRelativeWidgetBounds(transform.parent, transform, true, false);
                }
                else
                {
                    tweenPosition.enabled = false;
                }
            }
            else
            {
                tweenPosition.enabled = false;
            }
        }
    }
}
