using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.Model
{
    public partial class Room
    {
        /// <summary>
        /// Shows another of the decors already built in the slot, and tells the game.
        /// </summary>
        public void UpdateDecor(string decorSlotId, string decorId)
        {
            DecorSlot decorSlot = game.GetDecorSlot(decorSlotId);
            if (decorSlot == null || !decorSlot.IsUnlocked(decorId))
            {
                return;
            }
            decorSlot.curDecorId = decorId;
            game.ModelEventDecorUpdated?.Invoke(EventDataPool.instance.GetModelEventDecorUpdatedData(decorSlot, this));
        }

        /// <summary>
        /// Builds the decor the player bought: its costs are paid first with isConsumeCost, and with isNotify the
        /// game is told (as with UnlockDecor); without, the slot changes silently.
        /// </summary>
        public void UnlockDecor(string decorSlotId, string decorId, bool isConsumeCost, bool isNotify)
        {
            if (isConsumeCost)
            {
                foreach (LootData.Chest cost in DecorData.GetDecorById(decorId)?.GetCosts(game) ?? new LootData.Chest[0])
                {
                    game.ConsumeCost(cost);
                }
            }
            if (isNotify)
            {
                UnlockDecor(decorSlotId, decorId);
            }
            else
            {
                game.GetDecorSlot(decorSlotId).UnlockDecor(decorId);
            }
        }

        /// <summary>
        /// The player's decors built in the room's slots.
        /// </summary>
        public int CountNumPlayerDecorsUnlocked()
        {
            int count = 0;
            foreach (string decorSlotId in decorSlotTemplateIds)
            {
                DecorSlot decorSlot = game.GetDecorSlot(decorSlotId);
                if (decorSlot != null)
                {
                    count += decorSlot.CountNumPlayerDecorsUnlocked();
                }
            }
            return count;
        }
    }
}
