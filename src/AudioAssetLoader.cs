/*
 * Instantiates each prefab listed in m_audioAssetLoader as a child of this object, then asks every
 * group component held by AudioController to register with its group again. Enabling and disabling
 * load and unload automatically when their flags are set, and destroying always unloads.
 * m_isLoaded is the real state; the public enum only mirrors it.
 */
using UnityEngine;

public class AudioAssetLoader : MonoBehaviour 
{
	public GameObject[]		m_audioAssetLoader;
	private bool 			m_isLoaded;
	public  bool 			m_onEnableLoadAssets 			= true;
	public  bool 			m_onDisableUnLoadAssets 		= true;
	
	public enum AUDIOASSETLOADERSTATE
	{
		Loaded,
		UnLoaded
	}
	
	public AudioAssetLoader.AUDIOASSETLOADERSTATE m_audioAssetLoaderState 	= AudioAssetLoader.AUDIOASSETLOADERSTATE.UnLoaded;
	
	
    void OnEnable()
    {
		if( m_onEnableLoadAssets )
		{
			AudioAssetLoaderLoadAsset();
		}	
    }
    
   	void OnDisable()
    {
		if( m_onDisableUnLoadAssets )
		{
			AudioAssetLoaderUnLoadAsset();
		}	
    }
	
	public void OnDestroy()
	{
		AudioAssetLoaderUnLoadAsset();
	}

	
	public bool AudioAssetLoaderLoadAsset()
	{
		// Returns true when prefabs were instantiated or already loaded, and false only for a null
		// array. An empty array instantiates nothing and leaves m_isLoaded false, yet still
		// re-registers the groups and returns true.
		if( !m_isLoaded && m_audioAssetLoader != null )
		{
			foreach( GameObject obj in m_audioAssetLoader )
			{
				GameObject m_gObj = Instantiate(obj) as GameObject;	
	            m_gObj.transform.parent 		= transform;
				m_gObj.transform.localPosition  = obj.transform.localPosition;
				m_gObj.transform.localRotation 	= obj.transform.localRotation;
				m_isLoaded 						= true;
				UpdateAudioAssetLoadState();
			}
			
			// Runs after the instantiation loop, so every group re-registers once all new children
			// exist.
			foreach( AudioGroupComponent grpComp in AudioController.instance.m_groupComponents)
			{
				grpComp.RegisterWithGroup();
			}
			
			return true;
		}
		else if( m_isLoaded )
		{
			Utilities.LogWarning( "Failed to Load Audio Asset, already loaded: " + transform.name );
			return true;
		}
		else
		{
			Utilities.LogWarning( "Failed to Load Audio Asset: " + transform.name );
			return false;	
		}
	}
	
	public void AudioAssetLoaderUnLoadAsset()
	{
		if( m_isLoaded )
		{
			// Destroys every child of this transform, not only the instantiated ones.
			foreach( Transform child in transform )
			{
				Destroy(child.gameObject);
			}
			m_isLoaded 		= false;
			UpdateAudioAssetLoadState();
		}
	}
	
	private void UpdateAudioAssetLoadState()
	{
		if( m_isLoaded )
		{
			m_audioAssetLoaderState = AudioAssetLoader.AUDIOASSETLOADERSTATE.Loaded;	
		}
		if( !m_isLoaded )
		{
			m_audioAssetLoaderState = AudioAssetLoader.AUDIOASSETLOADERSTATE.UnLoaded;	
		}
	}

}
