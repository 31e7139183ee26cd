using UnityEngine.Playables;

namespace Cinemachine.Timeline
{
    /// <summary>
    /// The mixer of a CinemachineTrack; its inputs are the shots' playables.
    /// </summary>
    public sealed class CinemachineMixer : PlayableBehaviour
    {
        /// <summary>
        /// Makes the camera of the input with the greatest weight the live camera of the brain that
        /// the track is bound to (playerData). With no input weighted, the brain keeps its camera; a
        /// shot with no camera is passed over, and a track bound to no brain does nothing.
        /// </summary>
        public override void ProcessFrame(Playable playable, FrameData info, object playerData)
        {
            var brain = playerData as CinemachineBrain;
            if (brain == null)
            {
                return;
            }
            float greatest = 0f;
            for (int i = 0; i < playable.GetInputCount(); ++i)
            {
                float weight = playable.GetInputWeight(i);
                var shot =
                    ((ScriptPlayable<CinemachineShotPlayable>)playable.GetInput(i)).GetBehaviour();
                if (weight > greatest && shot.VirtualCamera != null)
                {
                    greatest = weight;
                    brain.ActiveVirtualCamera = shot.VirtualCamera;
                }
            }
        }
    }
}
