using UnityEngine;

namespace Miraren
{
    /// <summary>
    /// Short notes shown over the game for the player (a floating text at a world position).
    /// </summary>
    public static class DebugUtil
    {
        /// <summary>
        /// Shows text at position for duration seconds, at scale; with a camera, the text stands in that camera's
        /// space.
        /// </summary>
        public static void AddFloatingText(StringParamLoc text, float duration, Vector3 position, float scale, Camera camera = null)
        {
            UI.UIUtil.AddFloatingText(text, duration, scale, position, camera != null ? camera.transform : null);
        }
    }
}
