using System;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public partial class HouseSwitchHudButton
    {
        /// <summary>
        /// One house category the HUD can switch to.
        /// </summary>
        [Serializable]
        public class HouseSwitchData
        {
            public HouseCategory category;
        }
    }
}
