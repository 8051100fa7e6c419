/*
 * Scales a group volume and pitch from its authored base values and pushes them every frame to
 * each AudioComponent below this object. Start caches the children and applies the base values
 * once. SetGroupVolume and SetGroupPitch only store a clamped result, which reaches the children
 * on the next Update.
 */
using UnityEngine;

public class AudioGroupComponent : MonoBehaviour
{
    
    //internal storage or values
    public float m_actualGroupVolume;
    public float m_actualGroupPitch;
    public AudioComponent[] m_audioComponents;
    
    //public 
    public string m_groupName = "";
    public float m_groupVolume = 1.0f;
    public float m_groupPitch = 1.0f;


	// Use this for initialization
	void Start ()
    {
        m_actualGroupVolume = m_groupVolume;
        m_actualGroupPitch = m_groupPitch;
        // Only components present at Start are cached; call RegisterWithGroup after adding
        // children later.
        m_audioComponents = this.GetComponentsInChildren<AudioComponent>();

        //update all audiocomponents
        foreach (AudioComponent ac in m_audioComponents)
        {
            ac.SetVolume(m_actualGroupVolume);
            ac.SetPitch(m_actualGroupPitch);
        }
	}

    public void RegisterWithGroup()
    {
        m_audioComponents = this.GetComponentsInChildren<AudioComponent>();
    }

    /// <summary>
    /// Volume is the base multiplied by the input and clamped to 0..1; for example, 0.8 * 1.5 = 1.2
    /// becomes 1.0.
    /// </summary>
    public void SetGroupVolume(float _inVolume)
    {
        float groupVolume = m_groupVolume * _inVolume;
        groupVolume = Mathf.Clamp(groupVolume, 0.0f, 1.0f);
        m_actualGroupVolume = groupVolume;
    }

    /// <summary>
    /// Pitch is clamped to -3..3; for example, 2.0 * 2.0 = 4.0 becomes 3.0.
    /// </summary>
    public void SetGroupPitch(float _inPitch)
    {
        float groupPitch = m_groupPitch * _inPitch;
        groupPitch = Mathf.Clamp(groupPitch, -3.0f, 3.0f);
        m_actualGroupPitch = groupPitch;
    }

	// Update is called once per frame
	void Update ()
    {
        UpdateAudioComponents();
	}

    public void UpdateAudioComponents()
    {
        //update all audiocomponents
        foreach (AudioComponent ac in m_audioComponents)
        {
            ac.SetVolume(m_actualGroupVolume);
            ac.SetPitch(m_actualGroupPitch);
        }
    }
}
