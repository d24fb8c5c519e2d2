using UnityEngine;

namespace Miraren.UI
{
    /// <summary>
    /// Starts the looping animation on this object part of the way into its cycle (0..1), so copies side by
    /// side do not move in step.
    /// </summary>
    public class UIAnimCycleOffset : MonoBehaviour
    {
        public float cycleOffset;
    }
}
