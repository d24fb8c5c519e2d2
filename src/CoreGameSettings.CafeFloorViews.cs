using UnityEngine;

namespace Miraren
{
    public partial class CoreGameSettings
    {
        /// <summary>
        /// Levels a staff's heart bar holds before it turns the next colour, and those colours.
        /// </summary>
        public int unitLevelHeartTierCount = 5;
        public Color[] unitLevelHeartColors = { Color.white, new Color(1f, 0.6f, 0.7f), new Color(1f, 0.3f, 0.4f), new Color(0.8f, 0.2f, 0.8f), new Color(1f, 0.8f, 0.2f) };

        public int GetMaxStaffLvl()
        {
            return maxUnitLvl;
        }
    }
}
