using UnityEngine;

public class EftOffset : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        // This puts the world position at the parent position plus the local offset, leaving out
        // the parent's rotation and scale.
        transform.position = transform.parent.position + transform.localPosition;
	
	}
}
