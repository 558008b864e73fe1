/*
 * Exposes three pairs of Inspector-assigned transforms, and holds three private offset transforms
 * and nine float fields. The Start and Update bodies are empty, so attaching the component has no
 * per-frame effect.
 */
using UnityEngine;

public class RiderUpdatePos : MonoBehaviour {
	public Transform pos0_s = null;
	public Transform pos0_t = null;

	public Transform pos1_s = null;
	public Transform pos1_t = null;

	public Transform pos2_s = null;
	public Transform pos2_t = null;

	private Transform offset0 = null;
    private Transform offset1 = null;
    private Transform offset2 = null;

    private float tempPos0_0;
    private float tempPos0_1;
    private float tempPos0_2;

    private float tempPos1_0;
    private float tempPos1_1;
    private float tempPos1_2;

    private float tempPos2_0;
    private float tempPos2_1;
    private float tempPos2_2;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
