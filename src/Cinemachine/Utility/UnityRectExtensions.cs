using UnityEngine;

namespace Cinemachine.Utility
{
    /// <summary>Extensions to some standard Unity types</summary>
    public static class UnityRectExtensions
    {
        /// <summary>Expands a Rect by the specified amount in all directions</summary>
        /// <param name="r">The rect to inflate</param>
        /// <param name="delta">The amount by which to expand in all directions</param>
        /// <returns>The inflated rect</returns>
        public static Rect Inflated(this Rect r, Vector2 delta) 
            => new Rect(r.xMin - delta.x, r.yMin - delta.y, r.width + delta.x * 2, r.height + delta.y * 2);
    }
}
