using UnityEngine;
using System.Collections.Generic;
using Echo17.EndGame;

/// <summary>
/// Pools m_instanceLimit AudioSource children. Active sources are kept newest first at index 0,
/// free ones at the front of the inactive list.
/// Listens on AudioController for the events named like its GameObject.
/// </summary>
public class AudioComponent : MonoBehaviour, IEventListener
{
	//Database
    public AudioClip[] 				m_audioClips;
	public int						m_instanceLimit;
		
	//Sources Settings
	public bool						m_playOnAwake;
	public bool						m_mute;
	public bool						m_ignoreListenerVolume;
	public bool						m_bypassEffects;
	public bool						m_loop;
	public bool						m_randomiseStartSeekTime;
	public float					m_initialDelayTime			= 0.0f;
	
	/// <summary>
	/// Multiplies each instance's random volume to give its target volume.
	/// </summary>
	public float					m_groupVolume;
	private float					m_groupPitch;
	
	public float					m_fadeInTime;
	
	public enum FADETYPE
	{
		Linear,
		SCurve
	}
	
	public FADETYPE					m_fadeInType				= AudioComponent.FADETYPE.Linear;
	public float					m_fadeOutTime;
	public FADETYPE					m_fadeOutType				= AudioComponent.FADETYPE.Linear;

	
	public enum ROLLOFFCURVE
	{
		LogarithmicRolloff,
		LinearRolloff
	}
	
	public ROLLOFFCURVE				m_rolloffCurve				= AudioComponent.ROLLOFFCURVE.LogarithmicRolloff;
	public float					m_spread;
	public float					m_pan2D						= 0.0f;
	public bool						m_screenScaleRolloff		= false;
	public bool						m_screenScaling2D			= false;
	public bool						m_debugDrawSphere			= true;
	
	public enum STEALINGBEHAVIOUR
	{
		StealNewest,
		JustFail
	}
	
	public STEALINGBEHAVIOUR		m_stealingBehaviour			= AudioComponent.STEALINGBEHAVIOUR.JustFail;
	public int						m_priority					= 128;
	
	public float					m_volumeMin					= 1.0f;
	public float					m_volumeMax					= 1.0f;
	
	public float					m_minPitch					= 1.0f;
	public float					m_maxPitch					= 1.0f;
	public float					m_dopplerLevel				= 1.0f;
	public float					m_minDistance				= 1.0f;
	public float					m_maxDistance				= 500.0f;
	public float					m_panLevel					= 1.0f;
	
	//AudioObject
	public class AudioObject
	{
		public GameObject gmeObj { get; set; }
		public GameObject parentGmeObj { get; set; }	
		public bool fadeOut		= false;
		public bool fadeIn		= false;
		public float fadeStartVolume	= 0.0f;
		public float fadeFinalVolume	= 0.0f;
		public float currentTimeFading	= 0.0f;
		public float volume				= 0.0f;
		public float targetVolume		= 0.0f;
		public float currentTime 		= 0.0f;
	}
	
	public List<AudioComponent.AudioObject> m_activeAudioSources 		= new List<AudioComponent.AudioObject>();
	public List<AudioComponent.AudioObject> m_inactiveAudioSources 		= new List<AudioComponent.AudioObject>();
	
	public List<AudioComponent.AudioObject> m_activeAudioSourceToRemove	= new List<AudioComponent.AudioObject>();
	
	/// <summary>
	/// While false, paused sources are not recycled as finished.
	/// </summary>
	private bool m_focus 												= true;

	void OnDrawGizmosSelected()
    {
        // Display the min and max distance when selected
		if( m_debugDrawSphere )
		{
	        Gizmos.color = Color.red;
			Gizmos.DrawWireSphere(transform.position, m_minDistance);
			Gizmos.DrawWireSphere(transform.position, m_maxDistance);
		}
    }

	void Awake()
	{
	}
	
	void Start () 
	{
	}
	
	/// <summary>
	/// Losing focus pauses every playing source and stores its time; regaining focus restarts it
	/// and then seeks back, since Play is called before the time is restored.
	/// </summary>
	void OnApplicationFocus( bool focusStatus )
	{
		if( focusStatus == false )
		{
			m_focus = focusStatus;
			foreach( AudioComponent.AudioObject audioObj in m_activeAudioSources )
			{
				if( audioObj.gmeObj.audio.isPlaying )
				{
					audioObj.currentTime = audioObj.gmeObj.audio.time;	
					audioObj.gmeObj.audio.Pause();
				}
			}
		}
		else if( focusStatus == true )
		{
			m_focus = focusStatus;
			foreach( AudioComponent.AudioObject audioObj in m_activeAudioSources )
			{
				if( !audioObj.gmeObj.audio.isPlaying )
				{
					audioObj.gmeObj.audio.Play();
					audioObj.gmeObj.audio.time = audioObj.currentTime;
				}
			}
		}
	}
	
	void OnEnable()
	{
        //Pool audio sources as child objects
        if (m_inactiveAudioSources.Count + m_activeAudioSources.Count < m_instanceLimit)
		{
            for (int x = m_inactiveAudioSources.Count + m_activeAudioSources.Count; x < m_instanceLimit; ++x)
			{
				GameObject tempObj = new GameObject("AudioSource: " + x);
				tempObj.AddComponent<AudioSource>();
				tempObj.transform.parent = transform;
				// Pooled objects stay inactive until a play call takes them.
				tempObj.active = false;
				AudioComponent.AudioObject obj = new AudioComponent.AudioObject();
				obj.gmeObj 			= tempObj;
				obj.parentGmeObj 	= null;
				m_inactiveAudioSources.Insert(0, obj);
            }
        }
		//listen for the events named after this object
		if(AudioController.instance != null)
		{
			AudioController.instance.RegisterListener(this, name);
		}
		//play on awake
		if(m_playOnAwake)
		{
			AudioComponentPlay();
		}
	}
	
	/// <summary>
	/// Runs the queued event's action. With a parent GameObject, Play, Stop and Pause act on the
	/// instances that follow it; without one, on the global instances. StopALL stops every instance.
	/// </summary>
	public bool HandleEvent(IEvent evt)
	{
		GameObject parent = evt.GetParentGameObject();
		switch((AUDIOEVENTACTION)evt.GetAudioEventAction())
		{
		case AUDIOEVENTACTION.Play:
			if(parent != null)
			{
				AudioComponentPlay3D(parent);
			}else{
				AudioComponentPlay();
			}
			return true;
		case AUDIOEVENTACTION.Stop:
			if(parent != null)
			{
				AudioComponentStop3D(parent);
			}else{
				AudioComponentStop();
			}
			return true;
		case AUDIOEVENTACTION.Pause:
			if(parent != null)
			{
				AudioComponentPause3D(parent);
			}else{
				AudioComponentPause();
			}
			return true;
		case AUDIOEVENTACTION.StopALL:
			AudioComponentStopAllImmediate();
			return true;
		}
		// The clips are held by m_audioClips, so there is nothing to load or unload here.
		return false;
	}
	
	void OnDisable()
	{
		if(AudioController.instance != null)
		{
			AudioController.instance.UnregisterListener(this, name);
		}
	}
	
	/// <summary>
	/// Destroys the pooled objects from all three lists, since they are owned here, and stops
	/// listening.
	/// </summary>
	void OnDestroy()
	{
		if(AudioController.instance != null)
		{
			AudioController.instance.UnregisterListener(this, name);
		}
		foreach( AudioComponent.AudioObject obj in m_inactiveAudioSources )
		{
			Destroy(obj.gmeObj);
		}
		foreach( AudioComponent.AudioObject obj in m_activeAudioSources )
		{
			Destroy(obj.gmeObj);
		}
		foreach( AudioComponent.AudioObject obj in m_activeAudioSourceToRemove )
		{
			Destroy(obj.gmeObj);
		}
		
		m_inactiveAudioSources.Clear();
		m_activeAudioSources.Clear();
		m_activeAudioSourceToRemove.Clear();
	}
	
	void Update () 
	{
		UpdateActiveAudioList();
	}
	
	//update active audio sources
	private void UpdateActiveAudioList()
	{
		//update the active audio sources in the active list, update there settings and cleanup when done
		if(m_activeAudioSources.Count > 0)
		{
			foreach(AudioComponent.AudioObject audioObj in m_activeAudioSources)
			{
				UpdateProperties(audioObj);
				UpdateVolume(audioObj);
				UpdatePosition(audioObj);
				
	
				//move the finished items to inactive list
				if(!audioObj.gmeObj.audio.isPlaying && m_focus)
				{
					audioObj.gmeObj.active = false;
					m_inactiveAudioSources.Insert(0, audioObj);
					// Removal is deferred because the active list cannot change during its
					// foreach.
					m_activeAudioSourceToRemove.Add(audioObj);
				}
			}
			//move the finished items to inactive list
			foreach(AudioComponent.AudioObject audioObj in m_activeAudioSourceToRemove)
			{
				m_activeAudioSources.Remove(audioObj);
			}
			m_activeAudioSourceToRemove.Clear();
		}
	}
	
	public void SetVolume( float _inVolume )
	{
		m_groupVolume = _inVolume;
	}
	
	public void SetPitch( float _inPitch )
	{
		m_groupPitch = _inPitch;
	}
		
	/// <summary>
	/// Reapplied every frame, so inspector changes reach sources already playing.
	/// </summary>
	private void UpdateProperties( AudioComponent.AudioObject audioObj )
	{
		audioObj.gmeObj.audio.priority				= m_priority; 
		audioObj.gmeObj.audio.playOnAwake			= false; 
		audioObj.gmeObj.audio.mute					= m_mute;
		audioObj.gmeObj.audio.bypassEffects			= m_bypassEffects;
		audioObj.gmeObj.audio.loop					= m_loop;
		audioObj.gmeObj.audio.dopplerLevel			= m_dopplerLevel;
		//rolloff
		if(m_rolloffCurve == AudioComponent.ROLLOFFCURVE.LogarithmicRolloff)
		{
			audioObj.gmeObj.audio.rolloffMode			= AudioRolloffMode.Logarithmic;
		}
		if(m_rolloffCurve == AudioComponent.ROLLOFFCURVE.LinearRolloff)
		{
			audioObj.gmeObj.audio.rolloffMode			= AudioRolloffMode.Linear;
		}
		
		if(m_screenScaleRolloff)
		{
			//ui scaling
			audioObj.gmeObj.audio.minDistance				= m_minDistance * Global.INTERFACE_SCALE_RATIO; 
			audioObj.gmeObj.audio.maxDistance				= m_maxDistance * Global.INTERFACE_SCALE_RATIO; 
		}else{
		
			audioObj.gmeObj.audio.minDistance				= m_minDistance; 
			audioObj.gmeObj.audio.maxDistance				= m_maxDistance; 
		}
		
		audioObj.gmeObj.audio.panLevel				= m_panLevel;
		audioObj.gmeObj.audio.spread				= m_spread;
		//2d stereo pan
		if(!m_screenScaling2D)
		{
			audioObj.gmeObj.audio.pan					= m_pan2D;
		}
	}
	
	private void UpdateVolume( AudioComponent.AudioObject audioObj )
	{		
		if(audioObj.gmeObj.audio != null)
		{
			// E.g. random volume 0.8 and group volume 0.5 give 0.4.
			audioObj.targetVolume = (audioObj.volume * m_groupVolume);
			//check if the current source is fading
			if(audioObj.fadeOut)
			{
				audioObj.fadeIn = false;
				audioObj.fadeStartVolume = audioObj.gmeObj.audio.volume;
				audioObj.fadeFinalVolume = 0.0f;
				if(audioObj.fadeStartVolume > audioObj.fadeFinalVolume)
				{
					if( m_fadeOutType == AudioComponent.FADETYPE.Linear)
					{
						audioObj.currentTimeFading += Time.fixedDeltaTime;
						float p = audioObj.currentTimeFading / m_fadeOutTime;
						audioObj.gmeObj.audio.volume = Mathf.Lerp(audioObj.fadeStartVolume, audioObj.fadeFinalVolume, p);
					}else{
						// Fade types other than Linear skip the fade and jump to the target
						// volume.
						audioObj.fadeOut = false;
						audioObj.gmeObj.audio.volume = audioObj.targetVolume;
					}
				}else if(audioObj.gmeObj.audio.volume == audioObj.fadeFinalVolume)
				{
					audioObj.gmeObj.audio.Stop();
					audioObj.fadeOut = false;
				}
			}else if(audioObj.fadeIn)
			{
				audioObj.fadeOut = false;
				audioObj.fadeStartVolume = audioObj.gmeObj.audio.volume;
				audioObj.fadeFinalVolume = audioObj.targetVolume;
				// The fade ends when volume reaches the target; Lerp clamps progress at 1.
				if(audioObj.fadeStartVolume < audioObj.fadeFinalVolume)
				{
					audioObj.currentTimeFading += Time.fixedDeltaTime;
					float p = audioObj.currentTimeFading / m_fadeInTime;
					audioObj.gmeObj.audio.volume = Mathf.Lerp(audioObj.fadeStartVolume, audioObj.fadeFinalVolume, p);
				}else{
					audioObj.fadeIn = false;
					audioObj.gmeObj.audio.volume = audioObj.targetVolume;
				}
			}else{
				audioObj.gmeObj.audio.volume = audioObj.targetVolume;
			}
		}else{
			Utilities.LogError("AUDIO - Failed, null audiosource - " + name);
		}
	}
	
	private void UpdatePosition( AudioComponent.AudioObject audioObj )
	{
		if(audioObj.parentGmeObj != null)
		{
			if(m_screenScaling2D)
			{
				//calculate faux stereo pan
				audioObj.gmeObj.audio.pan = ((audioObj.parentGmeObj.transform.position.x * 2.0f) / Global.SCREEN_WIDTH) + -1.0f;
			}else{
				//set the audiosource position back to parent
        		audioObj.gmeObj.transform.position = audioObj.parentGmeObj.transform.position;
			}
		}
	}
	
	//start a sound
	public void AudioComponentPlay()
	{
		AudioComponent.AudioObject sourceObj = null;
		//get an unused member from the stack
		if(m_inactiveAudioSources.Count > 0)
		{
			sourceObj = m_inactiveAudioSources[0];
			m_inactiveAudioSources.RemoveAt(0);	
			// A null parent marks a global instance; only these respond to AudioComponentStop and
			// AudioComponentPause.
			sourceObj.parentGmeObj = null;
			sourceObj.gmeObj.active = true;
			m_activeAudioSources.Insert(0, sourceObj);
		}else{
			if(m_stealingBehaviour == AudioComponent.STEALINGBEHAVIOUR.JustFail)
			{
				Utilities.LogWarning("AUDIO - " + transform.name + " has no free audio sources - JustFail");
			}else if(m_stealingBehaviour == AudioComponent.STEALINGBEHAVIOUR.StealNewest)
			{
				if(m_activeAudioSources.Count > 0)
				{
					Utilities.LogWarning("AUDIO - " + transform.name + " has no free audio sources - StealNewest - " + m_activeAudioSources[0]);
					// The stolen source stays in the active list and is not inserted again.
					sourceObj = m_activeAudioSources[0];
					sourceObj.gmeObj.audio.Stop();
					sourceObj.parentGmeObj = null;
				}else{
					Utilities.LogWarning(transform.name + "AUDIO - FAILED to find audioSource for StealNewset, just fail...");
				}
			}
		}
		
		if(sourceObj != null)
		{
			if(m_ignoreListenerVolume)
			{
				// Never reset to false, so a pooled source keeps this once set.
				sourceObj.gmeObj.audio.ignoreListenerVolume = true;
			}
			//update audiosource settings
			if(m_audioClips != null && sourceObj.gmeObj != null)
			{
				//if only 1 audioclip, set source to use it, otherwise pick one at random
				if( m_audioClips.Length == 1 )
				{
					sourceObj.gmeObj.audio.clip = m_audioClips[ 0 ];
				}
				else if( m_audioClips.Length > 1 )
				{
					// The integer Range excludes the maximum, so every index from 0 to Length-1
					// can be picked. An empty array leaves the previous clip in place.
					sourceObj.gmeObj.audio.clip = m_audioClips[ Random.Range(0, m_audioClips.Length) ];
				}
				//seek to a random start time for playback
				if(m_randomiseStartSeekTime)
				{
					// Needs a clip to be assigned, since its length bounds the seek.
					sourceObj.gmeObj.audio.time = Random.Range(0.0f, sourceObj.gmeObj.audio.clip.length);
				}
				
				//random the volume from min to max values
				sourceObj.volume = Random.Range(m_volumeMin, m_volumeMax);
				//random the pitch from min to mx values
				sourceObj.gmeObj.audio.pitch = Random.Range(m_minPitch, m_maxPitch);
				//pick a make up gain
				sourceObj.targetVolume = sourceObj.volume * m_groupVolume;
				//fadein
				if(m_fadeInTime > 0.0f)
				{
					// Fade-in starts from silence and rises toward the target volume.
					sourceObj.gmeObj.audio.volume = 0.0f;
					sourceObj.fadeStartVolume = sourceObj.gmeObj.audio.volume;
					sourceObj.fadeFinalVolume = sourceObj.targetVolume;
					sourceObj.currentTimeFading = 0.0f;
					sourceObj.fadeIn = true;
					sourceObj.fadeOut = false;
					//start playback
					sourceObj.gmeObj.audio.Play();
				}else{
					sourceObj.fadeIn = false;
					sourceObj.fadeOut = false;
					sourceObj.gmeObj.audio.volume = sourceObj.targetVolume;
					//start playback
					sourceObj.gmeObj.audio.Play();
				}
			}else if(sourceObj.gmeObj == null){
				Utilities.LogWarning("AUDIO - No audioSource for: " + transform.name); 
			}else if(m_audioClips == null){
				Utilities.LogWarning("AUDIO - No audioClips in: " + transform.name); 
			}
		}
	}
	//start a sound at a position
	public void AudioComponentPlay3D(GameObject _parentGameObject)
	{
		AudioComponent.AudioObject sourceObj = null;
		//get an unused member from the stack
		if(m_inactiveAudioSources.Count > 0)
		{
			sourceObj = m_inactiveAudioSources[0];
			m_inactiveAudioSources.RemoveAt(0);	
			// UpdatePosition keeps this source on the parent or pans it by the parent's x.
			sourceObj.parentGmeObj = _parentGameObject;
			sourceObj.gmeObj.active = true;
			m_activeAudioSources.Insert(0, sourceObj);
		}else{
			if(m_stealingBehaviour == AudioComponent.STEALINGBEHAVIOUR.JustFail)
			{
				Utilities.LogWarning("AUDIO - " + transform.name + " has no free audio sources - JustFail");
			}else if(m_stealingBehaviour == AudioComponent.STEALINGBEHAVIOUR.StealNewest)
			{
				if(m_activeAudioSources.Count > 0)
				{
					Utilities.LogWarning("AUDIO - " + transform.name + " has no free audio sources - StealNewest - " + m_activeAudioSources[0]);
					sourceObj = m_activeAudioSources[0];
					sourceObj.gmeObj.audio.Stop();
					sourceObj.parentGmeObj = _parentGameObject;
				}else{
					Utilities.LogWarning(transform.name + "AUDIO - FAILED to find audioSource for StealNewset, just fail...");
				}
			}
		}
		
		if(sourceObj != null)
		{
			//update audiosource settings
			if(m_audioClips != null && sourceObj.gmeObj != null)
			{
				//if only 1 audioclip, set source to use it, otherwise pick one at random
				if( m_audioClips.Length == 1 )
				{
					sourceObj.gmeObj.audio.clip = m_audioClips[ 0 ];
				}
				else if( m_audioClips.Length > 1 )
				{
					sourceObj.gmeObj.audio.clip = m_audioClips[ Random.Range(0, m_audioClips.Length) ];
				}
				//move audiosource to parent gameobject
				if(_parentGameObject != null)
				{
					// Moved now so playback starts at the parent's position before the next
					// Update.
					sourceObj.gmeObj.transform.position = _parentGameObject.transform.position;
				}
				//seek to a random start time for playback
				if(m_randomiseStartSeekTime)
				{
					sourceObj.gmeObj.audio.time = Random.Range(0.0f, sourceObj.gmeObj.audio.clip.length);
				}
			
				//random the volume
				sourceObj.volume = Random.Range(m_volumeMin, m_volumeMax);
				//random the pitch
				sourceObj.gmeObj.audio.pitch = Random.Range(m_minPitch, m_maxPitch);
				//pick a make up gain
				sourceObj.targetVolume = sourceObj.volume * m_groupVolume;
				//fadein
				if(m_fadeInTime > 0.0f)
				{
					//setup fadein
					sourceObj.gmeObj.audio.volume = 0.0f;
					sourceObj.fadeStartVolume = sourceObj.gmeObj.audio.volume;
					sourceObj.fadeFinalVolume = sourceObj.targetVolume;
					sourceObj.currentTimeFading = 0.0f;
					sourceObj.fadeIn = true;
					sourceObj.fadeOut = false;
					//start playback
					sourceObj.gmeObj.audio.Play();
				}else{
					sourceObj.fadeIn = false;
					sourceObj.fadeOut = false;
					sourceObj.gmeObj.audio.volume = sourceObj.targetVolume;
					//start playback
					sourceObj.gmeObj.audio.Play();
				}
			}else if(sourceObj.gmeObj == null){
				Utilities.LogWarning("AUDIO - No audioSource for: " + transform.name); 
			}else if(m_audioClips == null){
				Utilities.LogWarning("AUDIO - No audioClips in: " + transform.name); 
			}
		}
	}
	
	//Stop all audio immediate
	public void AudioComponentStopAllImmediate()
	{
		// Stops without fading; the sources return to the pool on the next Update.
		if(m_activeAudioSources.Count > 0)
		{
			foreach(AudioComponent.AudioObject obj in m_activeAudioSources)
			{
				obj.gmeObj.audio.Stop();
			}
		}
	}
	
	//Stop all audio with global space parent
	public void AudioComponentStop()
	{
		if(m_activeAudioSources.Count > 0)
		{
			foreach(AudioComponent.AudioObject obj in m_activeAudioSources)
			{
				//check if the instance has no parent gameobject
				if(obj.parentGmeObj == null)
				{
					// UpdateVolume performs the fade and stops the source once it is silent.
					if(m_fadeOutTime > 0.0f)
					{
						obj.currentTimeFading 	= 0.0f;
						obj.fadeIn 				= false;
						obj.fadeOut 			= true;
					}else{
						obj.gmeObj.audio.Stop();
					}
				}
			}
		}
	}
	
	//Stop all audio with parent gameObject
	public void AudioComponentStop3D(GameObject _parentGameObject)
	{
		// A null parent does nothing here; AudioComponentStop handles global instances.
		if(m_activeAudioSources.Count > 0 && _parentGameObject != null)
		{
			foreach(AudioComponent.AudioObject obj in m_activeAudioSources)
			{
				//check if the instance parent is the stopped gameobject
				if(obj.parentGmeObj == _parentGameObject)
				{
					if(m_fadeOutTime > 0.0f)
					{
						obj.currentTimeFading 	= 0.0f;
						obj.fadeIn 				= false;
						obj.fadeOut 			= true;
					}else{
						obj.gmeObj.audio.Stop();
					}
				}
			}
		}
	}
	
	//pause all audio with parent global space
	public void AudioComponentPause()
	{
		if(m_activeAudioSources.Count > 0)
		{
			foreach(AudioComponent.AudioObject obj in m_activeAudioSources)
			{
				//check if the instance has no parent gameobject
				if(obj.parentGmeObj == null)
				{
					obj.gmeObj.audio.Pause();
				}
			}
		}
	}
	
	//pause all audio with parent gameObject
	public void AudioComponentPause3D(GameObject _parentGameObject)
	{
		if(m_activeAudioSources.Count > 0 && _parentGameObject != null)
		{
			foreach(AudioComponent.AudioObject obj in m_activeAudioSources)
			{
				//check if the instance parent is the paused gameobject
				if(obj.parentGmeObj == _parentGameObject)
				{
					obj.gmeObj.audio.Pause();
				}
			}
		}
	}
}
