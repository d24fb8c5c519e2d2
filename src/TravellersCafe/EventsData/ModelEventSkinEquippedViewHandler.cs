/*
 * Applies a newly equipped skin to the view and plays an unlock effect on the staff wearing it.
 * The HUD and the staff's skin view component are told about the event first. After any front
 * overlay closes, the game switches to the staff's room, and a unit-unlock VFX is spawned in that
 * room's view. The VFX is scaled to the sprite's width and made to follow the staff sprite. Any
 * missing skin, staff unit, unit view or staff template ends the coroutine early.
 */
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;
using System.Collections;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventSkinEquippedViewHandler : ModelEventViewHandler
    {
        public ModelEventSkinEquippedViewHandler() { }

        protected override IEnumerator PlayInternal(CoreGameView coreGameView, CoreGame coreGame, EventData eventData)
        {
            ModelEventSkinEquippedData myEventData = eventData as ModelEventSkinEquippedData;

            //Update HUD
            HeadsUpDisplaySubView curHUDSubView = coreGameView.GetSubView<HeadsUpDisplaySubView>();
            // The HUD is updated before any of the early exits below, so it reflects the new skin
            // even when no effect plays.
            curHUDSubView?.OnModelEventSkinEquipped(myEventData);

            // Each lookup in this chain depends on the one before; a null at any step stops the
            // handler.
            SkinData skinData = SkinData.GetSkinDataById(myEventData.newSkinId);
            if (skinData == null)
                yield break;

            Unit staffUnit = coreGame.GetUnitByTemplateId(skinData.staffTemplateId);
            if (staffUnit == null)
                yield break;

            UnitView staffUnitView = coreGameView.GetUnitView(staffUnit.GetInstanceId());
            if (staffUnitView == null)
                yield break;

            UnitViewCompStaffSkin staffSkinComp = staffUnitView.GetUnitViewComp<UnitViewCompStaffSkin>();
            // The skin component is notified before the overlay wait, so the new skin shows right
            // away.
            if (staffSkinComp != null)
                staffSkinComp.OnModelEventSkinEquipped(myEventData);




            //wait for UnitInfoView overlay to close if any
            while (UIOverlayController.instance.GetFrontOverlay() != null) { yield return null; }

            StaffUnitData staffTemplate = UnitData.GetUnitById(skinData.staffTemplateId) as StaffUnitData;
            // A staff template without a spawn room logs a warning and plays no effect.
            if (staffTemplate == null || staffTemplate.spawnRoomId == null)
            {
                SkyDebug.LogWarning("[ModelEventSkinUnlockedViewHandler] Invalid Staff template");
                yield break;
            }

            // The current room is switched to the staff's room so the effect plays where the
            // player is looking.
            coreGame.SetCurRoomId(staffUnit.roomTemplateId);

            SkyAssetPrefab vfxPrefab = new SkyAssetPrefab(AssetLoadType.Resource, "vfx/prefabs", "VFX_UnitUnlock");

            //wait until UnitView is instantiated this frame
            while (staffUnitView?.UnitSprite == null)
            {
                yield return null;
            }

            float SPRITE_MAX_SIZE = 2.13f;
            // The VFX width scale is the sprite collider's width divided by 2.13. A collider 2.13
            // wide gives a scale of 1, and one 1.065 wide gives 0.5; y and z keep the prefab's
            // scale.
            float spriteSizeRatio = staffUnitView.UnitSprite.GetComponent<BoxCollider2D>().size.x / SPRITE_MAX_SIZE;

            // instantiate unit unlocked vfx on top of staff
            RoomView staffUnitRoomView = coreGameView.GetSubView<RoomsSubView>().GetRoomViewByUnit(staffUnit);
            UnitSprite staffUnitSprite = staffUnitView.UnitSprite;
            GameObject vfxObj = vfxPrefab.Instantiate();
            // Parenting with worldPositionStays false keeps the prefab's local transform relative
            // to the room origin.
            vfxObj.transform.SetParent(staffUnitRoomView.origin, false);
            vfxObj.transform.localScale = new Vector3(spriteSizeRatio, vfxObj.transform.localScale.y, vfxObj.transform.localScale.z);

            //make the vfx follow the staff's head position
            FollowObject vfxFollow = vfxObj.GetComponent<FollowObject>();
            // The effect follows the staff's sprite transform rather than staying where it was
            // spawned.
            vfxFollow.SetTarget(staffUnitSprite.transform);
            // The sound starts together with the effect.
            AudioTrigger.PlaySound("SFX_StaffUnlock");

            //wait until vfx is done               
            while (vfxObj != null)
            {
                // The loop ends when the VFX object is destroyed, since Unity's null check is true
                // for destroyed objects.
                yield return null;

                //if unitszoomedspriteview is skin-changed, follow the new transform
                if (staffUnitSprite == null)
                {
                    // When the sprite the VFX follows is destroyed, the unit view is looked up
                    // again and the VFX retargets the new sprite. With no sprite the loop ends and
                    // the VFX is left in place.
                    staffUnitView = coreGameView.GetUnitView(staffUnit.GetInstanceId());
                    staffUnitSprite = staffUnitView?.UnitSprite;
                    if (staffUnitSprite == null)
                        break;

                    vfxFollow.SetTarget(staffUnitSprite.transform);
                }
            }
        }
    }
}
