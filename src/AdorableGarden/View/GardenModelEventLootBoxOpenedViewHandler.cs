/*
 * Shows the outcome of opening lootboxes: a single-chest animation when the event lists at most
 * one key in total, or a results popup when there are more. The coroutine does not finish until
 * the animation stops playing or the popup is closed, so anything waiting on it stays blocked in
 * the meantime.
 */
using Miraren;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using System.Collections;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.View
{
    public class GardenModelEventLootBoxOpenedViewHandler : GardenModelEventViewHandler
    {
        protected override IEnumerator PlayInternal(GardenGame game, GardenGameView gameView, Miraren.AdorableGarden.EventsData.EventData myEventData)
        {
            var eventData = (Miraren.AdorableGarden.EventsData.ModelEventLootBoxOpenedData)myEventData;

            // A total of at most one key, with at least one chest listed, plays the single chest
            // animation for the first key. Otherwise the results popup is shown. For example, chests
            // with dropCount 1 and 2 give 3, so the popup is shown.
            if (eventData.keys != null && eventData.keys.Count > 0 && GetKeyCount(eventData.keys) <= Numeric.IdleNum.one) {
                var chestOpeningView = UIChestOpeningViewExt.PlayChestOpening(game, gameView, eventData.rewards, null, eventData.keys[0], false, true);
                // Polls once per frame until the chest animation ends.
                while(chestOpeningView.IsPlaying) {
                    yield return null;
                }
            }
            else {
                var overlaySubview = MetaManager.instance.view.GetSubView<Miraren.View.OverlaySubView>();
                // The popup prefab is loaded by path from the hot update assets and created in the
                // overlay layer, then filled with the rewards and opened.
                var popupPrefab = new SkyAssetPrefab(AssetLoadType.HotUpdateUrl, "meta/lootbox/prefabs", "LootBoxResultsView");
                var resultsView = overlaySubview.Create<LootBoxResultsView>(popupPrefab);
                resultsView.Initialize(game, gameView, eventData.rewards);

                overlaySubview.Open(resultsView);
                while(resultsView.IsOpen) {
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Only the three gear keys map to a chest prefab named after the key; other keys return
        /// null.
        /// </summary>
        private SkyAssetPrefab GetChestPrefab(SpecType keyType) {
            if(keyType == SpecType.Key_BigGearLootbox || keyType == SpecType.Key_MediumGearLootbox || keyType == SpecType.Key_SmallGearLootbox) {
                return new SkyAssetPrefab(AssetLoadType.HotUpdateUrl, $"meta/lootgain/prefabs", $"Chest_{keyType}");
            }
            return null;
        }

        /// <summary>
        /// Adds up dropCount across the listed chests, so counts 1 and 1 give 2; a null or empty
        /// list totals zero.
        /// </summary>
        private Numeric.IdleNum GetKeyCount(List<LootChest> keyChests) {
            if(keyChests == null || keyChests.Count == 0) {
                return Numeric.IdleNum.zero;
            }
            var total = Numeric.IdleNum.zero;
            foreach(var chest in keyChests) {
                total += chest.dropCount;
            }
            return total;
        }
    }
}
