/*
 * Reacts to a fairy unlock by having the sanctuary AI sub-controller create the fairy, then
 * running a view coroutine that plays the unlock effect. That coroutine waits for front overlays
 * to close, for room scrolling to stop and for the unit's sprite to exist. It then spawns an
 * effect that tracks the fairy's sprite and starts a second coroutine that flies the level bonus
 * up before syncing resource views.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;
using Miraren.UI;
using System.Collections;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData {
    public class ModelEventFairyUnlockedAIHandler : ModelEventAIHandler {
        protected override void ExecuteInternal(GameLogicContext context, EventData eventData) {
            ModelEventFairyUnlockedData unlockedData = eventData as ModelEventFairyUnlockedData;
            // The as cast yields null for any other data type, so this handler expects
            // ModelEventFairyUnlockedData.
            context.ai.GetSubController<SanctuaryFairyAISubController>().CreateFairy(unlockedData.fairyId);

            context.view.StartCoroutine(CreateFairyUnlockVfx(context, unlockedData.fairyId));
        }

        /// <summary>
        /// Stops early if the game is not initialized, the fairy has no unit or room, or the unit
        /// has no view.
        /// </summary>
        private IEnumerator CreateFairyUnlockVfx(GameLogicContext context, string fairyId) {
            if (!context.game.isInitialized)
                yield break;

            var fairyUnit = context.game.GetUnitByTemplateId(fairyId);
            if (fairyUnit == null || string.IsNullOrEmpty(fairyUnit.roomTemplateId))
                yield break;

            var fairyUnitView = context.view.GetUnitView(fairyUnit.GetInstanceId());
            if (fairyUnitView == null)
                yield break;

            while (UIOverlayController.instance.GetFrontOverlay() != null) {
                yield return null;
            }

            context.game.SetCurRoomId(fairyUnit.roomTemplateId);
            var roomsSubView = context.view.GetSubView<RoomsSubView>();
            while (roomsSubView.roomScroller.isScrolling) {
                yield return null;
            }

            var vfxPrefab = new SkyAssetPrefab(AssetLoadType.RESOURCE, "vfx/prefabs", "VFX_UnitUnlock");
            // Polls each frame until the unit view has a sprite, since the collider radius below
            // is read from it.
            while (fairyUnitView?.UnitSprite == null) {
                yield return null;
            }

            float vfxPefabDefaultSize = 2.13f;
            float fairyColliderRadius = fairyUnitView.UnitSprite.GetComponent<CircleCollider2D>().radius;
            // Matches the effect's width to the collider diameter: a radius of 1.065 gives 2.13 /
            // 2.13 = 1, and a radius of 0.5 gives 1 / 2.13, about 0.47.
            float vfxScale = (fairyColliderRadius * 2) / vfxPefabDefaultSize;

            var fairyRoomView = roomsSubView.GetRoomViewByUnit(fairyUnit);

            var fairyUnitSprite = fairyUnitView.UnitSprite;
            var vfxObj = vfxPrefab.Instantiate();
            vfxObj.transform.SetParent(fairyRoomView.origin, false);
            // Only the x scale changes; y and z keep the prefab's values.
            vfxObj.transform.localScale = new Vector3(vfxScale, vfxObj.transform.localScale.y, vfxObj.transform.localScale.z);
            var vfxFollow = vfxObj.GetComponent<FollowObject>();
            vfxFollow.SetTarget(fairyUnitSprite.transform);
            vfxFollow.offsetTranslation = new Vector3(0f, -fairyColliderRadius, 0f);
            AudioTrigger.PlaySound("SFX_StaffUnlock");

            context.view.StartCoroutine(ShowFairyBonusGain(context, fairyId));

            // Runs until the effect object is destroyed; if the tracked sprite is destroyed
            // meanwhile, it looks the unit view up again and retargets, or stops tracking when no
            // sprite is found.
            while (vfxObj != null) {
                yield return null;
                if (fairyUnitSprite == null) {
                    fairyUnitView = context.view.GetUnitView(fairyUnit.GetInstanceId());
                    fairyUnitSprite = fairyUnitView?.UnitSprite;
                    if (fairyUnitSprite == null)
                        break;
                    vfxFollow.SetTarget(fairyUnitSprite.transform);
                }
            }
        }

        /// <summary>
        /// Skips everything if the fairy manager has no such fairy or its level has no bonus;
        /// otherwise it plays the fly-up when supported and always syncs resource views by the
        /// bonus.
        /// </summary>
        private IEnumerator ShowFairyBonusGain(GameLogicContext context, string fairyId) {
            var fairy = context.game.fairyManager.GetFairy(fairyId);
            if (fairy == null)
                yield break;

            var fairyUnitData = FairyUnitData.GetById(fairyId);
            var bonus = fairyUnitData.GetBonus((int)fairy.lvl);
            if (bonus != null) {
                var lootGainView = context.view.GetSubView<LootGainSubView>();

                if (lootGainView.IsSupportFlyUpLootGain(bonus)) {
                    var roomsSubView = context.view.GetSubView<RoomsSubView>();
                    yield return null;
                    yield return null;
                    while (roomsSubView.roomScroller.isScrolling) {
                        yield return null;
                    }

                    var unit = context.game.GetUnitByTemplateId(fairyUnitData.templateId);
                    var room = context.game.GetRoomByUnit(unit);
                    var unitWorldPos = roomsSubView.GetRoomViewByTemplateId(room.templateId).RoomToWorldPosition(unit.GetPos(context.game));
                    // Converts the unit's room position to world space, then into the main
                    // camera's local space, and uses the result as the fly-up start.
                    unitWorldPos = Camera.main.transform.worldToLocalMatrix * unitWorldPos;

                    bool isFlyUpDone = false;
                    // The completion callback sets a local flag that the loop below polls, so the
                    // sync waits for the animation to finish.
                    lootGainView.PlayFlyUpLootGain(context.view, bonus, null, new LootGainSubView.FlyupOptions { startWorldPos = unitWorldPos }, () => isFlyUpDone = true);
                    while (!isFlyUpDone) yield return null;
                }
                
                ViewUtil.SyncAllResourceViewsByChest(context.game, context.view, bonus);
            }
        }
    }
}
