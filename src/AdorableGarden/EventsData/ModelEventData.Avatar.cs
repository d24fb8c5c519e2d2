using System.Collections.Generic;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.EventsData
{
    public class ModelEventAvatarFaceChangedData : EventData
    {
        public int avatarIndex;
        public string oldFaceDefId;
        public string newFaceDefId;
    }

    public class ModelEventAvatarHairChangedData : EventData
    {
        public int avatarIndex;
        public string oldHairDefId;
        public string newHairDefId;
    }

    public class ModelEventAvatarHairColorChangedData : EventData
    {
        public int avatarIndex;
        public string oldHairColor;
        public string newHairColor;
    }

    public class ModelEventAvatarSkinColorChangedData : EventData
    {
        public int avatarIndex;
        public string oldSkinColor;
        public string newSkinColor;
    }

    public class ModelEventGearAddedData : EventData
    {
        public long gid;
    }

    /// <summary>
    /// Gear taken out of the inventory (spent as level-up feed or crafting material).
    /// </summary>
    public class ModelEventEquipementRemovedData : EventData
    {
        public List<Equipment> removed = new List<Equipment>();
    }

    /// <summary>
    /// An avatar's gear slot changed from oldGid to newGid (0 for none).
    /// </summary>
    public class ModelEventGearEquippedData : EventData
    {
        public int avatarIndex;
        public GearSlot slot;
        public long oldGid;
        public long newGid;
    }

    public class ModelEventGearLvlUpData : EventData
    {
        public long gid;
        public int oldLvl;
        public int newLvl;
    }

    /// <summary>
    /// An avatar's outfit slot changed from oldOutfitId to newOutfitId (null for none).
    /// </summary>
    public class ModelEventOutfitEquippedData : EventData
    {
        public int avatarIndex;
        public GearSlot slot;
        public string oldOutfitId;
        public string newOutfitId;
    }

    /// <summary>
    /// An outfit's level changed; a level below zero means not owned.
    /// </summary>
    public class ModelEventOutfitLvlData : EventData
    {
        public string templateId;
        public int oldLvl;
        public int newLvl;
    }

    public class ModelEventOutfitShardCountChangedData : EventData
    {
        public string templateId;
        public int oldCount;
        public int newCount;
    }

    /// <summary>
    /// The invited or waiting neighbour changed; both null when the visit is over.
    /// </summary>
    public class ModelEventNeighborUpdatedData : EventData
    {
        public Neighbor newNeighbor;
        public Neighbor newWaitingNeighbor;
    }

    /// <summary>
    /// The neighbours on offer; null choices when there are none.
    /// </summary>
    public class ModelEventNeighborsChoiceUpdatedData : EventData
    {
        public class NeighborChoices
        {
            public Neighbor[] choices;
        }

        public NeighborChoices newNeighborChoices;
    }

    public class ModelEventStoryIdUpdatedData : EventData
    {
        public string oldStoryId;
        public string newStoryId;
    }

    public class ViewEventAvatarFaceChangeData : EventData
    {
        public int avatarIndex;
        public string defId;
    }

    public class ViewEventAvatarSkinColorChangeData : EventData
    {
        public int avatarIndex;
        public string defId;
    }

    public class ViewEventAvatarHairChangeData : EventData
    {
        public int avatarIndex;
        public string defId;
    }

    public class ViewEventAvatarHairColorChangeData : EventData
    {
        public int avatarIndex;
        public string defId;
    }

    /// <summary>
    /// The player confirmed both avatars.
    /// </summary>
    public class ViewEventAvatarFinalizeData : EventData
    {
    }

    public class ViewEventGearLvlUpRequestedData : EventData
    {
        public long targetGid;
        public List<long> feederGids;
    }

    public class ViewEventBlueprintCraftRequestedData : EventData
    {
        public long targetGid;
        public List<long> feederGids;
    }

    public class ViewEventOutfitLevelUpRequestedData : EventData
    {
        public string outfitTemplateId;
    }

    public class ViewEventNeighborInviteRequestedData : EventData
    {
        public long neighborId;
    }

    public class ViewEventNeighborRerollRequestedData : EventData
    {
    }

    public class ViewEventNeighborExtendInviteData : EventData
    {
    }

    public class ViewEventNeighborSkipExtendInviteData : EventData
    {
    }

    public class ViewEventWaitForStoryDialogOpenData : EventData
    {
    }
}
