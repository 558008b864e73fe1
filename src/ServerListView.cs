/*
 * Turns taps in the server list into a chosen server. Enabling the view announces
 * SERVERLIST_VIEW_OPEN with itself and subscribes to list selections; disabling it announces
 * SERVERLIST_VIEW_CLOSE and unsubscribes. A selection highlights one of the two servers in the
 * tapped row, remembers that cell and stores the matching server ID.
 */
using System;
using UnityEngine;

public class ServerListView : BaseView
{
    public UIDataView m_ServerListDataView;
    private int m_preSelect;
    private bool m_preIsServer2;

    public ServerListView()
    {
        return;
    }

    private void Close()
    {
        this.SetGameObjectActive(((Component)this.TransCache).gameObject, false, string.Empty);
        return;
    }

    private void OnDisable()
    {
        this.SetGameObjectActive(base.gameObject, false, string.Empty);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SERVERLIST_VIEW_CLOSE, new object[0]);
        this.m_ServerListDataView.ItemSelected -= new Action<int, int, string>(this.OnServerChange);
        return;
    }

    private void OnEnable()
    {
        this.SetGameObjectActive(base.gameObject, true, string.Empty);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SERVERLIST_VIEW_OPEN, new object[] { this });
        this.m_ServerListDataView.ItemSelected += new Action<int, int, string>(this.OnServerChange);
        return;
    }

    /// <summary>
    /// Flag "1" picks the row's first server and "2" its second; any other flag is ignored.
    /// Example: tapping cell 3 with flag "2" zeroes both alphas of the stored cell, sets
    /// alphaValue2 of cell 3 to 1, stores 3 and saves serverID2 as the player's server.
    /// </summary>
    private void OnServerChange(int cellIndex, int dataIndex, string flag)
    {
        if (flag == "1" || flag == "2")
        {
            bool isServer2 = flag == "2";
            ServerInfoEx info;
            if (this.m_preSelect >= 0)
            {
                // The previous selection is stored and read back as a cell index.
                info = (ServerInfoEx)this.m_ServerListDataView.GetViewDataAt(this.m_preSelect);
                // Clearing both alphas removes the old highlight whichever of the two servers was
                // chosen before.
                info.alphaValue = 0f;
                info.alphaValue2 = 0f;
            }
            info = (ServerInfoEx)this.m_ServerListDataView.GetViewDataAt(cellIndex);
            if (isServer2)
            {
                info.alphaValue2 = 1f;
            }
            else
            {
                info.alphaValue = 1f;
            }
            this.m_preSelect = cellIndex;
            this.m_preIsServer2 = isServer2;
            Singleton<ServerManager>.instance.SetMyServerID(isServer2 ? info.serverID2 : info.serverID);
            // AcceptChanges is called after the alpha and ID updates, so it covers all of them.
            Singleton<ServerCollection>.instance.AcceptChanges();
        }
        return;
    }
}
