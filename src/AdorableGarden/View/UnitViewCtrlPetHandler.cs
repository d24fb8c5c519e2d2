/*
 * Sets up a pet unit's PetSprite from the game's pet data. This happens on initialize, and again
 * when an owned-pet update arrives whose template id matches the unit view's template id. Both
 * paths call the same setup, which fetches the Pet by the unit's template id from the pet manager.
 */
using UnityEngine;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.View
{
    public class UnitViewCtrlPetHandler : UnitViewCtrlHandler
    {
        public override void OnInitialize(BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl)
        {
            base.OnInitialize(game, gameView, unitView, ctrl);
            UnitViewCtrlPet petCtrl = ctrl as UnitViewCtrlPet;
            // The setup runs after base initialize so the sprite starts with the current pet data.
            InitializePet(game, gameView, petCtrl);
        }
        
        public static void OnModelEventOwnedPetUpdated(BaseGame game, BaseGameView gameView, UnitViewCtrlPet ctrl, ModelEventOwnedPetUpdatedData eventData)
        {
            string templateId = ctrl.UnitView.TemplateId;
            // Updates for other pets are ignored, so each pet view only refreshes for its own
            // template.
            if(eventData.templateId == templateId)
            {
                InitializePet(game, gameView, ctrl);
            }
        }

        private static void InitializePet(BaseGame game, BaseGameView gameView, UnitViewCtrlPet ctrl)
        {
            PetSprite ps = ctrl.UnitView.UnitSprite.GetComponent<PetSprite>();
            string templateId = ctrl.Unit.GetTemplateId();
            // The template id is read from the model unit, while the event filter above compares
            // it with the unit view's id.
            Pet Pet = game.petManager.GetPet(templateId);
            ps.Initialize(game, gameView, Pet, false);
        }
    }
    
}
