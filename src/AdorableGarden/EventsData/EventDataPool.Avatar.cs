/*
 * Fills event data objects for avatar, story, gear, outfit, neighbour and story dialog events.
 * Each method gets an instance of its type from the pool's Get<T>, copies its arguments into that
 * instance's fields and returns it. Model events record an old and a new value, while view
 * requests carry the one value asked for. The methods without parameters return the instance as
 * Get gives it, with no field set.
 */
using System.Collections.Generic;

namespace Miraren.AdorableGarden.EventsData
{
    public partial class EventDataPool
    {
        /// <summary>
        /// The index and both face ids are stored exactly as given.
        /// </summary>
        public ModelEventAvatarFaceChangedData GetModelEventAvatarFaceChangedData(int avatarIndex, string oldFaceDefId, string newFaceDefId)
        {
            ModelEventAvatarFaceChangedData data = Get<ModelEventAvatarFaceChangedData>();
            data.avatarIndex = avatarIndex;
            data.oldFaceDefId = oldFaceDefId;
            data.newFaceDefId = newFaceDefId;
            return data;
        }

        public ModelEventAvatarHairChangedData GetModelEventAvatarHairChangedData(int avatarIndex, string oldHairDefId, string newHairDefId)
        {
            ModelEventAvatarHairChangedData data = Get<ModelEventAvatarHairChangedData>();
            data.avatarIndex = avatarIndex;
            data.oldHairDefId = oldHairDefId;
            data.newHairDefId = newHairDefId;
            return data;
        }

        /// <summary>
        /// Hair and skin colors arrive as strings and are stored without parsing.
        /// </summary>
        public ModelEventAvatarHairColorChangedData GetModelEventAvatarHairColorChangedData(int avatarIndex, string oldHairColor, string newHairColor)
        {
            ModelEventAvatarHairColorChangedData data = Get<ModelEventAvatarHairColorChangedData>();
            data.avatarIndex = avatarIndex;
            data.oldHairColor = oldHairColor;
            data.newHairColor = newHairColor;
            return data;
        }

        public ModelEventAvatarSkinColorChangedData GetModelEventAvatarSkinColorChangedData(int avatarIndex, string oldSkinColor, string newSkinColor)
        {
            ModelEventAvatarSkinColorChangedData data = Get<ModelEventAvatarSkinColorChangedData>();
            data.avatarIndex = avatarIndex;
            data.oldSkinColor = oldSkinColor;
            data.newSkinColor = newSkinColor;
            return data;
        }

        /// <summary>
        /// View requests carry only the index and one defId, the value asked for, with no old
        /// value.
        /// </summary>
        public ViewEventAvatarFaceChangeData GetViewEventAvatarFaceChangeData(int avatarIndex, string defId)
        {
            ViewEventAvatarFaceChangeData data = Get<ViewEventAvatarFaceChangeData>();
            data.avatarIndex = avatarIndex;
            data.defId = defId;
            return data;
        }

        /// <summary>
        /// The skin color request stores its value in defId, the same field name that the face and
        /// hair requests use.
        /// </summary>
        public ViewEventAvatarSkinColorChangeData GetViewEventAvatarSkinColorChangeData(int avatarIndex, string defId)
        {
            ViewEventAvatarSkinColorChangeData data = Get<ViewEventAvatarSkinColorChangeData>();
            data.avatarIndex = avatarIndex;
            data.defId = defId;
            return data;
        }

        public ViewEventAvatarHairChangeData GetViewEventAvatarHairChangeData(int avatarIndex, string defId)
        {
            ViewEventAvatarHairChangeData data = Get<ViewEventAvatarHairChangeData>();
            data.avatarIndex = avatarIndex;
            data.defId = defId;
            return data;
        }

        public ViewEventAvatarHairColorChangeData GetViewEventAvatarHairColorChangeData(int avatarIndex, string defId)
        {
            ViewEventAvatarHairColorChangeData data = Get<ViewEventAvatarHairColorChangeData>();
            data.avatarIndex = avatarIndex;
            data.defId = defId;
            return data;
        }

        public ViewEventAvatarFinalizeData GetViewEventAvatarFinalizeData()
        {
            return Get<ViewEventAvatarFinalizeData>();
        }

        /// <summary>
        /// Stores the previous and the new story id as given.
        /// </summary>
        public ModelEventStoryIdUpdatedData GetModelEventStoryIdUpdatedData(string oldStoryId, string newStoryId)
        {
            ModelEventStoryIdUpdatedData data = Get<ModelEventStoryIdUpdatedData>();
            data.oldStoryId = oldStoryId;
            data.newStoryId = newStoryId;
            return data;
        }

        public ViewEventGearLvlUpRequestedData GetViewEventGearLvlUpRequestedData(long targetGid, List<long> feederGids)
        {
            ViewEventGearLvlUpRequestedData data = Get<ViewEventGearLvlUpRequestedData>();
            data.targetGid = targetGid;
            // A new list is copied from feederGids, so later changes to the caller's list do not
            // reach the event. A null feederGids makes the List constructor throw
            // ArgumentNullException.
            data.feederGids = new List<long>(feederGids);
            return data;
        }

        public ViewEventBlueprintCraftRequestedData GetViewEventBlueprintCraftRequestedData(long targetGid, List<long> feederGids)
        {
            ViewEventBlueprintCraftRequestedData data = Get<ViewEventBlueprintCraftRequestedData>();
            data.targetGid = targetGid;
            // Copied the same way as the gear level-up request's feeders, with the same throw on
            // null.
            data.feederGids = new List<long>(feederGids);
            return data;
        }

        public ViewEventOutfitLevelUpRequestedData GetViewEventOutfitLevelUpRequestedData(string outfitTemplateId)
        {
            ViewEventOutfitLevelUpRequestedData data = Get<ViewEventOutfitLevelUpRequestedData>();
            data.outfitTemplateId = outfitTemplateId;
            return data;
        }

        /// <summary>
        /// Only the neighbour id is stored; the reroll, extend and skip requests below carry no
        /// data.
        /// </summary>
        public ViewEventNeighborInviteRequestedData GetViewEventNeighborInviteRequestedData(long neighborId)
        {
            ViewEventNeighborInviteRequestedData data = Get<ViewEventNeighborInviteRequestedData>();
            data.neighborId = neighborId;
            return data;
        }

        public ViewEventNeighborRerollRequestedData GetViewEventNeighborRerollRequestedData()
        {
            return Get<ViewEventNeighborRerollRequestedData>();
        }

        public ViewEventNeighborExtendInviteData GetViewEventNeighborExtendInviteData()
        {
            return Get<ViewEventNeighborExtendInviteData>();
        }

        public ViewEventNeighborSkipExtendInviteData GetViewEventNeighborSkipExtendInviteData()
        {
            return Get<ViewEventNeighborSkipExtendInviteData>();
        }

        public ViewEventWaitForStoryDialogOpenData GetViewEventWaitForStoryDialogOpenData()
        {
            return Get<ViewEventWaitForStoryDialogOpenData>();
        }
    }
}
