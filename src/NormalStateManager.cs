/// <summary>
/// Concrete StateManager parameterised with itself, adding no members.
/// </summary>
public class NormalStateManager : StateManager<NormalStateManager> {
    
};
