/*
 * Singleton that routes named audio events to listeners and sets listener and group volumes each
 * frame. Listeners register under an event name in a table of ArrayLists. Events queued by
 * QueueEvent wait until Update, where TriggerEvent passes each one to the HandleEvent of every
 * listener under its name. Each frame first sets the listener volume, then drains the queue, then
 * recomputes the SFX and MUSIC group volumes from the game preferences and master values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Echo17.EndGame;

public class AudioController : MonoBehaviour 
{
	
	/// <summary>
	/// Set true in Awake.
	/// </summary>
	[HideInInspector]
	public bool m_IsInitialised 										= false;

	// Singleton instance
	// Should be placed on a parent game object that's not Destroyed on Load
	private static 	AudioController 	aInstance;
	/// <summary>
	/// When true, Awake keeps this object alive across scene loads.
	/// </summary>
	public 	bool					m_dontDestroyOnLoad					= true;
	
	//Pitch, Volume, Tone
	public	float					m_audioListenerVolume				= 1.0f;
	
	public	float					m_groupMasterVolume					= 1.0f;	
	public	float					m_groupMasterPitch					= 1.0f;	
	
	public	float					m_userPreferencesSFXVolume			= 1.0f;
	public	float					m_userPreferencesMusicVolume		= 1.0f;
	
	//Event system
	private Hashtable				m_listenerTable						= new Hashtable();
	/// <summary>
	/// Holds IEvent objects; QueueEvent enqueues only names that already have an entry in the
	/// listener table.
	/// </summary>
	private Queue 					m_eventQueue						= new Queue();
	/// <summary>
	/// Everything in this list is destroyed by ClearActiveGameObjects.
	/// </summary>
	public List<GameObject>			m_activeGameObjects					= new List<GameObject>();
	
	//Limits
	public  bool					m_limitQueueProcesing				= false;
	/// <summary>
	/// Compared against time that accumulates only on failed dispatches. With a limit of 0.05 and a
	/// deltaTime of 0.02, three failures sum to 0.06, so the next check returns and leaves the rest
	/// of the queue for the next frame.
	/// </summary>
	public  float					m_queueProcessTime;	
	
	//Debug
	public  bool					m_debugEventSystem					= false;
	public  bool					m_debugAnimationSystem				= false;
	public  bool					m_debugParticleSystem				= false;
	public 	bool					m_debugSceneViewObjects				= false;
	
	//MasterGroups
	public AudioGroupComponent[]	m_groupComponents;
	
	//Singleton Instance
	public static AudioController instance
    {
        get
        {
            // Looked up lazily and cached; when no AudioController exists this returns null, which
            // is why callers check instance before using it.
            if (aInstance == null)
            {
                aInstance = FindObjectOfType(typeof(AudioController)) as AudioController;
            }
 
            return aInstance;
        }
    }
	
	void OnDestroy()
	{
		// Clearing the cache makes the next access search the scene again.
		aInstance = null;
	}
	
	void OnApplicationQuit()
	{
		AudioListener.volume = 0.0f;
		aInstance = null;
		Utilities.Log("AUDIO - Listener volume: " + AudioListener.volume);
	}
	
	public void ClearActiveGameObjects()
	{
		Utilities.Log("AUDIO - Clear all gameobjects!");
		
		// Iterates backwards so RemoveAt never shifts an index that has not been visited yet.
		for(int i = m_activeGameObjects.Count -1; i >= 0; i--)
		{
			Destroy(m_activeGameObjects[i]);
			m_activeGameObjects.RemoveAt(i);
		}		
	}
	
    void Awake()
	{
		Utilities.Log("AudioController Initializing");
		m_IsInitialised = true;
		if(m_dontDestroyOnLoad)
		{
			DontDestroyOnLoad(this);
		}
		// Groups are collected only here, so group components added later are never updated.
		m_groupComponents 	= GetComponentsInChildren<AudioGroupComponent>();
	}
	
 	void Update () 
	{
		UpdateListenerVolume();
		ProcessAudioEventQueue();
		UpdateAudioGroups();
	}
	
	public void UpdateAudioGroups()
	{
		foreach( AudioGroupComponent grpComp in m_groupComponents )
		{
			float previousVolume = grpComp.m_actualGroupVolume;
			//for each sfx group, if not paused, update volume settings
			if(grpComp.m_groupName == "SFX")
			{
				// Any time scale other than exactly 1, including 0 or slow motion, silences the
				// SFX groups.
				if(Time.timeScale == 1.0f)
				{
					if( Global.gamePrefs != null )
					{
						m_userPreferencesSFXVolume = Global.gamePrefs.soundVolume;					
						grpComp.SetGroupVolume(m_userPreferencesSFXVolume * m_groupMasterVolume);
					}
					else
					{
						grpComp.SetGroupVolume(m_groupMasterVolume);
					}
					
					grpComp.SetGroupPitch(m_groupMasterPitch);
				}else{
					//silence sfx groups while time is scaled
					grpComp.SetGroupVolume(0.0f);
				}
				// Checked after the volume is set, so muting overrides both branches above.
				if(Global.gamePrefs != null && Global.gamePrefs.bMuteAudio)
				{
					grpComp.SetGroupVolume(0.0f);
				}
				
			}
			//for each music group, update settings
			if (grpComp.m_groupName == "MUSIC")
			{
				// Without game preferences, MUSIC falls back to the master volume alone.
				if( Global.gamePrefs != null && Global.gamePrefs.bMuteAudio)
				{
					grpComp.SetGroupVolume(0.0f);
				}
				else if( Global.gamePrefs != null && !Global.gamePrefs.bMuteAudio )
				{
					m_userPreferencesMusicVolume = Global.gamePrefs.musicVolume;					
					grpComp.SetGroupVolume(m_userPreferencesMusicVolume * m_groupMasterVolume);
				}
				else
				{					
					grpComp.SetGroupVolume(m_groupMasterVolume);	
				}
				
					
						
				grpComp.SetGroupPitch(m_groupMasterPitch);
			}
			// Logged only when this frame's result differs, since this runs every frame.
			if(grpComp.m_actualGroupVolume != previousVolume)
			{
				Utilities.Log("AUDIO - Group " + grpComp.m_groupName + " volume: " + grpComp.m_actualGroupVolume);
			}
		}
	}
	
	public void UpdateListenerVolume()
	{
		float previousVolume = AudioListener.volume;
		// Pausing silences everything through the listener, without touching group volumes.
		if(Global.PAUSE_GAME)
		{
			AudioListener.volume = 0.0f;
		}
		else
		{
			AudioListener.volume = m_audioListenerVolume;
		}
		// Logged only when it changes, since this runs every frame.
		if(AudioListener.volume != previousVolume)
		{
			Utilities.Log("AUDIO - Listener volume: " + AudioListener.volume);
		}
	}
	
	public bool RegisterListener(IEventListener listener, string eventName)
	{
		if ((listener == null) || (eventName == null))
		{
			Utilities.LogWarning("AUDIO - RegisterListener failed, no listener or event name.");
			return false;
		}
		
		// The first registration for a name creates its list.
		if (!m_listenerTable.ContainsKey(eventName))
        {
			 m_listenerTable.Add(eventName, new ArrayList());
		}
		ArrayList listeners = m_listenerTable[eventName] as ArrayList;
		// A duplicate registration is rejected and returns false.
		if (listeners.Contains(listener))
		{
			Utilities.LogWarning("AUDIO - Listener: " + listener.GetType().ToString() + " is already in list for event: " + eventName);
			return false;
		}
		
		if(m_debugEventSystem)
		{
			Utilities.Log("AUDIO - Register Listener: " + listener + " for event: " + eventName);
		}
		listeners.Add(listener);
		return true;
	}
	
	public bool UnregisterListener(IEventListener listener, string eventName)
	{
		// Returns false for an unknown name or absent listener; a list that becomes empty stays in
		// the table.
		if (!m_listenerTable.ContainsKey(eventName)) return false;
		ArrayList listeners = m_listenerTable[eventName] as ArrayList;
		if (!listeners.Contains(listener)) return false;
		
		if(m_debugEventSystem)
		{
			Utilities.Log("AUDIO - UnRegister Listener: " + listener + " for event: " + eventName);
		}
		listeners.Remove(listener);
		return true;
	}
	
	public bool TriggerEvent(IEvent evt)
	{
		string evtName = evt.GetName();
		//Debug output
		if(m_debugEventSystem)
		{
			//if parent gameobject, print name 
			if(evt.GetParentGameObject() != null)
			{
				Utilities.Log("AUDIO - [TIMESTAMP] " + "// " + Time.time + " //  " + "[EVENTNAME]: " + evt.GetName().ToString() + "   [EVENTACTION]: " + evt.GetAudioEventActionString() + "   [PARENTOBJECT]: " + evt.GetParentGameObject());	
			}else{
				Utilities.Log("AUDIO - [TIMESTAMP] " + "// " + Time.time + " //  " + "[EVENTNAME]: " + evt.GetName().ToString() + "   [EVENTACTION]: " + evt.GetAudioEventActionString());
			}
		}
		
		if (!m_listenerTable.ContainsKey(evtName))
		{
			return false;
		}
		
		ArrayList listeners = m_listenerTable[evtName] as ArrayList;
		// Iterating over a snapshot lets a handler register or unregister listeners without
		// breaking the loop.
		foreach (IEventListener listener in listeners.ToArray())
		{
			listener.HandleEvent(evt);
		}
		// Returns true even when the list is empty and whatever the handlers return.
		return true;
	}
	
	public bool QueueEvent(IEvent evt)
	{
		if (!m_listenerTable.ContainsKey(evt.GetName()))
		{
			return false;
		}
				
		m_eventQueue.Enqueue(evt);
		return true;
	}
	
	private void ProcessAudioEventQueue()
	{
		//grab queue timestamp
		float queueTime = 0.0f;
		
		// Without the limit, the whole queue is drained in one frame.
		while (m_eventQueue.Count > 0)
		{
			if(m_limitQueueProcesing)
			{
				if(queueTime > m_queueProcessTime)
				{
					return;
				}
			}
			// pop the event from the queue, 
			IEvent evt = m_eventQueue.Dequeue() as IEvent;
			// then trigger the event
			if(!TriggerEvent(evt))
			{
				// Only failures add time, so successful events never stop processing.
				Utilities.LogWarning("AUDIO - Error Processing: " + evt.GetName());
				if(m_limitQueueProcesing)
				{
					queueTime += Time.deltaTime;
				}
			}
		}	
	}
}
