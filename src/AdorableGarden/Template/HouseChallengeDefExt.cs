/*
 * Reads a house challenge's decor requirement from the first entry of hDecorReq, giving null when
 * the array is null or empty; later entries are ignored. GetRequiredTagType converts that entry's
 * dropType string into a HouseDecorTags value through HouseViewUtil. It returns
 * HOUSE_DECOR_TAG_INVALID when there is no entry.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.Util;

namespace Miraren.AdorableGarden.Template {
    public static class HouseChallengeDefExt {
        public static LootChest GetRequiredTag(HouseChallengeDef challengeDef) {
            LootChest decorLootChest = null;
            if (challengeDef.hDecorReq != null && challengeDef.hDecorReq.Length > 0) {
                decorLootChest = challengeDef.hDecorReq[0];
            }
            return decorLootChest;
        }
        public static HouseDecorTags GetRequiredTagType(HouseChallengeDef challengeDef) {
            LootChest decorLootChest = HouseChallengeDefExt.GetRequiredTag(challengeDef);
            if (decorLootChest == null) {
                return HouseDecorTags.HOUSE_DECOR_TAG_INVALID;
            }
            return HouseViewUtil.StringToHouseDecorTag(decorLootChest.dropType);
        }
    } // HouseChallengeDefExt
} // namespace Miraren.AdorableGarden.Template
