// Stand-in for the engine's rendering, animation and audio components (UnityEngine). They keep
// what the scripts set, for the host to show; nothing is drawn, and a sound is printed, as
// there is no sound device.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class Animator : Component
    {
        // A trigger reads as true once set: there is no state machine to take it.
        public readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class Camera : Component { }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void Play() => Console.WriteLine("AudioSource plays " + clip.name);
    }

    public class RectTransform : Component
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }
}
