/*
 * Wraps a runtime-created GameObject that carries an AudioParticleAttachScript, and forwards
 * effect type, animation state and position into that script. The constructor adds the object to
 * AudioController.instance.m_activeGameObjects, so the controller must already exist. After that,
 * changeAudioEvent feeds the script, and update moves the container.
 */
using UnityEngine;

public class AudioParticleGameObject 
{
    //current game object
    private string name;
    private GameObject container;
    private Transform transform;
    public AnimationController.AnimState m_currentAnimState;
    public AnimatedEffect.EffectType m_effectType;

    public AudioParticleGameObject(AnimatedEffect.EffectType _p)
    {
        container = new GameObject();
        // Adds the component by its type name.
        container.AddComponent("AudioParticleAttachScript");
        AudioController.instance.m_activeGameObjects.Add(container);
        // Captured once here; the later rename in changeAudioEvent does not update this field.
        name = container.name;
        transform = container.transform;
    }

    public void changeAudioEvent(AnimatedEffect.EffectType _p, AnimationController.AnimState _state, Vector3 _pos)
    {
        if (container != null)
        {
            // Renames the object to the effect type only while it still has Unity's default name,
            // so only the first call renames it.
            if (container.name == "New Game Object")
            {
                container.gameObject.name = _p.ToString(); ;
            }
            // Writes state and type straight into the script's fields; the script reacts to them
            // on its next Update.
            AudioParticleAttachScript particleScriptAttachedInChild = container.GetComponent<AudioParticleAttachScript>();
            particleScriptAttachedInChild.m_currentAnimationState = _state;
            particleScriptAttachedInChild.m_particle = _p;
            particleScriptAttachedInChild.transform.position = _pos;
        }
    }

    public void destroyParticleGameObject()
    {
        if (container != null)
        {
            AudioParticleAttachScript particleScriptAttachedInChild = container.GetComponent<AudioParticleAttachScript>();
            particleScriptAttachedInChild.DestroyEffect();
        }
    }

    public Vector3 getPos ()
    {
        return transform.position;
    }

    public void update (Vector2 _pos)
    {
        if (transform != null)
        {
            updatePos(_pos);
        }
    }

    private void updatePos (Vector2 _pos)
    {
        // The 2D position is mapped to the XY plane with z forced to 0, so the z from
        // changeAudioEvent is replaced on the next update.
        transform.position = new Vector3(_pos.x, _pos.y, 0.0f);
    }
    //get methods
    public string getName()
    {
        return name;
    }

    public string getType()
    {
        return name;
    }
}
