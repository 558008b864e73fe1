/*
 * Component that holds a public int-to-int dictionary named references, created empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class FastGUIOutput : MonoBehaviour {
    public Dictionary<int,int> references = new Dictionary<int,int>();
}
