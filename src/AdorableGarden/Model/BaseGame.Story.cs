/*
 * Adds to BaseGame the outfit manager and the outfit, gear, story and pet event hooks. Each hook
 * is a plain Action field, so assigning with = instead of += replaces every earlier subscriber.
 */
using System;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.Model
{
    public partial class BaseGame
    {
        public OutfitManager outfitManager = new OutfitManager();
        public Action<ModelEventOutfitEquippedData> ModelEventOutfitEquipped;
        public Action<ModelEventOutfitLvlData> ModelEventOutfitLvl;
        public Action<ModelEventOutfitShardCountChangedData> ModelEventOutfitShardCountChanged;
        public Action<ModelEventGearEquippedData> ModelEventGearEquipped;
        public Action<ModelEventStoryIdUpdatedData> ModelEventStoryIdUpdated;
        public Action<ModelEventEquippedPetChangedData> ModelEventEquippedPetChanged;
    }
}
