/*
 * Handles buying crop sets and their levels. Each path checks state, consumes the cost, changes
 * the model and then drops one crate per newly opened crop slot. Each crate sits at that slot's
 * placement point in the room view. Invalid requests throw UnityException instead of returning
 * quietly.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Analytics;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public static class CropAISubControllerExt
    {
        /// <summary>
        /// Finds the room view placement point named by the crop set definition in the current room
        /// template; the cast yields null when that point is not a PlacementCropSet.
        /// </summary>
        static PlacementCropSet GetPlacementCropSet(GameLogicContext context, string cropTemplateId)
        {
            var cropSetDef = context.game.room.templateId.GetRoomTemplateById().GetCropSetDefByTemplateId(cropTemplateId);
            return context.view.GetSubView<RoomSubView>().GetRoomView().GetPlacementPoint(cropSetDef.cropSetPlacementId) as PlacementCropSet;
        }

        /// <summary>
        /// Builds a crate whose chest unlocks one crop slot and drops it at that slot's placement.
        /// Valid slots are 0 to crops.Length - 1, e.g. 0–3 for four crop points.
        /// </summary>
        static void CreateCropSlotCrate(GameLogicContext context, string cropTemplateId, int slotIndex)
        {
            var cropSetDef = context.game.room.templateId.GetRoomTemplateById().GetCropSetDefByTemplateId(cropTemplateId);
            var placementCropSet = context.view.GetSubView<RoomSubView>().GetRoomView().GetPlacementPoint(cropSetDef.cropSetPlacementId) as PlacementCropSet;
            if (slotIndex < 0 || slotIndex >= placementCropSet.crops.Length)
            {
                throw new UnityException($"[CropAISubControllerExt].CreateCropSlotCrate slotIndex is {slotIndex} but max length is {placementCropSet.crops.Length}");
            }

            // The chest records both the crop id and slot index, so opening the crate unlocks that
            // exact slot.
            var item = context.game.itemsManager.Create("CrateItemTemplate", chestTemplate: LootChest.ChestUnlockCropSlot(cropTemplateId, slotIndex));
            var placmentSettings = placementCropSet.crops[slotIndex].ToPlacementSettings();
            context.game.room.ItemDrop(item, placmentSettings);
        }
        
        /// <summary>
        /// Steps run in order: reject an already unlocked crop, check and consume the cost, unlock
        /// at the crop set placement, then drop the crate for slot 0.
        /// </summary>
        public static void ConsumeCostAndUnlockCrop(CropAISubController subController, GameLogicContext context, string cropTemplateId)
        {
            context.game.cropManager.GetCropSetById(cropTemplateId);
            if (context.game.IsCropUnlocked(cropTemplateId))
            {
                throw new UnityException("[CropAISubControllerExt].ConsumeCostAndUnlockCrop cropSet already unlocked: " + cropTemplateId);
            }
            
            var cost = context.game.GetCropUnlockCost(cropTemplateId);
            if (!context.game.IsHaveEnough(cost))
            {
                throw new UnityException("[CropAISubControllerExt].ConsumeCostAndUnlockCrop insufficient cost for " + cropTemplateId);
            }
            
            context.game.ConsumeCost(cost, AnalyticsSource.FULLGAME_CROP_UNLOCK);
            var placement = GetPlacementCropSet(context, cropTemplateId);
            context.game.UnlockCrop(cropTemplateId, placement.ToPlacementSettings());
            // Unlocking only offers slot 0; further slots come from leveling up.
            CreateCropSlotCrate(context, cropTemplateId, 0);
        }
        
        public static void ConsumeCostToLvlUpCrop(CropAISubController subController, GameLogicContext context, string cropTemplateId)
        {
            var cropSet = context.game.cropManager.GetCropSetById(cropTemplateId);
            if (cropSet == null)
            {
                throw new UnityException("[CropAISubControllerExt].ConsumeCostToLvlUpCrop crop must first be unlocked: " + cropTemplateId);
            }
            
            var roomDef = context.game.room.templateId.GetRoomTemplateById();
            if (roomDef == null)
            {
                throw new UnityException("[CropAISubControllerExt].ConsumeCostToLvlUpCrop failed to find room: " + context.game.room.templateId);
            }
            
            // A crop at or above the room's maximum level cannot be raised.
            var maxLvl = roomDef.GetCropMaxLvl();
            if (cropSet.lvl >= maxLvl)
            {
                throw new UnityException($"[CropAISubControllerExt].ConsumeCostToLvlUpCrop: Crop {cropTemplateId} at lvl: {cropSet.lvl} is already max: {maxLvl}");
            }
            
            var cost = context.game.GetCropLvlUpCost(cropTemplateId);
            if (!context.game.IsHaveEnough(cost))
            {
                throw new UnityException($"[CropAISubControllerExt].ConsumeCostToLvlUpCrop: Crop {cropTemplateId} at lvl: {cropSet.lvl} insufficient cost: {cost}");
            }
            
            context.game.ConsumeCost(cost, AnalyticsSource.FULLGAME_CROP_LVL_INCREASE);
            // Slot count is read before CropLevelUp and read again from cropSet.lvl after it,
            // relying on the level-up to raise lvl on this same object.
            int numSlotsBeforeLvlUp = roomDef.GetCropNumSlotsByLvl(cropSet.lvl);
            context.game.CropLevelUp(cropTemplateId);
            
            int numSlotsAfterLvlUp = roomDef.GetCropNumSlotsByLvl(cropSet.lvl);
            if (numSlotsAfterLvlUp > numSlotsBeforeLvlUp)
            {
                // One crate per newly opened slot, e.g. going from 2 to 4 slots drops crates for
                // slots 2 and 3; an equal count drops none.
                for (int newSlotIndex = numSlotsBeforeLvlUp; newSlotIndex < numSlotsAfterLvlUp; ++newSlotIndex)
                {
                    CreateCropSlotCrate(context, cropTemplateId, newSlotIndex);
                }
            }
        }
    }
}
