/*
 * Coroutine handlers that play the view side of model events. Each PlayInternal casts the event
 * data to its concrete type, opens UI, and yields once per frame until that UI finishes, so
 * whoever runs the coroutine is held until the sequence ends.
 */
using System.Collections;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.UI;
using UnityEngine;
using Miraren.View;

namespace Miraren.AdorableGarden.EventsData
{
    public class GardenModelEventBlueprintCraftedViewHandler : GardenModelEventViewHandler
    {
        protected override IEnumerator PlayInternal(GardenGame game, GardenGameView gameView, EventData myEventData)
        {
            ModelEventBlueprintCraftedData modelEvent = (ModelEventBlueprintCraftedData)myEventData;

            // The ceremony prefab is loaded from an asset bundle and opened on the shared overlay
            // subview.
            SkyAssetPrefab prefabAsset =
                new SkyAssetPrefab(AssetLoadType.WithinAssetBundle, "meta/ceremonies/prefabs",
                    "UnlockCeremony_Gear");
            OverlaySubView overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            GearUnlockCeremony gearCeremony =
                overlaySubView.Create<GearUnlockCeremony>(prefabAsset);

            gearCeremony.Initialize(game, gameView, modelEvent.craftedGearGid);

            overlaySubView.Open(gearCeremony);

            // Yielding null resumes on the next frame, so the coroutine ends only after the
            // ceremony closes.
            while (gearCeremony.IsOpen)
            {
                yield return null;
            }
        }
    }

    public class GardenModelEventQuestCompletedViewHandler : GardenModelEventViewHandler
    {
        protected override IEnumerator PlayInternal(GardenGame game, GardenGameView gameView, EventData myEventData)
        {
            ModelEventQuestCompletedData model = (ModelEventQuestCompletedData)myEventData;
            LootChest reward = model.reward;
            // A quest without a reward ends the coroutine at once and shows nothing.
            if (reward == null)
            {
                yield break;
            }

            UIChestOpeningView chestOpeningView =
                UIChestOpeningViewExt.PlayChestOpening(game, gameView, new[] { reward });
            while (chestOpeningView.IsPlaying)
            {
                yield return null;
            }
            
            // First the chest animation finishes, then the window must close. A null view counts
            // as closed.
            while (chestOpeningView?.IsOpen ?? false)
            {
                yield return null;
            }
            
            LootGainSubView lootGainSubView = MetaManager.instance.view.GetSubView<LootGainSubView>();
            // The fly-up only plays for loot spec types that the subview supports; other rewards
            // end here with no animation.
            if (lootGainSubView.IsSupportFlyUp(reward.specType))
            {
                // Integer division, so a 1080×1920 screen gives (540, 960).
                Vector2 screenCenter = new Vector2(Screen.width / 2, Screen.height / 2);
                lootGainSubView.FlyUpLoot(game, gameView, reward, screenCenter, null);
            }
        }
    }
}
