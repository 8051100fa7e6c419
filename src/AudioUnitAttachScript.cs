using UnityEngine;
using Echo17.EndGame;

/* AudioUnitAttachScript.cs: defines a script
	to be attached to a new array of gameObjects
	to represent the animation states of each of the 
	units. Is destroyed when the unit dies. 
 
*/
public class AudioUnitAttachScript : MonoBehaviour {
	
	/// <summary>
	/// Set by AudioUnitGameObject.changeAudioEvent before PlayAnimationSound; it forms the last
	/// part of the event id "UNIT_&lt;faction&gt;_&lt;type&gt;_&lt;state&gt;".
	/// </summary>
	public AnimationController.AnimState m_currentAnimationState;
	public AnimationController.AnimState m_lastAnimationState;
	public GameObject m_parentGameObject;
	public string m_unitType;
	public string m_unitFaction;
	public Unit m_unit;
	
	/// <summary>
	/// Start runs only after the first frame, and changeAudioEvent assigns m_unit first; if m_unit
	/// were still null here, ToString would throw.
	/// </summary>
	void Start ()
	{
		m_unitType = m_unit.ToString();
		m_unitFaction = m_unit.getFaction().ToString();
		// ANIM_NONE makes the first PlayAnimationSound stop an id for the "none" state rather than
		// a real sound.
		m_lastAnimationState = AnimationController.AnimState.ANIM_NONE;
		m_parentGameObject = this.gameObject;
	}
	
	// dont want to destroy it until the unit is 'dead'
	public void DestroyUnit()
	{
		// The two-second delay lets the final state's sound play on before OnDestroy stops
		// everything.
		Destroy(this.gameObject, 2);
	}
	
	/* on destruction of this gameObject, we shut off all looping animation
	 * sounds. */
	public void OnDestroy()
	{
		string animationEventIdToStop = "UNIT_" + this.m_unit.getFaction().ToString() + "_" + this.m_unit.getType().ToString() + "_" + m_lastAnimationState;		
		string animationEventIdToPlay = "UNIT_" + this.m_unit.getFaction().ToString() + "_" + this.m_unit.getType().ToString() + "_" + m_currentAnimationState;		
		
		// The controller may already be gone at scene teardown, so both stops are skipped then.
		if(AudioController.instance != null)
		{
			// StopALL takes no emitter, so it stops this id on every unit sharing faction and
			// type, not only this one.
			AudioController.instance.QueueEvent(new AudioEvent(animationEventIdToPlay, AUDIOEVENTACTION.StopALL));
			AudioController.instance.QueueEvent(new AudioEvent(animationEventIdToStop, AUDIOEVENTACTION.StopALL));
		}
	} 
	
	/* Method to play our animation sound. We must remember to stop the 
	 * previous state! */ 
	public void PlayAnimationSound()
	{
		string animationEventIdToStop = "UNIT_" + this.m_unit.getFaction().ToString() + "_" + this.m_unit.getType().ToString() + "_" + m_lastAnimationState;		
		string animationEventIdToPlay = "UNIT_" + this.m_unit.getFaction().ToString() + "_" + this.m_unit.getType().ToString() + "_" + m_currentAnimationState;	
		
		// The stop is queued before the play; when the state is unchanged, both ids match and the
		// sound restarts.
		AudioController.instance.QueueEvent(new AudioEvent(animationEventIdToStop, AUDIOEVENTACTION.Stop, this.gameObject));
		AudioController.instance.QueueEvent(new AudioEvent(animationEventIdToPlay, AUDIOEVENTACTION.Play, this.gameObject));
		
		// A cavalry unit's move sound is also stopped on any other state, even when the previous
		// state was not move.
		if(m_currentAnimationState != AnimationController.AnimState.ANIM_MOVE && this.m_unit.getType() == WindowGame.Units.CAVALRY)
		{
			AudioController.instance.QueueEvent(new AudioEvent("UNIT_" + this.m_unit.getFaction().ToString() + "_" + this.m_unit.getType().ToString() + "_" + AnimationController.AnimState.ANIM_MOVE, AUDIOEVENTACTION.Stop, this.gameObject));
		}
		if(AudioController.instance != null && AudioController.instance.m_debugAnimationSystem)
		{
			Utilities.Log("AUDIO - ANIM STATE CHANGE - " + this.m_unit.getFaction().ToString() + "_" + this.m_unit.getType().ToString());
			Utilities.Log("AUDIO - AnimEventToPlay: " + animationEventIdToPlay + " gameObject: " + this.gameObject);
			Utilities.Log("AUDIO - AnimEventToStop: " + animationEventIdToStop + " gameObject: " + this.gameObject);
		}
		// Recorded only after queuing, so the next call stops this state's sound.
		m_lastAnimationState = m_currentAnimationState;
	}
	
	void Update()
	{
		// Update calls DestroyUnit every frame until destruction; each call requests another
		// delayed Destroy.
		if( this.m_unit.fullyDead())
		{
			// destroy ourself. 
			DestroyUnit();
		}
	}
	
	void OnDrawGizmos() {
		
		if(AudioController.instance != null && AudioController.instance.m_debugSceneViewObjects)
		{
			if(this.m_unit.getFaction() == Player.Factions.NINJA_CATS)
			{
				Gizmos.color = Color.blue;
	        	Gizmos.DrawSphere(this.transform.position, 10);
			}
			if(this.m_unit.getFaction() == Player.Factions.SAMURAI_DOGS)
			{
				Gizmos.color = Color.red;
	        	Gizmos.DrawSphere(this.transform.position, 10);
			}
			
		}
	}
	
	
}

/* class to manage the gameObject and attached script. acts as the wrapper for
 * when we create a new game object. */ 
public class AudioUnitGameObject
{
	private string name;
	private GameObject container;
	private Transform transform;
	public AnimationController.AnimState currentAnimState;

	public AudioUnitGameObject(Unit _unit)
	{
		// create a gameobject
		container = new GameObject();
		
		// add the unityscript we are all so fammiliar with. 
		container.AddComponent("AudioUnitAttachScript");
				
		// register the gameObject with the audiocontroller, for debuggings sake. 
		AudioController.instance.m_activeGameObjects.Add(container);
		
		name = container.name;
		transform = container.transform;
		// The emitter sits at the origin until the first update call gives it the unit's position.
		transform.position = new Vector3(0,0,0);
	}
	
	// change audio to match new animation state. 
	public void changeAudioEvent(Unit _unit, AnimationController.AnimState _state) // kinda clunky here. 
	{
		AudioUnitAttachScript attach = container.GetComponent<AudioUnitAttachScript>();
		attach.m_currentAnimationState = _state;
		attach.m_unit = _unit;
		attach.PlayAnimationSound();
		// "New Game Object" is Unity's default name, so the object is renamed only once, on the
		// first state change.
		if(container.name == "New Game Object") 
		{
			container.gameObject.name = _unit.getFaction().ToString() + "_" + _unit.ToString();
		}
	}
	
	public Vector3 getPos()
	{
		return transform.position;
	}
	
	// moved me the gameObject. but am still pointing to gameunit location; 
	public void update(Vector2 _pos)
	{
		// Unity objects compare equal to null once destroyed, which guards against moving after
		// the delayed destroy.
		if(transform != null)
		{
			updatePos(_pos);
		}
	}
	
	private void updatePos(Vector2 _pos) 
	{
		// The 2D map position maps onto x and y, with z fixed at 0.
		transform.position = new Vector3(_pos.x, _pos.y, 0);
	}
	
	public string getName()
	{
		return name;
	}
}

/* Class AudioStateBased Container
 * 
 * defines the abstract base class that deals with animation state switching.*/ 
public abstract class AudioStateBasedContainer 
{
	protected AudioUnitGameObject m_currentAudioUnitGameObject;
	
	// getters: 
	public AudioUnitGameObject currentAudioUnitGameObject
	{
		get{
			return m_currentAudioUnitGameObject;
		}
	}
	
	public AudioStateBasedContainer()
	{
		// create a new audioUnitGameObject
		m_currentAudioUnitGameObject = new AudioUnitGameObject(null);
	}
		
	public abstract void update();
	
	public abstract void changeState(AnimationController.AnimState _state);
}

/* Class AudioUnitStateController
 * This class defines the unit specif aanimation state controller. */ 
public class AudioUnitStateController : AudioStateBasedContainer
{
	private Unit refUnit;
	private AnimationController.AnimState currentAnimState;
	
	public AudioUnitStateController (Unit u)
	{
		refUnit = u;
	}
	
	public override void update ()
	{
		
		if(m_currentAudioUnitGameObject != null)
		{
			// Called each frame, so the emitter follows the unit's estimated center.
			m_currentAudioUnitGameObject.update(refUnit.getActualCenterEstimate());
		}
	}
	
	public override void changeState(AnimationController.AnimState _state)
	{
		currentAnimState = _state;
		m_currentAudioUnitGameObject.changeAudioEvent(refUnit, currentAnimState);
	}
}
