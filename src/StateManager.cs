using UnityEngine;

/// <summary>
/// Base of the table and scene managers reached as T.instance: a Singleton that also holds the
/// current scene's root object (IStateManager.state), set by StateLobby and StateGarden.
/// </summary>
public class StateManager<T> : Singleton<T>, IStateManager where T : new()
{
    public GameObject state { get; set; }
}
