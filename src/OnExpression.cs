/*
 * An expression picker. Start adjusts the layout depending on whether the player's membership
 * grants VIP expressions, and OnExpressionClick writes the chosen expression into a chat input. A
 * click appends "/" plus the clicked object's name to the first UIInput found along three paths
 * under the grandparent.
 */
using UnityEngine;

public class OnExpression : MonoBehaviour 
{
	//用于输入
	UIInput inputLabel;
	Transform input;

	void Start () 
	{

        Transform exVip = transform.Find("Express/VIP").transform;
        Transform exNormal = transform.Find("Express/Normal").transform;
        Transform exBack = transform.Find("ExpressionBack").transform;

        float padding = 15f;

        if (exVip != null && exNormal != null && exBack != null)
        {
            // The player's membership value is used as the index into isExpression.
            if (Singleton<VIPManager>.instance.isExpression[DataShortcut.GetMyDetail().M_Membership]) //如果有VIP表情
            {
                //表情就往上移动
                transform.localPosition = new Vector3(0, transform.localPosition.y + 70, transform.localPosition.z);
            }
            else //否则没有VIP表情
            {
                // The VIP group is hidden, the background is resized to the normal group's bounds
                // plus 15 units, and the normal group is moved down by half its height from the
                // background position.
                exVip.gameObject.SetActive(false);

                Bounds b = NGUIMath.CalculateRelativeWidgetBounds(exNormal);
                exBack.localScale = new Vector3(b.size.x + padding, b.size.y + padding, 1);
                exNormal.localPosition = new Vector3(exBack.localPosition.x, exBack.localPosition.y - b.extents.y, exBack.localPosition.z);

            }
        }
	}

	/// <summary>
	/// The paths are tried in order and the first with a UIInput wins. For example, clicking an
	/// object named "12" appends "/12". If no path matches, nothing changes.
	/// </summary>
	void OnExpressionClick(GameObject go)  //选择表情
	{
        input = transform.parent.parent.Find("Input");
		if (input != null) {
			inputLabel = input.GetComponent<UIInput> ();
			if (inputLabel != null) {
				inputLabel.text += "/" + go.name;
				return;
			}
		}
		
		input = transform.parent.parent.Find("Chat Zoom/Input/Background");
		if (input != null) {
			inputLabel = input.GetComponent<UIInput> ();
			if (inputLabel != null) {
				inputLabel.text += "/" + go.name;
				return;
			}
		}
		
		input = transform.parent.parent.Find("Input/Background");
		if (input != null) {
			inputLabel = input.GetComponent<UIInput> ();
			if (inputLabel != null) {
				inputLabel.text += "/" + go.name;
				return;
			}
		}

	}
}
