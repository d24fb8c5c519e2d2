using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A grid cell the player can press, such as a reward in the loot list.
    /// </summary>
    public class EnhancedGridButtonCell : EnhancedGridCell
    {
        public UIButton button;
    }
}
