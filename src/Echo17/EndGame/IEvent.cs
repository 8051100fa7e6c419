namespace Echo17.EndGame
{
/// <summary>
/// Used to describe what action will take place when the AudioEvent is fired
/// </summary>
public enum AUDIOEVENTACTION
{
    /// <summary>
    /// Loads the audio clip into memory. The numbers are stable, since GetAudioEventAction exposes
    /// them as ints.
    /// </summary>
    LoadAsset = 0,
    /// <summary>
    /// Unloads the audio clip from memory.
    /// </summary>
    UnLoadAsset = 1,
    /// <summary>
    /// Play the current audio asset.
    /// </summary>
    Play = 2,
    /// <summary>
    /// Stop the current audio clip.
    /// </summary>
    Stop = 3,
    /// <summary>
    /// Pause the current audio
    /// </summary>
    Pause = 4,
    /// <summary>
    /// Stops all AudioEvents
    /// </summary>
    StopALL = 5
}
/// <summary>
/// Used to describe the action that will cause the AudioEvent to fire.
/// </summary>
public enum AUDIOEVENTTRIGGER
{
    /// <summary>
    /// Named after Unity's MonoBehaviour lifecycle callbacks. The int values are fixed and should
    /// not be renumbered.
    /// </summary>
    OnStart = 0,
    OnAwake = 1,
    OnEnable = 2,
    OnDisable = 3,
    OnDestroy = 4
}
/// <summary>
/// Defines a Event.
/// </summary>
public interface IEvent
{
    /// <summary>
    /// Gets the EventName.
    /// </summary>
    /// <returns>System.String</returns>
    string GetName();
    /// <summary>
    /// Returns the parent UnityEngine.GameObject.
    /// </summary>
    /// <returns>UnityEngine.GameObject</returns>
    UnityEngine.GameObject GetParentGameObject();
    /// <summary>
    /// Gets the action of the AudioEvent as a string.
    /// </summary>
    /// <returns>System.String</returns>
    string GetAudioEventActionString();
    /// <summary>
    /// Gets the action of the AudioEvent as an int.
    /// </summary>
    /// <returns>System.Int32</returns>
    int GetAudioEventAction();
}
/// <summary>
/// Defines functionality for a class to listen for Events.
/// </summary>
public interface IEventListener
{
    /// <summary>
    /// Handles an incoming Event.
    /// </summary>
    /// <param name="evt">The event to listen for.</param>
    /// <returns>System.Boolean</returns>
    bool HandleEvent(IEvent evt);
}
}
