// Stand-in for NGUI's SpringPosition: eases an object's local position to a target.
using UnityEngine;

public class SpringPosition : MonoBehaviour
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;

    void Update()
    {
        Transform trans = transform;
        Vector3 after = Vector3.Lerp(trans.localPosition, target, Mathf.Clamp01(strength * Time.deltaTime));
        if ((after - target).magnitude < 0.01f)
        {
            trans.localPosition = target;
            enabled = false;
            return;
        }
        trans.localPosition = after;
    }

    /// <summary>Starts (or retargets) the spring on go toward pos.</summary>
    public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPosition sp = go.GetComponent<SpringPosition>();
        if (sp == null) sp = go.AddComponent<SpringPosition>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }
}
