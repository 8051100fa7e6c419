/*
 * Drives the sound for one particle effect from animation states written into it from outside,
 * mainly by AudioParticleGameObject.changeAudioEvent. Every frame Update picks a branch by
 * m_particle and queues AudioEvent objects on the AudioController singleton. Looping effects play
 * when the first frame sees PARTICLE_LOOP, and stop once PARTICLE_END is seen. Instant effects
 * play on their first frame. Once an effect ends, DestroyEffect removes the object two seconds
 * later, and OnDestroy queues a StopALL event for the same event name. Update relies on
 * AudioController.instance being non-null, while OnDestroy, ParticleStateDebug and OnDrawGizmos
 * check it first.
 */
using UnityEngine;
using Echo17.EndGame;

public class AudioParticleAttachScript : MonoBehaviour
{
    private string m_particleType;
    /// <summary>
    /// Selects both the Update branch and the event name. For most types the name is "EFFECTS_"
    /// plus the type, but all four blood types share "EFFECTS_BLOOD".
    /// </summary>
    public AnimatedEffect.EffectType m_particle;

    //Audio Controller States
    public AnimationController.AnimState m_currentAnimationState;
    public AnimationController.AnimState m_lastAnimationState;

    public GameObject m_parentGameObject;

    //one shot trigger
    private bool oneShotTrigger = true;
	// Use this for initialization
	void Start ()
    {
        m_particleType = m_particle.ToString();
        m_lastAnimationState = AnimationController.AnimState.ANIM_STATE_NO;
        // Stores the component's own GameObject; no other code shown here reads it.
        m_parentGameObject = this.gameObject;
	}

    /// <summary>
    /// Uses Unity's delayed Destroy, so the object lives 2 more seconds before OnDestroy fires.
    /// Update calls this, and so does AudioParticleGameObject.destroyParticleGameObject.
    /// </summary>
    public void DestroyEffect()
    {
        Destroy(gameObject, 2.0f);
    }

    /// <summary>
    /// The events queued here carry no GameObject, unlike Update's Play and Stop events, so they
    /// address the event name as a whole. Each branch checks the static instance for null before
    /// queuing.
    /// </summary>
    void OnDestroy()
    {
        switch (m_particle)
        {
            case AnimatedEffect.EffectType.EFFECT_HEAL :
                if (AudioController.instance != null)
                {
                    AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_HEAL", AUDIOEVENTACTION.StopALL));
                }
                break;
            case AnimatedEffect.EffectType.EFFECT_WARD :
                if (AudioController.instance != null)
                {
                    AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_WARD", AUDIOEVENTACTION.StopALL));
                }
                break;
            case AnimatedEffect.EffectType.EFFECT_FIRE:
                if (AudioController.instance != null)
                {
                    AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_FIRE", AUDIOEVENTACTION.StopALL));
                }
                break;
            case AnimatedEffect.EffectType.EFFECT_SPLINTER:
                if (AudioController.instance != null)
                {
                    AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_SPLINTER", AUDIOEVENTACTION.StopALL));
                }
                break;
            case AnimatedEffect.EffectType.EFFECT_SPARKLE:
                if (AudioController.instance != null)
                {
                    AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_SPARKLE", AUDIOEVENTACTION.StopALL));
                }
                break;
            case AnimatedEffect.EffectType.EFFECT_PORTAL_IN:
                if (AudioController.instance != null)
                {
                    AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_PORTAL_IN", AUDIOEVENTACTION.StopALL));
                }
                break;
            case AnimatedEffect.EffectType.EFFECT_PORTAL_OUT:
                if (AudioController.instance != null)
                {
                    AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_PORTAL_OUT", AUDIOEVENTACTION.StopALL));
                }
                break;
            case AnimatedEffect.EffectType.EFFECT_BLACK_HOLE_MIDDLE:
                if (AudioController.instance != null)
                {
                    AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_BLACK_HOLE_MIDDLE", AUDIOEVENTACTION.StopALL));
                }
                break;
            case AnimatedEffect.EffectType.EFFECT_TIME_STOP :
                if (AudioController.instance != null)
                {
                    AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_TIME_STOP", AUDIOEVENTACTION.StopALL));
                }
                break;
            case AnimatedEffect.EffectType.EFFECT_CONVERSION :
                if (AudioController.instance != null)
                {
                    AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_CONVERSION", AUDIOEVENTACTION.StopALL));
                }
                break;
            // BLOOD1 through BLOOD4 all queue the same "EFFECTS_BLOOD" StopALL event.
            case AnimatedEffect.EffectType.EFFECT_BLOOD1 :
                if (AudioController.instance != null)
                {
                    AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_BLOOD", AUDIOEVENTACTION.StopALL));
                }
                break;
            case AnimatedEffect.EffectType.EFFECT_BLOOD2 :
                if (AudioController.instance != null)
                {
                    AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_BLOOD", AUDIOEVENTACTION.StopALL));
                }
                break;
            case AnimatedEffect.EffectType.EFFECT_BLOOD3 :
                if (AudioController.instance != null)
                {
                    AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_BLOOD", AUDIOEVENTACTION.StopALL));
                }
                break;
            case AnimatedEffect.EffectType.EFFECT_BLOOD4 :
                if (AudioController.instance != null)
                {
                    AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_BLOOD", AUDIOEVENTACTION.StopALL));
                }
                break;
            case AnimatedEffect.EffectType.EFFECT_FLAMING_SHURIKEN :
                if (AudioController.instance != null)
                {
                    AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_FLAMING_SHURIKEN", AUDIOEVENTACTION.StopALL));
                }
                break;
            case AnimatedEffect.EffectType.EFFECT_FLAMING_ARROW :
                if (AudioController.instance != null)
                {
                    AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_FLAMING_ARROW", AUDIOEVENTACTION.StopALL));
                }
                break;
            // Effect types without a case queue nothing when destroyed.
            default:
                break;
        }
    }

    /// <summary>
    /// Logs only when a controller exists and its m_debugParticleSystem flag is set. The message is
    /// built from the fields m_particle and m_currentAnimationState and from the current position.
    /// </summary>
    private void ParticleStateDebug(AnimatedEffect.EffectType p, AnimationController.AnimState s)
    {
        if (AudioController.instance != null)
        {
            if (AudioController.instance.m_debugParticleSystem)
            {
                Utilities.Log("AUDIO - PARTICLES - " + m_particle + "\t" + m_currentAnimationState + "\tPosition - " + transform.position + " GameObject - " + gameObject);
            }
        }
    }
    /// <summary>
    /// Looping branches (HEAL, WARD, FIRE, PORTAL_IN, PORTAL_OUT, BLACK_HOLE_MIDDLE, CONVERSION)
    /// follow one pattern. Trace: if the first frame has PARTICLE_LOOP, Play is queued with this
    /// object; when the state later becomes PARTICLE_END, Stop is queued and destruction is
    /// scheduled; two seconds later OnDestroy queues StopALL. If the first frame has any other
    /// state, the trigger is still consumed, so Play is never queued for this object.
    /// </summary>
    void Update()
    {
        switch (m_particle)
        {
            case AnimatedEffect.EffectType.EFFECT_HEAL :
                if (oneShotTrigger)
                {
                    oneShotTrigger = false;
                    // Only the first frame's state counts here; reaching PARTICLE_LOOP on a later
                    // frame does not start the sound.
                    if (m_currentAnimationState == AnimationController.AnimState.PARTICLE_LOOP)
                    {
                        ParticleStateDebug(m_particle, m_currentAnimationState);
                        AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_HEAL", AUDIOEVENTACTION.Play, gameObject));
                    }
                }
                // Not gated by the trigger, so this runs on every frame while the state stays
                // PARTICLE_END. Stop is queued and DestroyEffect is called again each frame until
                // the object is gone.
                if (m_currentAnimationState == AnimationController.AnimState.PARTICLE_END)
                {
                    ParticleStateDebug(m_particle, m_currentAnimationState);
                    AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_HEAL", AUDIOEVENTACTION.Stop, gameObject));

                    DestroyEffect();
                }
                break;
            case AnimatedEffect.EffectType.EFFECT_WARD:
                if (oneShotTrigger)
                {
                    oneShotTrigger = false;
                    if (m_currentAnimationState == AnimationController.AnimState.PARTICLE_LOOP)
                    {
                        ParticleStateDebug(m_particle, m_currentAnimationState);
                        AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_WARD", AUDIOEVENTACTION.Play, gameObject));
                    }
                }
                if (m_currentAnimationState == AnimationController.AnimState.PARTICLE_END)
                {
                    // Same as HEAL, except the Stop event is queued before the debug log.
                    AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_WARD", AUDIOEVENTACTION.Stop, gameObject));
                    ParticleStateDebug(m_particle, m_currentAnimationState);

                    DestroyEffect();
                }
                break;
            // Same looping pattern as HEAL; only the event name differs.
            case AnimatedEffect.EffectType.EFFECT_FIRE:
            if (oneShotTrigger)
            {
                oneShotTrigger = false;
                if (m_currentAnimationState == AnimationController.AnimState.PARTICLE_LOOP)
                {
                    AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_FIRE", AUDIOEVENTACTION.Play, gameObject));
                    ParticleStateDebug(m_particle, m_currentAnimationState);
                }
            }
            if (m_currentAnimationState == AnimationController.AnimState.PARTICLE_END)
            {
                AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_FIRE", AUDIOEVENTACTION.Stop, gameObject));
                ParticleStateDebug(m_particle, m_currentAnimationState);
                
                DestroyEffect();
            }
                break;
            // An instant effect: Play is queued and destruction is scheduled on the first frame,
            // whatever the animation state is.
            case AnimatedEffect.EffectType.EFFECT_SPLINTER:
                if (oneShotTrigger)
                {
                    oneShotTrigger = false;
                    AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_SPLINTER", AUDIOEVENTACTION.Play, gameObject));
                    ParticleStateDebug(m_particle, m_currentAnimationState);
                    DestroyEffect();
                }
                break;
            // Same instant pattern as SPLINTER, with event "EFFECTS_SPARKLE".
            case AnimatedEffect.EffectType.EFFECT_SPARKLE:
                if (oneShotTrigger)
                {
                    oneShotTrigger = false;
                    AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_SPARKLE", AUDIOEVENTACTION.Play, gameObject));
                    ParticleStateDebug(m_particle, m_currentAnimationState);
                    DestroyEffect();
                }
                break;
            // Same looping pattern as HEAL, with event "EFFECTS_PORTAL_IN".
            case AnimatedEffect.EffectType.EFFECT_PORTAL_IN:
                if (oneShotTrigger)
                {
                    oneShotTrigger = false;
                    if (m_currentAnimationState == AnimationController.AnimState.PARTICLE_LOOP)
                    {
                        AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_PORTAL_IN", AUDIOEVENTACTION.Play, gameObject));
                        ParticleStateDebug(m_particle, m_currentAnimationState);
                    }
                }
                if (m_currentAnimationState == AnimationController.AnimState.PARTICLE_END)
                {
                    AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_PORTAL_IN", AUDIOEVENTACTION.Stop, gameObject));
                    ParticleStateDebug(m_particle, m_currentAnimationState);

                    DestroyEffect();
                }
                break;
            // Same looping pattern as HEAL, with event "EFFECTS_PORTAL_OUT".
            case AnimatedEffect.EffectType.EFFECT_PORTAL_OUT:
            if (oneShotTrigger)
            {
                oneShotTrigger = false;
                if (m_currentAnimationState == AnimationController.AnimState.PARTICLE_LOOP)
                {
                    AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_PORTAL_OUT", AUDIOEVENTACTION.Play, gameObject));
                    ParticleStateDebug(m_particle, m_currentAnimationState);
                }
            }
            if (m_currentAnimationState == AnimationController.AnimState.PARTICLE_END)
            {
                AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_PORTAL_OUT", AUDIOEVENTACTION.Stop, gameObject));
                ParticleStateDebug(m_particle, m_currentAnimationState);
                DestroyEffect();
            }
                break;
            // Same looping pattern as HEAL, with event "EFFECTS_BLACK_HOLE_MIDDLE".
            case AnimatedEffect.EffectType.EFFECT_BLACK_HOLE_MIDDLE:
                if (oneShotTrigger)
                {
                    oneShotTrigger = false;
                    if (m_currentAnimationState == AnimationController.AnimState.PARTICLE_LOOP)
                    {
                        AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_BLACK_HOLE_MIDDLE", AUDIOEVENTACTION.Play, gameObject));
                        ParticleStateDebug(m_particle, m_currentAnimationState);
                    }
                }
                if (m_currentAnimationState == AnimationController.AnimState.PARTICLE_END)
                {
                    AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_BLACK_HOLE_MIDDLE", AUDIOEVENTACTION.Stop, gameObject));
                    ParticleStateDebug(m_particle, m_currentAnimationState);

                    DestroyEffect();
                }
                break;
            // Plays only if the very first frame already sees PARTICLE_END, and then schedules
            // destruction. With any other first-frame state the trigger is consumed, nothing is
            // ever queued, and this branch never calls DestroyEffect.
            case AnimatedEffect.EffectType.EFFECT_TIME_STOP:
            if (oneShotTrigger)
            {
                oneShotTrigger = false;
                if (m_currentAnimationState == AnimationController.AnimState.PARTICLE_END)
                {
                    AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_TIME_STOP", AUDIOEVENTACTION.Play, gameObject));
                    ParticleStateDebug(m_particle, m_currentAnimationState);
                    DestroyEffect();
                }
            }
                break;
            // Same looping pattern as HEAL, with event "EFFECTS_CONVERSION".
            case AnimatedEffect.EffectType.EFFECT_CONVERSION:
            if (oneShotTrigger)
            {
                oneShotTrigger = false;
                if (m_currentAnimationState == AnimationController.AnimState.PARTICLE_LOOP)
                {
                    AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_CONVERSION", AUDIOEVENTACTION.Play, gameObject));
                    ParticleStateDebug(m_particle, m_currentAnimationState);
                }
            }
            if (m_currentAnimationState == AnimationController.AnimState.PARTICLE_END)
            {
                AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_CONVERSION", AUDIOEVENTACTION.Stop, gameObject));
                ParticleStateDebug(m_particle, m_currentAnimationState);

                DestroyEffect();
            }
                break;
            // The blood variants follow the TIME_STOP rule: they play "EFFECTS_BLOOD" and destroy
            // only if the first frame sees PARTICLE_END.
            case AnimatedEffect.EffectType.EFFECT_BLOOD1:
                if (oneShotTrigger)
                {
                    oneShotTrigger = false;
                    if (m_currentAnimationState == AnimationController.AnimState.PARTICLE_END)
                    {
                        AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_BLOOD", AUDIOEVENTACTION.Play, gameObject));
                        ParticleStateDebug(m_particle, m_currentAnimationState);
                        DestroyEffect();
                    }
                }
                break;
            case AnimatedEffect.EffectType.EFFECT_BLOOD2:
                if (oneShotTrigger)
                {
                    oneShotTrigger = false;
                    if (m_currentAnimationState == AnimationController.AnimState.PARTICLE_END)
                    {
                        AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_BLOOD", AUDIOEVENTACTION.Play, gameObject));
                        ParticleStateDebug(m_particle, m_currentAnimationState);
                        DestroyEffect();
                    }
                }
                break;
            case AnimatedEffect.EffectType.EFFECT_BLOOD3:
                if (oneShotTrigger)
                {
                    oneShotTrigger = false;
                    if (m_currentAnimationState == AnimationController.AnimState.PARTICLE_END)
                    {
                        AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_BLOOD", AUDIOEVENTACTION.Play, gameObject));
                        ParticleStateDebug(m_particle, m_currentAnimationState);
                        DestroyEffect();
                    }
                }

                break;
            case AnimatedEffect.EffectType.EFFECT_BLOOD4:
                if (oneShotTrigger)
                {
                    oneShotTrigger = false;
                    if (m_currentAnimationState == AnimationController.AnimState.PARTICLE_END)
                    {
                        AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_BLOOD", AUDIOEVENTACTION.Play, gameObject));
                        ParticleStateDebug(m_particle, m_currentAnimationState);
                        DestroyEffect();
                    }
                }
                break;
            // Fire-and-forget: Play once on the first frame, then the object is destroyed 2
            // seconds later.
            case AnimatedEffect.EffectType.EFFECT_FLAMING_SHURIKEN:
                if (oneShotTrigger)
                {
                    oneShotTrigger = false;
                    AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_FLAMING_SHURIKEN", AUDIOEVENTACTION.Play, gameObject));
                    ParticleStateDebug(m_particle, m_currentAnimationState);
                    DestroyEffect();
                }
                break;
            case AnimatedEffect.EffectType.EFFECT_FLAMING_ARROW:
                if (oneShotTrigger)
                {
                    oneShotTrigger = false;
                    AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_FLAMING_ARROW", AUDIOEVENTACTION.Play, gameObject));
                    ParticleStateDebug(m_particle, m_currentAnimationState);
                    DestroyEffect();
                }
                break;
            // Unlisted types never clear the trigger; if m_particle later changes to a listed
            // type, that frame acts as the first frame.
            default:
                break;

        }
    }

    /// <summary>
    /// In the editor, draws a yellow sphere of radius 10 at this object when the controller's
    /// m_debugSceneViewObjects flag is set.
    /// </summary>
    public void OnDrawGizmos()
    {
        if (AudioController.instance != null)
        {
            if (AudioController.instance.m_debugSceneViewObjects)
            {
                Gizmos.color = Color.yellow;
                Gizmos.DrawSphere(transform.position, 10.0f);
            }
        }
    }
}
