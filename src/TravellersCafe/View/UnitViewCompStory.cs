using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A unit's story icon.
    /// </summary>
    public class UnitViewCompStory : UnitViewCompUIIcon
    {
        public GameObject iconInstance;
    }
}
