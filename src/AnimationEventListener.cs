using System;

using UnityEngine;

/// <summary>
/// This class provides an interface for receiving animation events.
/// You can receive these events by adding an AnimationEvent to an animation sequence
///     with the event's string parameter field set to your receiver's name.
/// </summary>
public class AnimationEventListener : MonoBehaviour
{
    /// <summary>
    /// Starts as a no-op so Invoke never calls a null delegate; setting this field to null makes
    /// Invoke throw.
    /// </summary>
    public Action<string> onEventReceived = (x) => {};

    [Obsolete("Use Invoke Instead")]
    public void OnEventReceived(string arg)
    {
        // Forwards to Invoke so both method names reach the same handler.
        Invoke(arg);
    }

    /// <summary>
    /// Executes event invocation
    /// </summary>
    /// <param name="arg">The string argument defined in AnimationEvent</param>
    public void Invoke(string arg)
    {
        this.onEventReceived(arg);
    }
}
