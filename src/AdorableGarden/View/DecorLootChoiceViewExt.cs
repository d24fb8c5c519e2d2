/*
 * Lets one decor loot choice ask for a preview of its decor and respond when a preview is
 * announced. A click sends out the decor id of the choice's DECOR reward. The preview event that
 * comes back marks this choice as previewed only if that decor is the one being shown.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using Miraren.AdorableGarden.Template;
using Miraren.Localize;
using UnityEngine;
using UnityEngine.UI;
using Miraren.Util;
using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.View
{
    public static class DecorLootChoiceViewExt
    {
        public static void SetIsPreview(YardGame game, YardGameView gameView, DecorLootChoiceView lootChoiceView, bool isPreview)
        {
        }

        public static void OnPreviewButtonClick(YardGame game, YardGameView gameView, DecorLootChoiceView lootChoiceView)
        {
            var decorChest = lootChoiceView.LootChoice.GetRewardByType(SpecType.DECOR);
            lootChoiceView.onPreviewRequested?.Invoke(decorChest.dropType);
        }

        public static void OnViewEventDecorPreviewRequested(YardGame game, YardGameView gameView, DecorLootChoiceView lootChoiceView, ViewEventDecorPreviewRequestedData eventData)
        {
            var decorChest = lootChoiceView.LootChoice.GetRewardByType(SpecType.DECOR);
            // Every choice view receives the same event, so only the view whose DECOR reward
            // matches the announced decor passes true, and all the others pass false.
            bool isPreview = eventData.decorId == decorChest.dropType;
            lootChoiceView.SetIsPreview(isPreview);
        }
    }
}
