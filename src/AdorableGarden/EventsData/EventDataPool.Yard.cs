/*
 * Fills the yard event payloads from the shared pool. Each getter takes a released or new object
 * of its type from Get, writes every argument into the matching field, and hands it to the caller.
 * The caller owns it until it is passed back through Release. A reused object keeps the values
 * from its last use, so each getter must assign every field its event relies on.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.Numeric;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    public partial class EventDataPool
    {
        public ModelEventDecorSlotUpgradedData GetModelEventDecorSlotUpgradedData(string decorSlotId, int oldTier, int newTier)
        {
            ModelEventDecorSlotUpgradedData data = Get<ModelEventDecorSlotUpgradedData>();
            data.decorSlotId = decorSlotId;
            data.oldTier = oldTier;
            data.newTier = newTier;
            return data;
        }

        public ModelEventDecorUpgradeChoiceChangedData GetModelEventDecorUpgradeChoiceChangedData(LootChoice[] newChoices)
        {
            ModelEventDecorUpgradeChoiceChangedData data = Get<ModelEventDecorUpgradeChoiceChangedData>();
            // The array is stored by reference, so later changes the caller makes to its elements
            // show through in the event.
            data.newChoices = newChoices;
            return data;
        }

        public ModelEventDecorUpdatedData GetModelEventDecorUpdatedData(string decorSlotId, string oldDecorId, string decorId)
        {
            ModelEventDecorUpdatedData data = Get<ModelEventDecorUpdatedData>();
            data.decorSlotId = decorSlotId;
            data.oldDecorId = oldDecorId;
            data.decorId = decorId;
            return data;
        }

        public ModelEventItemBoxUpdatedData GetModelEventItemBoxUpdatedData(string itemBoxId, int oldItemCount, int newItemCount,
            IdleNum oldItemValue, IdleNum newItemValue, Vector2 fromWorldPos)
        {
            ModelEventItemBoxUpdatedData data = Get<ModelEventItemBoxUpdatedData>();
            data.itemBoxId = itemBoxId;
            data.oldItemCount = oldItemCount;
            data.newItemCount = newItemCount;
            data.oldItemValue = oldItemValue;
            data.newItemValue = newItemValue;
            // Vector2 is a Unity struct, so the event holds a copy of the position as it was at
            // this call.
            data.fromWorldPos = fromWorldPos;
            return data;
        }
    }
}
