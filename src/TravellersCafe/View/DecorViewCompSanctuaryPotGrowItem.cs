using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The item growing in a sanctuary pot.
    /// </summary>
    public class DecorViewCompSanctuaryPotGrowItem : DecorViewCompChildObject
    {

        public string GrowItemId { get; set; }
        public int GrowTier { get; set; }
    }
}
