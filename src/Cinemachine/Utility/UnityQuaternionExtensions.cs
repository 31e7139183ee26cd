using UnityEngine;

namespace Cinemachine.Utility
{
    /// <summary>Extentions to some standard Unity types</summary>
    public static class UnityQuaternionExtensions
    {
        /// <summary>Spherically linearly interpolates between two quaternions. It takes the shortest
        /// path, and locks onto reference up when th vectors are opposite.</summary>
        /// <param name="qA">One quaternion.</param>
        /// <param name="qB">The other quaternion.</param>
        /// <param name="t">Interpolate between the two quaternions by this amount.  Should be in range 0...1</param>
        /// <param name="up">Vector representing the local up direction, which should be used when the vectors 
        /// are exactly opposite.  Generally is is the desired local up, but in cirumstances where the desired
        /// up is rapidly changing, it may help to set a fake local up reference to keep the slerp target
        /// consistent and avoid unwanted rotation about the forward axis.</param>
        /// <returns>The interpolated quaternion</returns>
        public static Quaternion SlerpWithReferenceUp(Quaternion qA, Quaternion qB, float t, Vector3 up)
        {
            // Project both forward vectors onto the plane perpendicular to up, so that headings
            // can be compared about the up axis.
            Vector3 u = (qA * Vector3.forward).ProjectOntoPlane(up);
            Vector3 v = (qB * Vector3.forward).ProjectOntoPlane(up);
            // If either forward lies along up, it has no heading to anchor the frame, so plain
            // slerp is used instead.
            if (u.AlmostZero() || v.AlmostZero()) // must be looking along the up axis - just lerp
                return Quaternion.Slerp(qA, qB, t);

            // Build a frame from qA's heading and up, then express both rotations in it. This
            // keeps the euler angles near zero, so LerpAngle can take each axis the short way. For
            // example, 350 to 10 passes through 0, not 180.
            Quaternion pos = Quaternion.LookRotation(u, up);
            Quaternion qa = Quaternion.Inverse(pos) * qA;
            Quaternion qb = Quaternion.Inverse(pos) * qB;
            Vector3 ea = qa.eulerAngles;
            Vector3 eb = qb.eulerAngles;
            return pos * Quaternion.Euler(
                Mathf.LerpAngle(ea.x, eb.x, t),
                Mathf.LerpAngle(ea.y, eb.y, t),
                Mathf.LerpAngle(ea.z, eb.z, t));
        }

        /// <summary>Normalize a quaternion, avoiding NaNs</summary>
        /// <param name="q">The quaternion</param>
        /// <returns>A normalized version of the input quaternion</returns>
        public static Quaternion Normalized(this Quaternion q)
        {
            // Normalize as a 4-vector. Vector4.normalized returns zero for a near-zero length
            // instead of dividing by it.
            Vector4 v4 = new Vector4(q.x, q.y, q.z, q.w).normalized;
            return new Quaternion(v4.x, v4.y, v4.z, v4.w);
        }

        /// <summary>
        /// Gets a rotation that looks towards lookAtDir.  Roll will be set to zero.
        /// </summary>
        /// <param name="orient">The default rotation</param>
        /// <param name="lookAtDir">The target direction.  Does not have to be normalized.</param>
        /// <param name="worldUp">World Up.  Axis around which to apply the look-at rotation.</param>
        /// <returns> The euler angles (in degrees) representing the x,y rotation that will align the 
        /// object up vector with the target direction.  Roll (z) component will be zero.</returns>
        public static Vector2 GetCameraRotationToTarget(
            this Quaternion orient, Vector3 lookAtDir, Vector3 worldUp)
        {
            // A zero direction has no target, so no rotation is requested.
            if (lookAtDir.AlmostZero())
                return Vector2.zero;

            // Work in orient's local frame so the returned pitch and yaw are relative to the
            // current orientation.
            Quaternion toLocal = Quaternion.Inverse(orient);
            Vector3 up = toLocal * worldUp;
            lookAtDir = toLocal * lookAtDir;

            float yaw = 0;
            Vector3 lookAtThetaPlane = lookAtDir.ProjectOntoPlane(up);
            if (!lookAtThetaPlane.AlmostZero())
            {
                // Align to the plane defined by local back and up
                Vector3 v = Vector3.forward.ProjectOntoPlane(up);
                // Local forward is parallel to up, so it has no heading. Local down or up
                // projected onto the plane is used as the reference instead.
                if (v.AlmostZero())
                {
                    if (Vector3.Dot(Vector3.forward, up) > 0)
                        v = Vector3.down.ProjectOntoPlane(up);
                    else
                        v = Vector3.up.ProjectOntoPlane(up);
                }
                // Yaw is the signed angle about up from the reference heading to the target's
                // heading.
                yaw = v.SignedAngle(lookAtThetaPlane, up);
            }
            Quaternion qy = Quaternion.AngleAxis(yaw, up);
            // Pitch is measured after applying yaw, about the yawed right axis, so the result is
            // meant to be applied yaw first, then pitch.
            float pitch = (qy * Vector3.forward).SignedAngle(lookAtDir, qy * Vector3.right);
            return new Vector2(pitch, yaw);
        }

        /// <summary>Apply a 2-axis rotation to the specified orientation.</summary>
        /// <param name="orient">The current camera orientation</param>
        /// <param name="rot">x = pitch, y  = yaw.  Rotation about Z is not affected.</param>
        /// <param name="worldUp">The axis around which the yaw is applied</param>
        /// <returns>The rotated orientation</returns>
        public static Quaternion ApplyCameraRotation(
            this Quaternion orient, Vector2 rot, Vector3 worldUp)
        {
            Quaternion qx = Quaternion.AngleAxis(rot.x, Vector3.right);
            Quaternion qy = Quaternion.AngleAxis(rot.y, worldUp);
            // Yaw multiplies on the left, about worldUp in world space. Pitch multiplies on the
            // right, about the object's own right axis. Swapping them would tilt the yaw axis with
            // the pitch.
            return qy * orient * qx;
        }
    }
}
