/// <summary>
/// Callback that takes an optional next step id, which defaults to zero.
/// </summary>
public delegate void StepOverDelegate(int nextStepId = 0);
