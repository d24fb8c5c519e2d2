using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A sanctuary pot's icon while its item grows: what grows and the time left.
    /// </summary>
    public partial class SanctuaryPotGrowingView : MonoBehaviour
    {
        public UIProgressBar timerBar;
        public UITimer uiTimer;

        public long LastRemainTimeSec { get; set; }
    }
}
