using UnityEngine;

namespace Miraren.UI
{
    /// <summary>
    /// Tints its graphics with overrideColor while enableOverrideColor is on (e.g. a locked tier
    /// shown greyed out).
    /// </summary>
    public class UIColorOverride : MonoBehaviour
    {
        public bool enableOverrideColor;
        public Color overrideColor = new Color(0.5f, 0.5f, 0.5f, 1f);
    }
}
