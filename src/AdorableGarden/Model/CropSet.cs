using System.Collections.Generic;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// A crop the room grows: its level (0 while locked), slots and value and harvest speed
    /// multipliers.
    /// </summary>
    public partial class CropSet
    {
        public string cropTemplateId;
        public int lvl;
        public List<CropSlot> slots = new List<CropSlot>();
        public IdleStat valueMul = new IdleStat { baseValue = Numeric.IdleNum.one };
        public IdleStat harvestSpdMul = new IdleStat { baseValue = Numeric.IdleNum.one };
    }
}
