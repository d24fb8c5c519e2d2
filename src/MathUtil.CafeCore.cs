using UnityEngine;

namespace Miraren
{
    public static partial class MathUtil
    {
        /// <summary>
        /// The line through p1 and p2 as y = m * x + c (a vertical line gives m 0 and c p1.y).
        /// </summary>
        public static void GetLineDefinition(Vector2 p1, Vector2 p2, out float m, out float c)
        {
            float dx = p2.x - p1.x;
            m = Mathf.Abs(dx) < 1e-6f ? 0f : (p2.y - p1.y) / dx;
            c = p1.y - m * p1.x;
        }
    }
}
