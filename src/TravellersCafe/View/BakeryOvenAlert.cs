using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The bakery oven's alert icon.
    /// </summary>
    public partial class BakeryOvenAlert : MonoBehaviour
    {
        /// <summary>
        /// Takes the ad cost off before the icon is removed.
        /// </summary>
        public void Unload()
        {
            uiAdsCost?.Unload();
        }

        public GameObject adsIcon;
        public GameObject bakeIcon;
        public UIResource uiAdsCost;
    }
}
