using Miraren.AdorableGarden.Model;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The tags of a gear piece, one pooled UIGearTag each.
    /// </summary>
    public class UIGearInfoTag : UIGearInfoPart
    {
        public UIObjectPool tagPool;

        public override void OnInitialize() => UIGearInfoTagExt.OnInitialize(game as GardenGame, gameView as GardenGameView, this);
    }
}
