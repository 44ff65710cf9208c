// Stand-in for the Unity engine's plain components and assets (UnityEngine): Animator, AudioSource,
// AudioClip, Camera, Material and RectTransform. They keep what the scripts set, for the example
// to print and the tests to read; nothing is drawn or played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Component
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public readonly List<string> triggers = new List<string>();

        public void SetTrigger(string name) { triggers.Add(name); }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public float pitch = 1;
        public bool mute;
        public bool isPlaying;
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { played.Add(clip); }
    }

    public class Camera : Component
    {
        public Color backgroundColor;
    }

    public class Material : Object
    {
        public Color color;
        public readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value) { colors[name] = value; }
    }

    public class RectTransform : Component
    {
        public Vector2 anchorMin, anchorMax, anchoredPosition;
    }
}
