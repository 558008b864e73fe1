using UnityEngine;

public class EftOffset : MonoBehaviour {

	private Vector3 offset;

	// Use this for initialization
	void Start () {
		offset = transform.localPosition;
	
	}
	
	// Update is called once per frame
	void Update () {

        // This puts the world position at the parent position plus the local offset, leaving out
        // the parent's rotation and scale.
        transform.position = transform.parent.position + offset;
	
	}
}
