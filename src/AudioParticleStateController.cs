/*
 * Holds one effect type and position, and forwards state changes to the shared
 * AudioParticleGameObject. Only a state different from the stored one is passed on, so repeated
 * reports of the same state are ignored. update copies particlePosition into the container each
 * call.
 */
using UnityEngine;

public class AudioParticleStateController : AudioParticleStateBasedContainer
{
    private AnimatedEffect.EffectType particleType;
    /// <summary>
    /// Starts at the enum's zero value, so a first changeState call with that same value is
    /// ignored.
    /// </summary>
    private AnimationController.AnimState currentAnimState;
    public Vector3 particlePosition = new Vector3(0.0f, 0.0f, 0.0f);

    public AudioParticleStateController(AnimatedEffect.EffectType p, Vector3 pos)
    {
        particleType = p;
        particlePosition = pos;
    }

    public override void update()
    {
        if (m_currentAudioParticleGameObject != null)
        {
            // The cast drops z, so the container always sits at z = 0.
            m_currentAudioParticleGameObject.update((Vector2)particlePosition);
        }
    }

    public override void changeState(AnimationController.AnimState _state)
    {
        if (currentAnimState != _state)
        {
            currentAnimState = _state;
            m_currentAudioParticleGameObject.changeAudioEvent(particleType, currentAnimState, particlePosition);
        }
    }
}
