/*
 * Makes the craft menu list candy items: the GetCraftItems override ignores its game argument and
 * asks CraftItemMenuOverlayController, using the overlay's own Game and GameView.
 */
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The candy maker's craft menu.
    /// </summary>
    public class CandyItemMenuOverlay : CraftItemMenuOverlay
    {
        public override List<BarnItemData> GetCraftItems(CoreGame game) => GetCandyItems();

        public List<BarnItemData> GetCandyItems() => CraftItemMenuOverlayController.GetCandyItems(Game, GameView, this);
    }
}
