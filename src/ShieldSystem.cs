/*
 * Hides the listed objects when the user's shield state is 1 and shows them otherwise, once in
 * Awake and again on each Refresh call.
 */
using UnityEngine;

public class ShieldSystem : MonoBehaviour
{
    public GameObject[] ShieldObject;
    /// <summary>
    /// 屏蔽系统
    /// </summary>
    public ShieldSystem()
    {
        
    }

    void Awake()
    {
        Refresh();
    }

    /// <summary>
    /// 刷新屏蔽信息
    /// </summary>
    public void Refresh()
    {
        bool IsSheild = UserMgr.getInstance.ShieldState == 1;
        for (int i = 0; i < ShieldObject.Length; i++)
        {
            // Null entries are skipped, and SetActive is called only when the state must change;
            // with shield state 1, an active object is deactivated and an inactive one is left
            // alone.
            if (ShieldObject[i] != null
                && ShieldObject[i].activeSelf == IsSheild)
                ShieldObject[i].SetActive(!IsSheild);
        }
    }
}
