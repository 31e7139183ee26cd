using UnityEngine;
using UnityEngine.Playables;

namespace Cinemachine.Timeline
{
    /// <summary>
    /// A clip of a CinemachineTrack: while it plays, its virtual camera is the one to make live.
    /// </summary>
    public sealed class CinemachineShot : PlayableAsset
    {
        /// <summary>The virtual camera of this shot, resolved through the graph's resolver.</summary>
        public ExposedReference<CinemachineVirtualCameraBase> VirtualCamera;

        /// <summary>Makes the clip's playable, holding the resolved camera.</summary>
        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            var playable = ScriptPlayable<CinemachineShotPlayable>.Create(graph);
            playable.GetBehaviour().VirtualCamera = VirtualCamera.Resolve(graph.GetResolver());
            return playable;
        }
    }
}
