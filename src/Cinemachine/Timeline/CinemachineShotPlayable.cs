using UnityEngine;
using UnityEngine.Playables;

namespace Cinemachine.Timeline
{
    /// <summary>
    /// Holds the virtual camera a shot clip activates. It has no behaviour of its own.
    /// </summary>
    internal sealed class CinemachineShotPlayable : PlayableBehaviour
    {
        /// <summary>The Virtual Camera to enable when the clip becomes active</summary>
        public CinemachineVirtualCameraBase VirtualCamera;
    }
}
