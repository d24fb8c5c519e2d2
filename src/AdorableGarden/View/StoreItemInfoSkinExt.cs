/*
 * Finds the first Skin-type chest in the offer's buy list and initializes the skin info with its
 * dropType. Nothing is initialized when the offer, its buy list or such a chest is missing, or
 * when the dropType is empty.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View {
    public static class StoreItemInfoSkinExt {
        public static void OnInitialize(BaseGame game, BaseGameView gameView, StoreItemInfoSkin info) {
            string skinDropType = null;
            if (info.Offer?.buy != null) {
                foreach (LootChest buy in info.Offer.buy) {
                    if (buy.specType == SpecType.Skin) {
                        skinDropType = buy.dropType;
                        break;
                    }
                }
            }

            if (!string.IsNullOrEmpty(skinDropType)) {
                info.skinInfo.Initialize(game, gameView, skinDropType);
            }
        }
    }
}
