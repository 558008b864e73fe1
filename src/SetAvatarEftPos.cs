using UnityEngine;

/// <summary>
/// 武器提醒UI到模型位置
/// </summary>
[ExecuteInEditMode]
public class SetAvatarEftPos : MonoBehaviour {

    public GameObject boneRoot;
    public GameObject go;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (boneRoot != null && go != null)
        {
            // Place this object at the transformed point.
            transform.position = go.transform.TransformPoint(boneRoot.transform.InverseTransformPoint(boneRoot.transform.GetChild(0).localPosition));
        }
	}
}
