using System.Collections.Generic;
using Xunit;

// The global game-event hub (EventControlSingleton) that every control and view talks through.
public class EventHubTests
{
    [Fact]
    public void HandlerRunsOnceEachTriggerUntilRemoved()
    {
        EventControlSingleton<GameEventControl, GameEvent> hub = Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance;
        hub.Clear();
        List<object> seen = new List<object>();
        EventHandler handler = args => seen.Add(args[0]);
        hub.AddEventHandler(GameEvent.LOGIN_VIEW_OPEN, handler);
        hub.AddEventHandler(GameEvent.LOGIN_VIEW_OPEN, handler);
        hub.TriggerEvent(GameEvent.LOGIN_VIEW_OPEN, "view");
        hub.TriggerEvent(GameEvent.SOCKET_CONNECT_SUCESS, "other");
        hub.RemoveEventHandler(GameEvent.LOGIN_VIEW_OPEN, handler);
        hub.TriggerEvent(GameEvent.LOGIN_VIEW_OPEN, "late");
        Assert.Equal(new object[] { "view" }, seen.ToArray());
    }

    [Fact]
    public void EnumFlagReachesTheIntKeyedSceneHub()
    {
        // Scene and UI events go through the int-keyed hub with GlobleEvent values as flags.
        EventControlSingleton<GlobleEventController, int> hub = Singleton<EventControlSingleton<GlobleEventController, int>>.instance;
        hub.Clear();
        List<object> seen = new List<object>();
        hub.AddEventHandler(GlobleEvent.EnterScene, args => seen.Add(args[0]));
        hub.TriggerEvent((int)GlobleEvent.EnterScene, State.StateLogin);
        hub.TriggerEvent(GlobleEvent.EnterScene, State.StateCommunityHall);
        Assert.Equal(new object[] { State.StateLogin, State.StateCommunityHall }, seen.ToArray());
    }
}
