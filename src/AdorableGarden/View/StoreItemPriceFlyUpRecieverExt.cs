/*
 * Keeps a store item's price label showing the player's owned amount over the required amount for
 * the loot's spec type, on setup and on each resource update.
 */
#region __ USING DIRECTIVES __

using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.EventsData;
using Miraren.UI;

#endregion

namespace Miraren.AdorableGarden.View
{
    public static class StoreItemPriceFlyUpRecieverExt
    {
        #region __ METHODS __

        public static void Initialize(BaseGame game, BaseGameView gameView, StoreItemPriceFlyUpReciever priceView,
            LootChest loot)
        {
            priceView.specType = loot.specType;
            priceView.location = priceView.transform;
            UpdateText(game, gameView, priceView, loot);
        }

        public static void OnModelEventResourceUpdated(BaseGame game, BaseGameView gameView,
            StoreItemPriceFlyUpReciever priceView, LootChest loot)
        {
            UpdateText(game, gameView, priceView, loot);
        }

        public static void OnDestroy(BaseGame game, BaseGameView gameView, StoreItemPriceFlyUpReciever priceView,
            LootChest loot)
        {
        }

        #endregion

        #region __ INTERNAL METHODS __

        private static void UpdateText(BaseGame game, BaseGameView gameView, StoreItemPriceFlyUpReciever priceView,
            LootChest loot)
        {
            var playerCount = game.GetResourceCount( loot.specType);
            // Both amounts are compared in their Standard() form. When the requirement exceeds
            // what is owned, only the owned count is wrapped in a rich-text colour tag. For
            // example, owning 3 of 5 gives a tagged 3 followed by /5, while 5 of 5 gives plain
            // 5/5.
            string priceString = loot.dropCount.Standard() <= playerCount.Standard()
                ? $"{playerCount}/{loot.dropCount}"
                : $"<color=#FF7F7F>{playerCount}</color>/{loot.dropCount}";
            if (priceView != null)
            {
                priceView.Label.SetText(priceString);
            }
        }

        #endregion
    }
}
