using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIPetInfoViewExt holds its logic.
    /// </summary>
    public class UIPetInfoView : UIOverlay
    {
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, string petTemplateId, bool showTemplateInfoOnly, Pet pet)
        {
            this.game = game;
            this.gameView = gameView;
            UIPetInfoViewExt.Initialize(game, gameView, this, petTemplateId, showTemplateInfoOnly, pet);
        }

        public void OnModelEventOwnedPetUpdated(ModelEventOwnedPetUpdatedData eventData) => UIPetInfoViewExt.OnModelEventOwnedPetUpdated(game, gameView, this, eventData);
        public void OnModelEventEquippedPetChanged(ModelEventEquippedPetChangedData eventData) => UIPetInfoViewExt.OnModelEventEquippedPetChanged(game, gameView, this, eventData);
        public void OnModelEventPetNameChanged(ModelEventPetNameChangedData eventData) => UIPetInfoViewExt.OnModelEventPetNameChanged(game, gameView, this, eventData);
        public void OnEquipYouButtonClick() => UIPetInfoViewExt.OnEquipYouButtonClick(game, gameView, this);
        public void OnEquipPartnerButtonClick() => UIPetInfoViewExt.OnEquipPartnerButtonClick(game, gameView, this);
        public void OnUnequipButtonClick() => UIPetInfoViewExt.OnUnequipButtonClick(game, gameView, this);
        public void OnNameEditButtonClick() => UIPetInfoViewExt.OnNameEditButtonClick(game, gameView, this);
    }
}
