// Stand-in for the Unity engine: sound, animation, particles, sprites and colliders. The devices only
// print one line naming the object and what was asked.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public void Play() => MonoBehaviour.print(name + ": AudioSource.Play");
        public void PlayOneShot(AudioClip clip) => MonoBehaviour.print(name + ": AudioSource.PlayOneShot " + clip?.name);
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string trigger) => MonoBehaviour.print(name + ": Animator.SetTrigger " + trigger);
        public void Play(string stateName, int layer, float normalizedTime) => MonoBehaviour.print(name + ": Animator.Play " + stateName);
    }

    public class ParticleSystem : Behaviour
    {
        public bool isPlaying { get; private set; }

        // Prints only when the state changes, since the scripts may ask every frame.
        public void Play()
        {
            if (!isPlaying)
                MonoBehaviour.print(name + ": ParticleSystem.Play");
            isPlaying = true;
        }

        public void Stop()
        {
            if (isPlaying)
                MonoBehaviour.print(name + ": ParticleSystem.Stop");
            isPlaying = false;
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public float GetFloat(string property) => floats.GetValueOrDefault(property);
        public void SetFloat(string property, float value) => floats[property] = value;
    }

    public class SpriteRenderer : Behaviour
    {
        public Material material = new Material();
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
    }

    public class WaitForEndOfFrame { }
}
