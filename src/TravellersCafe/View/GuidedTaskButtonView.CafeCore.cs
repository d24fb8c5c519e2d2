using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public partial class GuidedTaskButtonView
    {
        /// <summary>
        /// The task whose guide (arrows to what to tap) runs now, and the coroutine that runs it; null when none.
        /// </summary>
        public GuidedTask RunningGuideTask { get; set; }
        public Coroutine RunningGuide { get; set; }
    }
}
