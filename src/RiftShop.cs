/// <summary>
/// 2016.06.19
/// 神石商城
/// </summary>
using UnityEngine;

public class RiftShop : MonoBehaviour {
	public UILabel RiftLabel;
	// Update is called once per frame
	void Update () {
        // Rewritten every frame, so the label follows M_RCash changes without any event; the
        // colour prefix keeps the text white.
        RiftLabel.text = "[FFFFFF]" + DataShortcut.GetMyDetail().M_RCash.ToString();
	}
}
