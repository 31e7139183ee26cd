// Stands in for Unity's Playables and Timeline modules (UnityEngine.Playables, UnityEngine.Timeline):
// only what the Cinemachine scripts use. A graph here is only its playables and their links; nothing
// evaluates it by itself: a caller runs a behaviour's ProcessFrame as Unity's graph would each frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>The name of an exposed property.</summary>
    public struct PropertyName
    {
        string name;
        public PropertyName(string name) { this.name = name; }
        public static implicit operator PropertyName(string name) => new PropertyName(name);
    }

    /// <summary>Resolves exposed references by name (a PlayableDirector in Unity).</summary>
    public interface IExposedPropertyTable
    {
        Object GetReferenceValue(PropertyName id, out bool idValid);
    }

    /// <summary>A reference to an object of the scene, resolved by name through a table.</summary>
    public struct ExposedReference<T> where T : Object
    {
        public PropertyName exposedName;
        public Object defaultValue;

        public T Resolve(IExposedPropertyTable resolver)
        {
            if (resolver != null)
            {
                Object value = resolver.GetReferenceValue(exposedName, out bool idValid);
                if (idValid)
                    return value as T;
            }
            return defaultValue as T;
        }
    }
}

namespace UnityEngine.Playables
{
    /// <summary>
    /// Carries nothing here, while Unity's FrameData gives the frame's deltaTime, weight and
    /// effectiveWeight.
    /// </summary>
    public struct FrameData { }

    public interface IPlayableBehaviour
    {
        void ProcessFrame(Playable playable, FrameData info, object playerData);
    }

    public abstract class PlayableBehaviour : IPlayableBehaviour
    {
        public virtual void ProcessFrame(Playable playable, FrameData info, object playerData) { }
    }

    public abstract class PlayableAsset : ScriptableObject
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
    }

    /// <summary>The graph's side of a playable: its inputs, their weights and its behaviour.</summary>
    public struct PlayableHandle
    {
        internal List<Playable> inputs;
        internal List<float> weights;
        internal IPlayableBehaviour behaviour;
    }

    public interface IPlayable
    {
        PlayableHandle GetHandle();
    }

    public struct Playable : IPlayable
    {
        PlayableHandle handle;

        public static Playable Null => default;

        /// <summary>
        /// The graph argument is ignored, so the playable belongs to no graph, unlike Unity, where
        /// the playable is created inside that graph.
        /// </summary>
        public static Playable Create(PlayableGraph graph, int inputCount = 0) => Create(inputCount, null);

        internal static Playable Create(int inputCount, IPlayableBehaviour behaviour)
        {
            var playable = new Playable { handle = new PlayableHandle { inputs = new List<Playable>(), weights = new List<float>(), behaviour = behaviour } };
            playable.SetInputCount(inputCount);
            return playable;
        }

        internal Playable(PlayableHandle handle) { this.handle = handle; }

        public PlayableHandle GetHandle() => handle;
    }

    public struct ScriptPlayable<T> : IPlayable where T : class, IPlayableBehaviour, new()
    {
        PlayableHandle handle;

        public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount = 0)
            => new ScriptPlayable<T> { handle = Playable.Create(inputCount, new T()).GetHandle() };

        public PlayableHandle GetHandle() => handle;

        public T GetBehaviour() => handle.behaviour as T;

        public static implicit operator Playable(ScriptPlayable<T> playable) => new Playable(playable.handle);

        public static explicit operator ScriptPlayable<T>(Playable playable) => new ScriptPlayable<T> { handle = playable.GetHandle() };
    }

    public static class PlayableExtensions
    {
        public static int GetInputCount<U>(this U playable) where U : struct, IPlayable => playable.GetHandle().inputs.Count;

        public static Playable GetInput<U>(this U playable, int inputIndex) where U : struct, IPlayable => playable.GetHandle().inputs[inputIndex];

        public static float GetInputWeight<U>(this U playable, int inputIndex) where U : struct, IPlayable => playable.GetHandle().weights[inputIndex];

        public static void SetInputWeight<U>(this U playable, int inputIndex, float weight) where U : struct, IPlayable
            => playable.GetHandle().weights[inputIndex] = weight;

        /// <summary>Inputs added are unconnected with weight 0; inputs removed are disconnected.</summary>
        public static void SetInputCount<U>(this U playable, int value) where U : struct, IPlayable
        {
            PlayableHandle handle = playable.GetHandle();
            while (handle.inputs.Count < value) { handle.inputs.Add(Playable.Null); handle.weights.Add(0f); }
            while (handle.inputs.Count > value) { handle.inputs.RemoveAt(value); handle.weights.RemoveAt(value); }
        }
    }

    public struct PlayableGraph
    {
        class Data { public IExposedPropertyTable resolver; }
        Data data;

        public static PlayableGraph Create() => new PlayableGraph { data = new Data() };

        public IExposedPropertyTable GetResolver() => data.resolver;

        public void SetResolver(IExposedPropertyTable value) => data.resolver = value;

        /// <summary>Plugs source into destination's input port (the port must exist).</summary>
        public bool Connect<U, V>(U source, int sourceOutputPort, V destination, int destinationInputPort)
            where U : struct, IPlayable where V : struct, IPlayable
        {
            // The source's output port is ignored and the call always answers true. An input port
            // out of range makes the list indexer throw, whereas Unity's Connect returns false
            // when the connection fails.
            destination.GetHandle().inputs[destinationInputPort] = new Playable(source.GetHandle());
            return true;
        }
    }
}

namespace UnityEngine.Timeline
{
    using UnityEngine.Playables;

    /// <summary>Only its MediaType is used.</summary>
    public class TimelineAsset
    {
        public enum MediaType { Animation, Audio, Texture, Video, Script, Hybrid, Group }
    }

    public class TimelineClip
    {
        internal TimelineClip() { }
        public Object asset { get; set; }
        public string displayName { get; set; }
    }

    public abstract class TrackAsset : PlayableAsset
    {
        List<TimelineClip> clips = new List<TimelineClip>();

        public IEnumerable<TimelineClip> GetClips() => clips;

        /// <summary>Adds a clip holding a new asset of type T, named after the type.</summary>
        public TimelineClip CreateClip<T>() where T : PlayableAsset
        {
            var clip = new TimelineClip { asset = ScriptableObject.CreateInstance<T>(), displayName = typeof(T).Name };
            clips.Add(clip);
            return clip;
        }

        public virtual Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount) => Playable.Create(graph, inputCount);

        /// <summary>A track plays through its mixer, not through a playable of its own.</summary>
        public override Playable CreatePlayable(PlayableGraph graph, GameObject go) => Playable.Null;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TrackClipTypeAttribute : Attribute
    {
        /// <summary>
        /// The clip type is dropped here, while Unity's attribute keeps it in a field for the
        /// Timeline editor.
        /// </summary>
        public TrackClipTypeAttribute(Type clipClass) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TrackMediaTypeAttribute : Attribute
    {
        public TrackMediaTypeAttribute(TimelineAsset.MediaType mt) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TrackBindingTypeAttribute : Attribute
    {
        public TrackBindingTypeAttribute(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TrackColorAttribute : Attribute
    {
        public TrackColorAttribute(float r, float g, float b) { }
    }
}
