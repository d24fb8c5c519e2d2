using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class UIFloorLevelButton
    {
        /// <summary>
        /// Where the floor's level-up widget is placed while the badge exists.
        /// </summary>
        public Transform locLevelUpWidget;

        /// <summary>
        /// Before the badge goes: taps no longer reach the floor.
        /// </summary>
        public void Unload()
        {
            onClick = null;
        }
    }
}
