using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class LootFlyUpReceiver
    {
        /// <summary>
        /// Where the loot lands (location, else the receiver itself) on screen, as its canvas's
        /// camera sees it.
        /// </summary>
        public Vector2 GetScreenPos()
        {
            Transform target = location != null ? location : transform;
            return this.GetCanvas().worldCamera.WorldToScreenPoint(target.position);
        }
    }
}
