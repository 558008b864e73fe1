/*
 * Unity component, listed under System/Forward Once Flag, that holds inspector lists of field
 * names, extra objects and a ForwardValue group.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("System/Forward Once Flag")]
public class ForwardOnceFlag : MonoBehaviour
{
    public string[] extraFields;

    public GameObject[] extraItems;


    private class OnceData
    {
    }
    private OnceData _onceData = new OnceData() ;

    public List<ForwardValue> onceGroup = new List<ForwardValue>();



}
