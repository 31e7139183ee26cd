using UnityEngine;

namespace Cinemachine
{
    /// <summary>A virtual camera: a shot that the brain can make live.</summary>
    public class CinemachineVirtualCameraBase : MonoBehaviour
    {
        /// <summary>Get the name of the Virtual Camera.</summary>
        public string Name => name;
    }
}
