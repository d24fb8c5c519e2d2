using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The bakery oven's alert icon (bread can be baked).
    /// </summary>
    public class DecorViewCompBakeryOvenAlert : DecorViewCompUIIcon
    {
        public GameObject iconInstance;
        public int updateFrameCount;
    }
}
