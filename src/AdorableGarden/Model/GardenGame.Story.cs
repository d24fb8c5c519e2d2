using System;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.Model
{
    public partial class GardenGame
    {
        public Action<ModelEventGearAddedData> ModelEventGearAdded;
        public Action<ModelEventEquipementRemovedData> ModelEventEquipementRemoved;
        public Action<ModelEventGearLvlUpData> ModelEventGearLvlUp;
        public Action<ModelEventNeighborUpdatedData> ModelEventNeighborUpdated;
        public Action<ModelEventNeighborsChoiceUpdatedData> ModelEventNeighborsChoiceUpdated;

        /// <summary>
        /// The index of the avatar wearing the gear (0 you, 1 partner), or -1.
        /// </summary>
        public int GetGearEquippedAvatarIndex(long gid)
        {
            if (avatarManager.you.IsGearEquipped(gid))
            {
                return 0;
            }
            if (avatarManager.partner.IsGearEquipped(gid))
            {
                return 1;
            }
            return -1;
        }

        /// <summary>
        /// Puts the gear gid in the avatar's slot, taking it off the other avatar first; a gid
        /// of 0 or below empties the slot. Each change is reported.
        /// </summary>
        public void EquipGear(int avatarIndex, long gid, Template.GearSlot slot)
        {
            int otherIndex = GetGearEquippedAvatarIndex(gid);
            if (otherIndex >= 0 && otherIndex != avatarIndex)
            {
                EquipGear(otherIndex, 0L, slot);
            }
            Avatar avatar = avatarManager.GetByIndex(avatarIndex);
            long oldGid = avatar.GetGearIdBySlot(slot);
            avatar.SetGearIdBySlot(slot, gid);
            ModelEventGearEquipped?.Invoke(new ModelEventGearEquippedData { avatarIndex = avatarIndex, slot = slot, oldGid = oldGid, newGid = avatar.GetGearIdBySlot(slot) });
        }

        /// <summary>
        /// Puts the outfit in the avatar's slot, taking it off the other avatar first; null
        /// empties the slot. Each change is reported.
        /// </summary>
        public void EquipOutfit(int avatarIndex, Template.GearSlot slot, string outfitId)
        {
            if (outfitId != null && avatarManager.IsOutfitEquipped(outfitId, out int otherIndex) && otherIndex != avatarIndex)
            {
                EquipOutfit(otherIndex, slot, null);
            }
            Avatar avatar = avatarManager.GetByIndex(avatarIndex);
            string oldOutfitId = avatar.GetOutfitBySlot(slot);
            avatar.SetOutfitBySlot(slot, outfitId);
            ModelEventOutfitEquipped?.Invoke(new ModelEventOutfitEquippedData { avatarIndex = avatarIndex, slot = slot, oldOutfitId = oldOutfitId, newOutfitId = outfitId });
        }
    }
}
