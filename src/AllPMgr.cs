/*
 * Singleton whose every method does nothing, and isOn always returns false.
 */
using UnityEngine;

internal class AllPMgr : Singleton<AllPMgr> {
    public void inputKey(int key, object o) { }
    public bool isOn() { return false; }
    public void changeNotes(int level) { }
    public void update() { }
    public void space() { }

}
