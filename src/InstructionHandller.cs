/*
 * Handles an instruction from string parameters with a step-over delegate, and can be stopped.
 */
using UnityEngine;

public interface InstructionHandller
{
    void HandleInstruction(StepOverDelegate stepOverDel, string[] param);
    void Stop();
}
