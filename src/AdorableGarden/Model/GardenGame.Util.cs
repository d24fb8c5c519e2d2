using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.Model
{
    public partial class GardenGame
    {
        /// <summary>
        /// The legendary gardener the battle pass's elite level unlocks this season, or null.
        /// </summary>
        public string GetAvailableLegendaryGardeners() => BattlePassGardenAISubControllerExt.GetAvailableLegendaryGardeners(this);
    }
}
