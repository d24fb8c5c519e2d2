using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A decor's story icon.
    /// </summary>
    public class DecorViewCompStory : DecorViewCompUIIcon
    {
        public GameObject iconInstance;
    }
}
