/*
 * Carries the house scene's events and tracks which decor templates the player has not yet seen,
 * on top of CoreGame. SetHouseDecorSeen edits the unseen set in houseManager and then raises
 * ModelEventHouseDecorSeenUpdated for that template. IsHaveUnseenDecors reads the count of the
 * same set.
 */
using System;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The house scene's model: the houses, their decor and units, and the decor inventory.
    /// </summary>
    public partial class HouseGame : CoreGame
    {
        /// <summary>
        /// Each event is a plain Action field, so listeners subscribe with += and an assignment
        /// would drop earlier ones.
        /// </summary>
        public Action<ModelEventHouseDecorInstanceCreatedData> ModelEventHouseDecorInstanceCreated;
        public Action<ModelEventHouseDecorInstanceMovedData> ModelEventHouseDecorInstanceMoved;
        public Action<ModelEventHouseDecorInstanceRemovedData> ModelEventHouseDecorInstanceRemoved;
        public Action<ModelEventHouseDecorPreviewCreatedData> ModelEventHouseDecorPreviewCreated;
        public Action<ModelEventHouseDecorPreviewRemovedData> ModelEventHouseDecorPreviewRemoved;
        public Action<ModelEventHouseDecorSortingChangedData> ModelEventHouseDecorSortingChanged;
        public Action<ModelEventHouseDecorOwnedCountChangedData> ModelEventHouseDecorOwnedCountChanged;
        public Action<ModelEventHouseDecorUsedCountChangedData> ModelEventHouseDecorUsedCountChanged;
        public Action<ModelEventHousePetUsedCountChangedData> ModelEventHousePetUsedCountChanged;

        /// <summary>
        /// Marks a decor template seen (off the unseen badge) or unseen.
        /// </summary>
        public void SetHouseDecorSeen(string houseDecorTemplateId, bool isSeen)
        {
            if (isSeen)
            {
                // Marking a template seen removes its id, and an id that was not in the set is
                // simply not found.
                houseManager.unseenHouseDecorIds.Remove(houseDecorTemplateId);
            }
            else
            {
                houseManager.unseenHouseDecorIds.Add(houseDecorTemplateId);
            }
            // The event fires on both paths, even when the set did not change, and it is skipped
            // when nobody listens.
            ModelEventHouseDecorSeenUpdated?.Invoke(EventDataPool.instance.GetModelEventHouseDecorSeenUpdatedData(houseDecorTemplateId));
        }

        public bool IsHaveUnseenDecors()
        {
            // True while at least one template id remains in the set.
            return houseManager.unseenHouseDecorIds.Count > 0;
        }
    }
}
