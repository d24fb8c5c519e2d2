using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// HUD button that leads from the garden to the house; ToHouseHudButtonExt holds its logic.
    /// </summary>
    public partial class ToHouseHudButton : HeadsUpDisplayButton
    {
        public UIAnchor anchorNew;
        public UIAnchor anchorAlertCount;
    }
}
