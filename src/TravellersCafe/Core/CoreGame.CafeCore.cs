using System;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.Core
{
    public partial class CoreGame
    {
        public Action<ModelEventRoomUnlockedData> ModelEventRoomUnlocked;
        public Action<ModelEventBattlePassTierRewardsClaimedData> ModelEventBattlePassTierRewardsClaimed;

        /// <summary>
        /// Pays the fairy's next level and levels it up (ConsumeCostAndUpgradeFairy).
        /// </summary>
        public void ConsumeCostToUpgradeFairy(string fairyId) => ConsumeCostAndUpgradeFairy(fairyId);

        /// <summary>
        /// Unlocks the skin with no context for analytics.
        /// </summary>
        public void UnlockSkin(string skinId) => UnlockSkin(skinId, null);

        /// <summary>
        /// Takes the staff's skin off (back to its own look).
        /// </summary>
        public void EquipSkin(string staffId) => EquipSkin(staffId, null);

        /// <summary>
        /// Set by the scene once model, view and AI exist and the player's cafe is loaded; until then the view
        /// handlers show changes without their effects.
        /// </summary>
        public bool isInitialized;

        public void ClearTipsCache(SpecType specType) => CoreGameAIExtension.ClearTipsCache(this, specType);

        public void OnSeeOffer(string offerSetId) => SpecialOffersAISubControllerExtension.OnSeeOffer(this, offerSetId);

        /// <summary>
        /// The store offer with that id among all the store's offers, or null.
        /// </summary>
        public SkySpecialOffer GetStoreOfferById(string offerId)
        {
            foreach (SkySpecialOfferSetBase offerSet in GetStoreOffers())
            {
                foreach (var row in offerSet.offerRows)
                {
                    foreach (SkySpecialOffer offer in row.offers)
                    {
                        if (offer.id == offerId)
                        {
                            return offer;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Charges the room's unlock costs and unlocks it, its slots empty for the player to build (the room's tutorial
        /// has the first built) but its fixtures (the slots not in the build list: the sanctuary's fence) built, their slots'
        /// decor updated for their views, then tells the game the room is unlocked.
        /// </summary>
        public void UnlockRoom(string roomTemplateId)
        {
            Room room = GetRoomByTemplateId(roomTemplateId);
            if (room == null || IsRoomUnlocked(roomTemplateId))
            {
                return;
            }
            RoomData roomData = RoomData.GetRoomByTemplateId(roomTemplateId);
            if (roomData.unlockCosts != null)
            {
                foreach (LootData.Chest cost in roomData.unlockCosts)
                {
                    ConsumeCost(cost);
                }
            }
            room.isUnlocked = true;
            foreach (string slotId in roomData.decorSlotTemplateIds)
            {
                DecorSlotData slotData = DecorSlotData.GetDecorSlotByTemplateId(slotId);
                if (!slotData.isUpgradeable && GetDecorSlot(slotId).curDecorId == null)
                {
                    GetDecorSlot(slotId).UnlockDecor(slotData.decorTemplateIds[0]);
                    ModelEventDecorUpdated?.Invoke(EventDataPool.instance.GetModelEventDecorUpdatedData(GetDecorSlot(slotId), room));
                }
            }
            ModelEventRoomUnlocked?.Invoke(EventDataPool.instance.GetModelEventRoomUnlockedData(roomTemplateId));
        }

        /// <summary>
        /// Whether every unlock requirement of the recipe is met; if not, reason names the first one that is not
        /// (or the recipe that does not exist), else it is null.
        /// </summary>
        public bool IsRecipeUnlockRequirementsMet(string recipeId, out string reason)
        {
            CafeRecipeData recipe = CafeRecipeData.GetRecipeById(recipeId);
            if (recipe == null)
            {
                reason = "no recipe " + recipeId;
                return false;
            }
            if (recipe.requirements != null)
            {
                foreach (LootData.Chest requirement in recipe.requirements)
                {
                    if (!IsUnlockRequirementMet(requirement))
                    {
                        reason = requirement.specType + " " + requirement.dropType + " x" + requirement.dropCount;
                        return false;
                    }
                }
            }
            reason = null;
            return true;
        }
    }
}
