using System;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// One resource counter (on the HUD or in a list); UIResourceViewController keeps it in step with the game.
    /// </summary>
    public partial class UIResourceView : MonoBehaviour
    {
        public UIResource uiResource;

        /// <summary>
        /// The view it was initialized with; null until then.
        /// </summary>
        public CoreGameView GameView { get; private set; }

        /// <summary>
        /// Creation time of the latest resource event shown, so older ones are dropped.
        /// </summary>
        public DateTimeOffset LatestUpdateEventTime { get; set; }

        public SpecType GetSpecType()
        {
            return uiResource.specType;
        }
    }
}
