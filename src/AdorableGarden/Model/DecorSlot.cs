using System.Collections.Generic;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// A yard decor slot: its bought tier (-1 while locked), the tier whose reward has been picked,
    /// and the decor shown in it.
    /// </summary>
    public class DecorSlot
    {
        public string decorSlotId;
        public int curTier = -1;
        public int choosenTier = -1;
        public string curDecorId;
    }

    public class DecorSlotsManager
    {
        public Dictionary<string, DecorSlot> decorSlots = new Dictionary<string, DecorSlot>();

        public DecorSlot GetDecorSlotById(string decorSlotId)
        {
            DecorSlot decorSlot;
            return decorSlotId != null && decorSlots.TryGetValue(decorSlotId, out decorSlot) ? decorSlot : null;
        }

        public DecorSlot GetOrAddDecorSlotById(string decorSlotId)
        {
            DecorSlot decorSlot = GetDecorSlotById(decorSlotId);
            if (decorSlot == null)
            {
                decorSlot = new DecorSlot { decorSlotId = decorSlotId };
                decorSlots.Add(decorSlotId, decorSlot);
            }
            return decorSlot;
        }
    }
}
