/*
 * Binds a unit view's AvatarSprite to the model avatar and refreshes it when gear or outfits
 * change. OnInitialize looks up the avatar by the unit's template id and hands it to the sprite.
 * The two static event handlers later fetch the same sprite component and redraw only the slot
 * named in the event.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public class UnitViewCtrlAvatarHandler : UnitViewCtrlHandler
    {
        public override void OnInitialize(AdorableGarden.Model.BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl)
        {
            base.OnInitialize(game, gameView, unitView, ctrl);
            // The AvatarSprite sits on the unit's sprite object, not on the unit view itself.
            AvatarSprite avatarSprite = unitView.UnitSprite.GetComponent<AvatarSprite>();
            // find the avatar
            AdorableGarden.Model.Avatar avatar = game.GetAvatarByUnitTemplateId(unitView.Unit.templateId);
            avatarSprite.Initialize(game, gameView, avatar);
        }
        
        public static void OnModelEventGearEquipped(AdorableGarden.Model.BaseGame game, BaseGameView gameView,
            UnitViewCtrlAvatar ctrl, ModelEventGearEquippedData eventData)
        {
            var avatarSprite = ctrl.UnitView.UnitSprite.GetComponent<AvatarSprite>();
            avatarSprite.UpdateGear(game, gameView, eventData.slot);

        }
        public static void OnModelEventOutfitEquipped(AdorableGarden.Model.BaseGame game, BaseGameView gameView,
            UnitViewCtrlAvatar ctrl, ModelEventOutfitEquippedData eventData)
        {
            var avatarSprite = ctrl.UnitView.UnitSprite.GetComponent<AvatarSprite>();
            avatarSprite.UpdateOutfit(game, gameView, eventData.slot);
        }
    }
}
