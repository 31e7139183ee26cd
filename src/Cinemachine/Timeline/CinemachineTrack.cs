using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace Cinemachine.Timeline
{
    /// <summary>
    /// A Timeline track for Cinemachine virtual camera activation.
    /// </summary>
    [Serializable]
    [TrackClipType(typeof(CinemachineShot))]
    [TrackMediaType(TimelineAsset.MediaType.Script)]
    [TrackBindingType(typeof(CinemachineBrain))]
    [TrackColor(0.53f, 0f, 0.08f)]
    public class CinemachineTrack : TrackAsset
    {
        /// <summary>
        /// Creates a new PlayableBehaviour attached to the timeline Playable for this track.
        /// </summary>
        /// <param name="graph">Graph that will own the playables.</param>
        /// <param name="go">The GameObject that this track is bound to.</param>
        /// <param name="inputCount">number of shot</param>
        /// <returns>The root playable for the track.</returns>
        public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
        {
            // Name each clip after its resolved camera so the timeline shows which camera a shot
            // uses. Clips whose reference doesn't resolve keep their current name.
            foreach (var clip in GetClips())
            {
                // The cast relies on TrackClipType limiting this track to CinemachineShot clips.
                var shot = (CinemachineShot)clip.asset;
                var vcam = shot.VirtualCamera.Resolve(graph.GetResolver());
                if (vcam != null)
                    clip.displayName = vcam.Name;
            }
            // The mixer gets one input per clip.
            var mixerPlayable = ScriptPlayable<CinemachineMixer>.Create(graph);
            mixerPlayable.SetInputCount(inputCount);
            return mixerPlayable;
        }
    }
}
