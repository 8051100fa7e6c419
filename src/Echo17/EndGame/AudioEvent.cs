using UnityEngine;

namespace Echo17.EndGame
{
/// <summary>
/// A named audio event queued on AudioController. Its name picks the listeners (the AudioComponents
/// registered under that name), its action says what they do, and the optional parent GameObject
/// ties a Play, Stop or Pause to one emitter (the 3D forms) instead of the global instances.
/// </summary>
public class AudioEvent : IEvent
{
    private string m_name;
    private AUDIOEVENTACTION m_action;
    private GameObject m_parentGameObject;

    /// <summary>
    /// An event for the global (unparented) instances of the sound.
    /// </summary>
    public AudioEvent(string name, AUDIOEVENTACTION action)
    {
        m_name = name;
        m_action = action;
        m_parentGameObject = null;
    }

    /// <summary>
    /// An event for the instances of the sound that follow parentGameObject.
    /// </summary>
    public AudioEvent(string name, AUDIOEVENTACTION action, GameObject parentGameObject)
    {
        m_name = name;
        m_action = action;
        m_parentGameObject = parentGameObject;
    }

    public string GetName()
    {
        return m_name;
    }

    public GameObject GetParentGameObject()
    {
        return m_parentGameObject;
    }

    public string GetAudioEventActionString()
    {
        return m_action.ToString();
    }

    public int GetAudioEventAction()
    {
        return (int)m_action;
    }
}
}
