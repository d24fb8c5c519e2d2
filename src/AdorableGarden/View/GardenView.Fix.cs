using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class GardenView
    {
        /// <summary>
        /// Marks the garden's bottom edge; the guide scrolls the screen's bottom onto it.
        /// </summary>
        public Transform locBot;
    }
}
