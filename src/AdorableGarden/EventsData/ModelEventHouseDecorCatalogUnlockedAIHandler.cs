/*
 * The ExecuteInternal override only casts the event data. PlayLootGain is a coroutine that plays a
 * chest opening for a house decor chest plus the event's reward chest, waits for it to stop
 * playing and close, then flies the reward up from screen center when the loot gain view supports
 * its spec type.
 */
using System.Collections;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    public class ModelEventHouseDecorCatalogUnlockedAIHandler : ModelEventHouseAIHandler
    {
        protected override void ExecuteInternal(HouseLogicContext context, EventData myEventData)
        {
            var eventData = myEventData as ModelEventHouseDecorCatalogUnlockedData;
        }

        private IEnumerator PlayLootGain(HouseLogicContext context, ModelEventHouseDecorCatalogUnlockedData eventData)
        {
            var lootBoxGemsExtra = LootChest.ChestHouseDecor(eventData.decorTemplateId);
            var lootChests = new LootChest[] { lootBoxGemsExtra, eventData.reward };
            var chestOpeningView = Miraren.AdorableGarden.View.UIChestOpeningViewExt.PlayChestOpening(context.Game, context.View, lootChests, null, null, false);

            while (chestOpeningView.IsPlaying) { yield return null; }
            // The null-conditional treats a missing view as closed, which ends the wait.
            while (chestOpeningView?.IsOpen ?? false) { yield return null; }

            var biggestChest = eventData.reward;
            if (biggestChest != null)
            {
                var lootGainSubView = MetaManager.instance.view.GetSubView<LootGainSubView>();
                if (lootGainSubView.IsSupportFlyUp(biggestChest.specType))
                {
                    // Integer halves of the screen size: 1080 by 1920 gives (540, 960).
                    Vector2 screenPos = new Vector2(Screen.width / 2, Screen.height / 2);
                    lootGainSubView.FlyUpLoot(context.Game, context.View, biggestChest, screenPos);
                }
            }
        }
    }
}
