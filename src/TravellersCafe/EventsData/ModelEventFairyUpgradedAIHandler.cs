/*
 * Shows the bonus gained from a fairy upgrade. If the level is unchanged or the new level has no
 * bonus, it does nothing. Otherwise it flies the gain up from the open fairy info panel when it
 * can and syncs resource views to the new bonus.
 */
using Miraren.UI;
using Miraren.UI.MetaUI;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.View;
using UnityEngine;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.EventsData {
    public class ModelEventFairyUpgradedAIHandler : ModelEventAIHandler {
        protected override void ExecuteInternal(GameLogicContext context, EventData eventData) {
            ModelEventFairyUpgradedData upgradedData = eventData as ModelEventFairyUpgradedData;
            if (upgradedData.oldLvl == upgradedData.newLvl)
                return; // no upgrade, no perk gain.

            var fairyUnitData = UnitData.GetUnitById(upgradedData.fairyId) as FairyUnitData;
            var newBonus = fairyUnitData.GetBonus(upgradedData.newLvl);
            if (newBonus == null)
                return;

            var oldBonus = fairyUnitData.GetBonus(upgradedData.oldLvl);
            var bonusGain = newBonus;
            // When the old and new bonus are the same type, only the difference is flown up: a
            // dropCount of 5 at the old level and 8 at the new level shows 3. The sync still uses
            // the full new bonus.
            if (oldBonus?.IsSameType(newBonus) == true) {
                bonusGain = new LootData.Chest(newBonus);
                bonusGain.dropCount = newBonus.dropCount - oldBonus.dropCount;
            }

            var lootGainView = context.view.GetSubView<LootGainSubView>();
            // The fly-up needs both loot view support and a FairyInfoView in front, because its
            // start point is taken from that panel; the sync then waits for the animation's
            // callback.
            if (lootGainView.IsSupportFlyUpLootGain(newBonus) && UIOverlayController.instance.GetFrontOverlay() is FairyInfoView) {
                var overlay = UIOverlayController.instance.GetFrontOverlay() as FairyInfoView;
                var fairyInfoWorldPos = overlay.fairyInfo.transform.GetWorldPosFromTargetCameraSpace(overlay.fairyInfo.transform.position);
                lootGainView.PlayFlyUpLootGain(context.view, bonusGain, null, new LootGainSubView.FlyupOptions { startWorldPos = (Vector2)fairyInfoWorldPos }, () => {
                    ViewUtil.SyncAllResourceViewsByChest(context.game, context.view, newBonus);
                });
            }
            else {
                ViewUtil.SyncAllResourceViewsByChest(context.game, context.view, newBonus);
            }
        }
    }
}
