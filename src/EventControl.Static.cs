/// <summary>
/// The global game event hub reached as a static class (ShopCartView, ShopCartControl): each call
/// goes to EventControlSingleton&lt;GameEventControl, GameEvent&gt;, the hub the controls listen on.
/// </summary>
public static class EventControl
{
    public static void AddEventHandler(object flag, EventHandler eventHandler)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(flag, eventHandler);
    }

    public static void RemoveEventHandler(object flag, EventHandler eventHandler)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(flag, eventHandler);
    }

    public static void TriggerEvent(object flag, params object[] args)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(flag, args);
    }
}
