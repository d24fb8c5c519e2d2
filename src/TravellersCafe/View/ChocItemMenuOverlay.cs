/*
 * Makes the craft menu list chocolate items: the GetCraftItems override ignores its game argument
 * and asks CraftItemMenuOverlayController, using the overlay's own Game and GameView.
 */
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The chocolate maker's craft menu.
    /// </summary>
    public class ChocItemMenuOverlay : CraftItemMenuOverlay
    {
        public override List<BarnItemData> GetCraftItems(CoreGame game) => GetChocItems();

        public List<BarnItemData> GetChocItems() => CraftItemMenuOverlayController.GetChocItems(Game, GameView, this);
    }
}
