/// <summary>
/// Builds the rows of a server selection list from server records, two servers per row: each
/// ServerInfoEx holds a left slot and an optional second slot, and its title names the section the
/// row belongs to. CreateData first adds rows for the player's own servers, or the selected server
/// alone when that list is empty. It then pairs the remaining updatable servers, starting a new row
/// when a run of new servers ends. Rows are stored under consecutive keys from 0, and an alpha
/// value of 1 marks the selected server's slot.
/// </summary>
public class ServerInfoEx
{
    public int serverID;
    public string serverName;
    public int state;            
    public string title;
    //display al
    public bool isNew;
    public float alphaValue;

    // server 2
    public bool hasServer2;
    public int serverID2;
    public string serverName2;
    public int state2;
    public string title2;
    //display al
    public bool isNew2;
    public float alphaValue2;

    public ServerState M_ServerState
    {
        get{
            return (ServerState)state;
        }
    }
    public ServerState M_ServerState2
    {
        get{
            return (ServerState)state2;
        }
    }
}

/// <summary>
/// Titles are chosen by position in ServerTypeStr: 0 for the lone selected server, 3 for own
/// servers, 1 for new servers and 2 for the rest.
/// </summary>
public class ServerCollection : CollectionSingleton<ServerCollection, ServerInfoEx, int>
{
    string[] ServerTypeStr = new string[]
    {
        "推荐登录",
        "推荐服务器",
        "服务器列表",
        "上次登录",
    };

	protected override int  indexerFieldID
	{
		get
		{
			return 1;
		}
	}
    
    /// <summary>
    /// Resets the second slot, so a row built only by this method shows one server.
    /// </summary>
    private void InitServerInfoEx_1(ServerInfoEx sInfoEx, ServerInfo sInfo, int mySelServerID)
    {
        sInfoEx.serverID = sInfo.serverID;
        sInfoEx.serverName = sInfo.name;
        sInfoEx.state = sInfo.status;
        sInfoEx.isNew = sInfo.isNew != 0;
        sInfoEx.hasServer2 = false;
        sInfoEx.alphaValue = (mySelServerID == sInfoEx.serverID) ? 1 : 0;
        sInfoEx.alphaValue2 = 0;
    }
    private void InitServerInfoEx_2(ServerInfoEx sInfoEx, ServerInfo sInfo, int mySelServerID)
    {
        sInfoEx.serverID2 = sInfo.serverID;
        sInfoEx.serverName2 = sInfo.name;
        sInfoEx.state2 = sInfo.status;
        sInfoEx.isNew2 = sInfo.isNew != 0;
        sInfoEx.hasServer2 = true;
        sInfoEx.alphaValue2 = (mySelServerID == sInfoEx.serverID2) ? 1 : 0;
    }

    /// <summary>
    /// Clears the old rows and rebuilds them all; dicIndex keeps the row keys consecutive across
    /// both sections.
    /// </summary>
    public void CreateData(System.Collections.Generic.Dictionary<int, ServerInfo> dic, int mySelServerID, System.Collections.Generic.List<int> myServerIDList)
    {
        _informations.Clear();
        int dicIndex = 0;
        ServerInfoEx sInfoEx = null;

        //登录的服务器一定要加入
        if (myServerIDList.Count == 0)
        {
            sInfoEx = new ServerInfoEx();
            sInfoEx.title = ServerTypeStr[0];
            // With an empty list, mySelServerID must be a key of dic, or the indexer throws.
            ServerInfo sInfo = dic[mySelServerID];
            InitServerInfoEx_1(sInfoEx, sInfo, mySelServerID);
            _informations.Add(dicIndex++, sInfoEx);
        }
        else
        {
            for (int serverIndex = 0; serverIndex < myServerIDList.Count; serverIndex++)
            {
                ServerInfo sInfo = dic[myServerIDList[serverIndex]];
                // Even positions start a row and odd positions finish and store it; with three own
                // servers the third stays open until the check below stores it alone.
                if (serverIndex % 2 == 0)
                {
                    sInfoEx = new ServerInfoEx();
                    sInfoEx.title = ServerTypeStr[3];
                    InitServerInfoEx_1(sInfoEx, sInfo, mySelServerID);
                }
                else
                {
                    InitServerInfoEx_2(sInfoEx, sInfo, mySelServerID);
                    _informations.Add(dicIndex++, sInfoEx);
                }
            }
            if (myServerIDList.Count % 2 == 1)
            {
                _informations.Add(dicIndex++, sInfoEx);
            }
        }

        int index = 0;
        bool isNewWantHide = false;
        foreach (var item in dic)
        {
            ServerInfo sInfo = item.Value;

            // Servers with isUpdate false are left out of the list.
            if (!sInfo.isUpdate)
            {
                continue;
            }

            // Servers already shown in the own-servers section are skipped so none appears twice.
            bool isSelectedID = (sInfo.serverID == mySelServerID);
            if (!isSelectedID)
            {
                for (int serverIndex = 0; serverIndex < myServerIDList.Count; serverIndex++)
                {
                    if (myServerIDList[serverIndex] == sInfo.serverID)
                    {
                        isSelectedID = true;
                        break;
                    }
                }
            }

            if (isSelectedID)
            {
                continue;
            }

            bool isNew = (sInfo.isNew == 1);

            // When a non-new server follows a new one and the current row holds only one server,
            // that half row is stored and counting restarts. With new A, B, C then old D, the rows
            // are A and B, then C alone, then D under the list title.
            if ((!isNew) && isNewWantHide)
            {
                if (index % 2 == 1)
                {
                    sInfoEx.hasServer2 = false;
                    _informations.Add(dicIndex++, sInfoEx);
                }
                index = 0;
                isNewWantHide = false;
            }

            // A row takes its title from the server that starts it, so the second slot may differ
            // in newness only when no split happened.
            if (index % 2 == 0)
            {
                sInfoEx = new ServerInfoEx();
                sInfoEx.title = isNew ? ServerTypeStr[1] : ServerTypeStr[2];
                InitServerInfoEx_1(sInfoEx, sInfo, mySelServerID);
            }
            else
            {
                InitServerInfoEx_2(sInfoEx, sInfo, mySelServerID);
                
                _informations.Add(dicIndex++, sInfoEx);
            }
            index++;
            isNewWantHide = isNew;
        }
        // Stores the last row when it holds only one server.
        if (index % 2 == 1)
        {
            _informations.Add(dicIndex++, sInfoEx);
        }
    }
}
