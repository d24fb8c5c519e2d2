using Miraren.AdorableGarden.Loot;
using Miraren.Numeric;

namespace Miraren.AdorableGarden.Template
{
    public partial class OutfitTemplate
    {
        /// <summary>
        /// What the outfit at outfitLvl adds to one effect: the drop counts of its primary and secondary
        /// effects of that spec type whose drop type (when set) and drop level (when set) match.
        /// </summary>
        public IdleNum GetEfxMul(int outfitLvl, SpecType specType, string dropType, int dropLvl)
        {
            IdleNum mul = IdleNum.zero;
            LootChest primaryEfx = GetPrimaryEfx(outfitLvl);
            if (IsEfxFor(primaryEfx, specType, dropType, dropLvl))
            {
                mul += primaryEfx.dropCount;
            }
            foreach (LootChest efx in GetSecondaryEfx(outfitLvl) ?? new LootChest[0])
            {
                if (IsEfxFor(efx, specType, dropType, dropLvl))
                {
                    mul += efx.dropCount;
                }
            }
            return mul;
        }

        static bool IsEfxFor(LootChest efx, SpecType specType, string dropType, int dropLvl)
        {
            return efx != null && efx.specType == specType
                && (string.IsNullOrEmpty(efx.dropType) || efx.dropType == dropType)
                && (efx.dropLvl <= 0 || efx.dropLvl == dropLvl);
        }
    }
}
