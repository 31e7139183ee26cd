using UnityEngine;

namespace Cinemachine
{
    /// <summary>Sits on the Unity camera and holds which virtual camera is live; a CinemachineTrack
    /// binds to it.</summary>
    public class CinemachineBrain : MonoBehaviour
    {
        /// <summary>The virtual camera that is live now, set by the timeline's CinemachineMixer.</summary>
        public CinemachineVirtualCameraBase ActiveVirtualCamera { get; internal set; }
    }
}
