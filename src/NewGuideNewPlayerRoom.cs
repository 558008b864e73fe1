/// <summary>
/// Supplies fake roles to the room during the guide's new-player room step. HandleInstruction
/// parses the role fields and reports the step over at once. It keeps a LeaveScene handler running,
/// so the fake roles outlive the step. newPlayerRoomState is 0 while inactive, 1 while
/// GetFakePlayerField returns roles, and 2 after leaving the room for the intermediate state.
/// Leaving any other scene in state 2 resets it to 0 and calls Stop.
/// </summary>
public class NewGuideNewPlayerRoom : IFakeRoleDataSource, InstructionHandller
{
    StepOverDelegate stepCallBack = null;
    PlayerField[] playerField;
    PlayerField[] playerFieldBaby;
    int fakeRoleCount = 0;
    int newPlayerRoomState = 0;

    public void HandleInstruction(StepOverDelegate stepOverDel, string[] param)
    {
        stepCallBack = stepOverDel;
        playerField = new PlayerField[param.Length];
        playerFieldBaby = new PlayerField[param.Length];
        newPlayerRoomState = 0;
        fakeRoleCount = 0;
        // Only the first two entries are read. Each is ';'-separated: gender, name and five part
        // ids, optionally followed by the same seven fields for a baby role, fourteen in all.
        // Entries with fewer than seven fields are skipped.
        for (int i = 0; i < 2; i++)
        {
            string[] strs = param[i].Split(';');
            if (strs.Length >= 7)
            {
                // fakeRoleCount is reset for each instruction and counts the parsed roles.
                ++fakeRoleCount;
                playerField[i] = new PlayerField();
                playerField[i].Gender = int.Parse(strs[0]);
                playerField[i].PlayerName = strs[1];
                playerField[i].parts[0] = int.Parse(strs[2]);
                playerField[i].parts[1] = int.Parse(strs[3]);
                playerField[i].parts[2] = int.Parse(strs[4]);
                playerField[i].parts[3] = int.Parse(strs[5]);
                playerField[i].parts[4] = int.Parse(strs[6]);
                if(strs.Length >= 14)
                {
                    playerFieldBaby[i] = new PlayerField();
                    playerFieldBaby[i].Gender = int.Parse(strs[7]);
                    playerFieldBaby[i].PlayerName = strs[8];
                    playerFieldBaby[i].parts[0] = int.Parse(strs[9]);
                    playerFieldBaby[i].parts[1] = int.Parse(strs[10]);
                    playerFieldBaby[i].parts[2] = int.Parse(strs[11]);
                    playerFieldBaby[i].parts[3] = int.Parse(strs[12]);
                    playerFieldBaby[i].parts[4] = int.Parse(strs[13]);
                }
            }
        }

        // Already in the room, so the fake roles take effect now rather than on a later scene
        // change.
        if (SwitchSceneManager.instance.GetCurState() == State.StateRoom)
        {
            newPlayerRoomState = 1;
            DanceNetwork.fakeRoleDataSource = this;
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NEWGUIDE_ADDFAKEROLEINFO, new object[1] { this });

            ModelLocator.getInstance.byIsNewPlayerRoom = true;
        }

        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.AddEventHandler(GlobleEvent.LeaveScene, OnLeaveScene);
        
        StepOver();
    }

    void StepOver()
    {
        stepCallBack(0);
    }

    public void Stop()
    {
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.LeaveScene, OnLeaveScene);
        DanceNetwork.fakeRoleDataSource = null;
        ModelLocator.getInstance.byIsNewPlayerRoom = false;
        
    }

    /// <summary>
    /// Returns a new array holding the first fakeRoleCount roles, or null while the state is 0.
    /// </summary>
    public PlayerField[] GetFakePlayerField()
    {
        if (newPlayerRoomState >= 1)
        {
            PlayerField[] t_playerFileds = new PlayerField[fakeRoleCount];
            for (int i = 0; i < fakeRoleCount; i++)
            {
                t_playerFileds[i] = playerField[i];
            }
            return t_playerFileds;
        }
        return null;
    }

    void OnLeaveScene(params object[] objs)
    {
        // objs[0] is the State of the scene being left, as an int.
        if ((int)objs[0] == (int)State.StateRoom)
        {
            if (newPlayerRoomState == 0)
            {
                newPlayerRoomState = 1;
            }
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NEWGUIDE_ADDFAKEROLEINFO, new object[1]{this});
            DanceNetwork.fakeRoleDataSource = this;
            ModelLocator.getInstance.byIsNewPlayerRoom = true;
        }
        else if ((int)objs[0] == (int)State.StateRoomIntermediate)
        {
            newPlayerRoomState = 2;
        }
        else if (newPlayerRoomState == 2)
        {
            newPlayerRoomState = 0;
            Stop();
        }
    }
}
