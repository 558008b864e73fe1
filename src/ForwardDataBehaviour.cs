/*
 * Base for event components that take a data string through ForwardData.
 */
using UnityEngine;

public abstract class ForwardDataBehaviour : EventBehaviour
{
    public abstract void ForwardData(string what);
}
