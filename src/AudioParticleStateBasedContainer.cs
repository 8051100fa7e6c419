/*
 * Abstract base for the per-effect state handlers. Its constructor creates the
 * AudioParticleGameObject at once, so constructing any subclass spawns a GameObject and needs
 * AudioController.instance to exist.
 */
using UnityEngine;

public abstract class AudioParticleStateBasedContainer
{
    //universal variables that all states will have
    protected AudioParticleGameObject m_currentAudioParticleGameObject;

    
    public abstract void update();

    public abstract void changeState(AnimationController.AnimState _state);

    public AudioParticleStateBasedContainer()
    {
        m_currentAudioParticleGameObject = new AudioParticleGameObject(AnimatedEffect.EffectType.EFFECT_TYPE_NO);
    }

    //get and set methods
    public AudioParticleGameObject currentAudioParticleGameObject { get { return m_currentAudioParticleGameObject; } }
}
