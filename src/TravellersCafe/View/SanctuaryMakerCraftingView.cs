using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A sanctuary maker's icon while it crafts: what it crafts and the time left.
    /// </summary>
    public partial class SanctuaryMakerCraftingView : MonoBehaviour
    {
        public UIProgressBar timerBar;
        public UITimer uiTimer;

        public long LastRemainTimeSec { get; set; }
    }
}
