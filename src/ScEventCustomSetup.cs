using UnityEngine;

/// <summary>
/// An option to add custom animations or input changes for event. Note: Loader does not get disabled on start of an event.  
/// Keep in mind when modifying this behavior, investigate that the event supports this change.
/// </summary>
public abstract class ScEventCustomSetup : MonoBehaviour
{
    /// <summary>
    /// Every subclass must provide both the start and the end hook.
    /// </summary>
    public abstract void CustomEventSetup();
    public abstract void CustomEventEnd();
}
