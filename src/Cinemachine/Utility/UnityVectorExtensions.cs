using UnityEngine;

namespace Cinemachine.Utility
{
    /// <summary>Extensions to the Vector3 type</summary>
    public static class UnityVectorExtensions
    {
        /// <summary>A length below this is treated as zero.</summary>
        const float Epsilon = 0.0001f;

        /// <summary>Returns a non-normalized projection of the supplied vector onto a plane as
        /// described by its normal</summary>
        /// <param name="vector"></param>
        /// <param name="planeNormal">The normal that defines the plane.  Must have a length of 1.</param>
        /// <returns>The component of the vector that lies in the plane</returns>
        public static Vector3 ProjectOntoPlane(this Vector3 vector, Vector3 planeNormal)
        {
            return vector - Vector3.Dot(vector, planeNormal) * planeNormal;
        }

        /// <summary>Is the vector within Epsilon of zero length?</summary>
        /// <param name="v"></param>
        /// <returns>True if the square magnitude of the vector is within Epsilon squared</returns>
        public static bool AlmostZero(this Vector3 v)
        {
            return v.sqrMagnitude < Epsilon * Epsilon;
        }

        /// <summary>Calculates the signed angle between two vectors in degrees, using a reference
        /// normal to determine sign.</summary>
        /// <param name="from">The first vector</param>
        /// <param name="to">The second vector</param>
        /// <param name="refNormal">Reference normal, to determine the sign</param>
        /// <returns>The signed angle between the vectors, positive when turning from <paramref name="from"/>
        /// to <paramref name="to"/> is clockwise about <paramref name="refNormal"/></returns>
        public static float SignedAngle(this Vector3 from, Vector3 to, Vector3 refNormal)
        {
            float angle = Vector3.Angle(from, to);
            return Vector3.Dot(Vector3.Cross(from, to), refNormal) < 0 ? -angle : angle;
        }
    }
}
