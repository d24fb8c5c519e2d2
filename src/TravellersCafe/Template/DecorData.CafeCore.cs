using LootData;

namespace Miraren.TravellersCafe.Template
{
    public partial class DecorData
    {
        /// <summary>
        /// The decor's picture in lists and dialogs.
        /// </summary>
        public SkyAssetPrefab decorThumbnailPrefab;

        /// <summary>
        /// The acorns its cost asks for now; 0 when it is not bought with acorns.
        /// </summary>
        public long GetAcornCost(Core.CoreGame game)
        {
            long acorns = 0;
            foreach (Chest cost in GetCosts(game) ?? new Chest[0])
            {
                if (cost.specType == SpecType.Acorn)
                {
                    acorns += cost.dropCount.RoundToLong();
                }
            }
            return acorns;
        }
    }
}
