/*
 * Reacts to a pet unlock by having the AI create the pet, then running a view coroutine that plays
 * the unlock effect. That coroutine waits for front overlays to close, for room scrolling to stop
 * and for the unit's sprite to exist. It then spawns an effect that tracks the pet's sprite and
 * starts a second coroutine that flies the pet's bonus up before syncing resource views.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;
using System.Collections;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData {
    public class ModelEventPetUnlockedAIHandler : ModelEventAIHandler {
        protected override void ExecuteInternal(GameLogicContext context, EventData eventData) {
            // The as cast yields null for other data types, so this handler expects
            // ModelEventPetUnlockedData.
            ModelEventPetUnlockedData unlockedData = eventData as ModelEventPetUnlockedData;

            context.ai.CreateNewPet(unlockedData.petId);
            context.view.StartCoroutine(CreatePetUnlockVfx(context, unlockedData.petId));
        }

        /// <summary>
        /// Stops early if the game is not initialized, the pet has no unit or room, or the unit has
        /// no view.
        /// </summary>
        private IEnumerator CreatePetUnlockVfx(GameLogicContext context, string petId) {
            if (!context.game.isInitialized)
                yield break;

            var petUnit = context.game.GetUnitByTemplateId(petId);
            if (petUnit == null || string.IsNullOrEmpty(petUnit.roomTemplateId))
                yield break;

            var petUnitView = context.view.GetUnitView(petUnit.GetInstanceId());
            if (petUnitView == null)
                yield break;

            while (UIOverlayController.instance.GetFrontOverlay() != null) {
                yield return null;
            }

            context.game.SetCurRoomId(petUnit.roomTemplateId);
            var roomsSubView = context.view.GetSubView<RoomsSubView>();
            while (roomsSubView.roomScroller.isScrolling) {
                yield return null;
            }

            var vfxPrefab = new SkyAssetPrefab(AssetLoadType.RESOURCE, "vfx/prefabs", "VFX_UnitUnlock");
            // Polls each frame until the unit view has a sprite, since the collider radius below
            // is read from it.
            while (petUnitView?.UnitSprite == null) {
                yield return null;
            }

            float vfxPefabDefaultSize = 2.13f;
            var petColliderRadius = petUnitView.UnitSprite.GetComponent<CircleCollider2D>().radius;
            // Matches the effect's width to the collider diameter: a radius of 0.5 gives 1 / 2.13,
            // about 0.47. Only x is scaled below.
            float vfxScale = (petColliderRadius * 2) / vfxPefabDefaultSize;

            var petRoomView = roomsSubView.GetRoomViewByUnit(petUnit);

            var petUnitSprite = petUnitView.UnitSprite;
            var vfxObj = vfxPrefab.Instantiate();
            vfxObj.transform.SetParent(petRoomView.origin, false);
            vfxObj.transform.localScale = new Vector3(vfxScale, vfxObj.transform.localScale.y, vfxObj.transform.localScale.z);
            var vfxFollow = vfxObj.GetComponent<FollowObject>();
            vfxFollow.SetTarget(petUnitSprite.transform);
            // Uses no offset, so the effect follows the sprite's own position, whereas the fairy
            // version shifts it down by the collider radius.
            vfxFollow.offsetTranslation = new Vector3(0, 0, 0);
            AudioTrigger.PlaySound("SFX_StaffUnlock");

            context.view.StartCoroutine(ShowPetBonusGain(context, petId));

            // Runs until the effect is destroyed; a destroyed sprite is looked up again through
            // the unit view and retargeted, and the loop stops if no sprite is found.
            while (vfxObj != null) {
                yield return null;
                if (petUnitSprite == null) {
                    petUnitView = context.view.GetUnitView(petUnit.GetInstanceId());
                    petUnitSprite = petUnitView?.UnitSprite;
                    if (petUnitSprite == null)
                        break;
                    vfxFollow.SetTarget(petUnitSprite.transform);
                }
            }
        }

        /// <summary>
        /// Unlike the fairy version, there is no level here: the pet template's single bonus is
        /// used, and a null bonus skips both the fly-up and the sync.
        /// </summary>
        private IEnumerator ShowPetBonusGain(GameLogicContext context, string petId) {
            var petUnitData = PetUnitData.GetById(petId);
            var bonus = petUnitData.bonus;
            if (bonus != null) {
                var lootGainView = context.view.GetSubView<LootGainSubView>();

                if (lootGainView.IsSupportFlyUpLootGain(bonus)) {
                    var roomsSubView = context.view.GetSubView<RoomsSubView>();
                    // Waits two frames and then for the scroller to stop before reading the unit's
                    // position for the fly-up start.
                    yield return null;
                    yield return null;
                    while (roomsSubView.roomScroller.isScrolling) {
                        yield return null;
                    }

                    var unit = context.game.GetUnitByTemplateId(petUnitData.templateId);
                    var room = context.game.GetRoomByUnit(unit);
                    var unitWorldPos = roomsSubView.GetRoomViewByTemplateId(room.templateId).RoomToWorldPosition(unit.GetPos(context.game));
                    unitWorldPos = Camera.main.transform.worldToLocalMatrix * unitWorldPos;

                    bool isFlyUpDone = false;
                    // The callback flag holds the sync back until the fly-up ends.
                    lootGainView.PlayFlyUpLootGain(context.view, bonus, null, new LootGainSubView.FlyupOptions { startWorldPos = unitWorldPos }, () => isFlyUpDone = true);
                    while (!isFlyUpDone) yield return null;
                }

                ViewUtil.SyncAllResourceViewsByChest(context.game, context.view, bonus);
            }
        }
    }
}
