using Miraren.AdorableGarden.Model;
using Miraren.UI;
using TMPro;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The primary perk and the secondary perk lines of a gear piece.
    /// </summary>
    public class UIGearInfoPerks : UIGearInfoPart
    {
        public TMP_Text primaryPerkText;
        public UIObjectPool secondaryPerkTextPool;

        public override void OnInitialize() => UIGearInfoPerksExt.OnInitialize(game as GardenGame, gameView as GardenGameView, this);
    }
}
