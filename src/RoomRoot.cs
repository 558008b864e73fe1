/*
 * Relays the notice tip use click to the tool dialog by message.
 */
using UnityEngine;

public class RoomRoot : MonoBehaviour
{
    [SerializeField]
    GameObject m_PanelToolDlg;

    void OnNoticeTipUseClick()
    {
        m_PanelToolDlg.SendMessage("OnNoticeTipUseClick");
    }
}
