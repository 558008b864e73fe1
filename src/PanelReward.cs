using UnityEngine;

public class PanelReward : MonoBehaviour {
    // Use this for initialization
    void Start()
    {
        // The tween reports to this object, whose Close destroys the reward panel.
        this.GetComponent<TweenPosition>().eventReceiver = this.gameObject;
    }

    // Update is called once per frame
    void Update()
    {

    }
    void Close()
    {
        Destroy(this.gameObject);
    }
}
