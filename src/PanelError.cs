using UnityEngine;

/// <summary>
/// Close is reached through the TweenPosition event receiver and destroys the panel.
/// </summary>
public class PanelError : MonoBehaviour {

	// Use this for initialization
	void Start () {
        this.GetComponent<TweenPosition>().eventReceiver = this.gameObject;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void Close()
    {
        Destroy(this.gameObject);
    }
}
