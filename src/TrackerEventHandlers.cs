using UnityEngine;

/// <summary>
/// Contract for behaviours that react to tracking changes. Implementers get no argument, so they
/// must query the attached trackables themselves to learn which one changed.
/// </summary>
public interface ITrackerEventHandler
{
    /// <summary>
    /// This method is called when the state of a Trackable that is attached with this MonoBehaviour
    /// is changed. If more than one trackable is attached to this behaviour, this method is called every
    /// time the state of any one of the trackable changes.
    /// </summary>
    void OnTrackablesUpdated();
}

/// <summary>
/// Contract for virtual button input. Press and release arrive as separate calls carrying the
/// button, so one handler can serve several buttons by checking which instance it received.
/// </summary>
public interface IVirtualButtonEventHandler
{
    /// <summary>
    /// This method is called when a Virtual Button attached to this behaviour is pressed. If more than one
    /// virtual button is attached to the behaviour, this method is called every time any of the virtual buttons
    /// is pressed.
    /// </summary>
    /// <param name="vb">the pressed Virtual Button</param>
    void OnButtonPressed (VirtualButtonBehaviour vb);

    /// <summary>
    /// This method is called when a Virtual Button attached to this behaviour is released. If more than one
    /// virtual button is attached to the behaviour, this method is called every time any of the virtual buttons
    /// is released.
    /// </summary>
    void OnButtonReleased (VirtualButtonBehaviour vb);
}
