// Stands in for Unity's simple built-in components (UnityEngine): Animator, Animation, AudioSource,
// AudioClip, ParticleSystem, Renderer/MeshRenderer/LineRenderer, Camera, Sprite, Screen. They hold their
// state and nothing plays: Animator and AudioSource remember what was asked (firedTriggers, playedClips).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum HumanBodyBones { UpperChest = 54 }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public readonly List<string> firedTriggers = new List<string>();

        public float speed { get; set; } = 1f;

        public void SetTrigger(string name) => firedTriggers.Add(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;

        // The stand-in has no avatar, and Unity answers null for an Animator that is not a humanoid.
        public Transform GetBoneTransform(HumanBodyBones humanBoneId) => null;
    }

    public class AnimationState
    {
        public string name;
        public float speed = 1f;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        string playing;

        /// <summary>
        /// A name not yet known gets a new state, so Play always succeeds; Unity gives null here,
        /// and Play returns false, for an animation it does not have.
        /// </summary>
        public AnimationState this[string name] =>
            states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState { name = name };

        public bool Play(string animation)
        {
            playing = this[animation].name;
            return true;
        }

        public bool IsPlaying(string name) => playing == name;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public readonly List<AudioClip> playedClips = new List<AudioClip>();

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        /// <summary>
        /// Nothing plays, so this stays true until Stop, whereas Unity's turns false when a clip
        /// that does not loop reaches its end.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (!isActiveAndEnabled || clip == null) return;
            isPlaying = true;
            playedClips.Add(clip);
        }

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip)
        {
            if (isActiveAndEnabled && clip != null) playedClips.Add(clip);
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        public static Camera main
        {
            get
            {
                foreach (var c in FindObjectsOfType<Camera>())
                    if (c.isActiveAndEnabled && c.tag == "MainCamera") return c;
                return null;
            }
        }
    }

    public class Sprite : Object { }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait screen at 480 dpi, whereas Unity reports the real display.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static float dpi => 480f;
    }
}
