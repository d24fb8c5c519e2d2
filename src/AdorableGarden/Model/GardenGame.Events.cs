using System;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.View;
using Miraren.UI;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The pet event's model events, and the pet event checks the game forwards to its sub-controller.
    /// </summary>
    public partial class GardenGame
    {
        /// <summary>
        /// Checks the garden asks of the house game (set by LinkHouse): an alert in the merge store,
        /// and a festival house decor the player can buy.
        /// </summary>
        public Func<bool> IsHaveMergeStoreAlert;
        public Func<bool> IsHaveFestivalHouseDecorPurchasable;

        /// <summary>
        /// Lets the garden and the house game ask each other for their alerts and guests, so the
        /// buttons of one show what waits in the other.
        /// </summary>
        public void LinkHouse(HouseGame houseGame)
        {
            IsHaveMergeStoreAlert = () => houseGame.IsHaveMergeStoreAlert();
            IsHaveFestivalHouseDecorPurchasable = () => houseGame.IsHaveFestivalHouseDecorPurchasable();
            houseGame.IsHaveGardenAlert = () => GardenGameExt.IsHaveAlert(this);
            houseGame.IsGardenHaveUnitByTemplateId = templateId => IsHaveUnitByTemplateId(templateId);
        }

        public Action<ModelEventPetEventIdChangedData> ModelEventPetEventIdChanged;
        public Action<ModelEventPetAdoptedData> ModelEventPetAdopted;
        public Action<ModelEventOwnedPetUpdatedData> ModelEventOwnedPetUpdated;
        public Action<ModelEventPetLvlRewardClaimedData> ModelEventPetLvlRewardClaimed;
        public Action<ModelEventPetNameChangedData> ModelEventPetNameChanged;
        public Action<ModelEventPetEvolvedData> ModelEventPetEvolved;
        public Action<ModelEventPetLootChoiceRerolledData> ModelEventPetLootChoiceRerolled;
        public Action<ModelEventPetEventBearDropCurrencyData> ModelEventPetEventBearDropCurrency;

        public bool IsPetAdopted() => PetEventGardenAISubControllerExt.IsPetAdopted(this);

        public string CheckCanAdoptPet() => PetEventGardenAISubControllerExt.CheckCanAdoptPet(this);

        public bool IsCanEvolvePet() => PetEventGardenAISubControllerExt.IsCanEvolvePet(this);

        public UIOverlay OpenPetIncubatorView(GardenGameView gameView, bool isLastChance) => PetHudButtonExt.OpenPetIncubatorView(this, gameView, isLastChance);

        /// <summary>
        /// Whether the store and its offers are unlocked for the player.
        /// </summary>
        public bool IsUnlocked() => SkyStoreGardenAISubControllerExt.IsUnlocked(this);
    }
}
