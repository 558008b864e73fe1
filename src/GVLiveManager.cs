/*
 * Singleton holding one method, GetGVLiveFunction, that performs no work.
 */
using UnityEngine;

public class GVLiveManager : Singleton<GVLiveManager> {

    public void GetGVLiveFunction()
    {
    }
}
