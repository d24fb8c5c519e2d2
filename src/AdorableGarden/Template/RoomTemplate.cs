using System;
using Miraren.AdorableGarden.Loot;
using Miraren.Numeric;
using UnityEngine;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// Definition of a room: its crop sets, crop star levels and table sets.
    /// </summary>
    public partial class RoomTemplate : TemplateBase<RoomTemplate>
    {
        public CropSetDef[] cropSetDefs = new CropSetDef[0];
        /// <summary>
        /// Ordered by required crop level; the first entry is the no-star state.
        /// </summary>
        public CropStarDef[] cropStarDefs = new CropStarDef[0];
        public TableSetDef[] tableSetDefs = new TableSetDef[0];
        public int cropMaxSlots;
        public int cropMaxLvl;
        /// <summary>
        /// The crop slots open at each crop level (index = level).
        /// </summary>
        public int[] cropNumSlotsByLvl = new int[0];

        public static RoomTemplate GetRoomTemplateById(string templateId)
        {
            return Find(templateId);
        }

        public int GetCropSetDefIndexByTemplateId(string cropTemplateId)
        {
            return Array.FindIndex(cropSetDefs, def => def.templateId == cropTemplateId);
        }

        public CropSetDef GetCropSetDefByTemplateId(string cropTemplateId)
        {
            int index = GetCropSetDefIndexByTemplateId(cropTemplateId);
            return index < 0 ? null : cropSetDefs[index];
        }

        public int GetCropMaxSlots()
        {
            return cropMaxSlots;
        }

        public int GetCropMaxLvl()
        {
            return cropMaxLvl;
        }

        /// <summary>
        /// Slots open at a crop level, at most cropMaxSlots; levels past the table keep its last entry.
        /// </summary>
        public int GetCropNumSlotsByLvl(int lvl)
        {
            if (cropNumSlotsByLvl.Length == 0)
            {
                return 0;
            }
            return Mathf.Min(cropNumSlotsByLvl[Mathf.Clamp(lvl, 0, cropNumSlotsByLvl.Length - 1)], cropMaxSlots);
        }

        /// <summary>
        /// Stars earned at a crop level: the star entries after the first whose level is reached.
        /// </summary>
        public int GetCropStarsbyLvl(int lvl)
        {
            int stars = 0;
            for (int i = 1; i < cropStarDefs.Length && cropStarDefs[i].reqLvl <= lvl; i++)
            {
                stars = i;
            }
            return stars;
        }

        public CropStarDef GetCropStarDefByStars(int stars)
        {
            return cropStarDefs[Mathf.Clamp(stars, 0, cropStarDefs.Length - 1)];
        }

        public TableSetDef GetTableSetDefByIndex(int tableSetIndex)
        {
            return tableSetIndex >= 0 && tableSetIndex < tableSetDefs.Length ? tableSetDefs[tableSetIndex] : null;
        }
    }

    /// <summary>
    /// A crop of a room and its price curve: the level n price is costCoeff × costPowBase^(n-1).
    /// </summary>
    public class CropSetDef
    {
        public string templateId;
        public string cropSetPlacementId;
        public IdleNum costCoeff;
        public IdleNum costPowBase;
    }

    public class CropStarDef
    {
        public int reqLvl;
        public IdleNum totalValueMul;
    }

    public class TableSetDef
    {
        public LootChest unlockCost;
        public string tableSetPlacementId;
    }

    public static class RoomTemplateIdExt
    {
        public static RoomTemplate GetRoomTemplateById(this string templateId) => RoomTemplate.GetRoomTemplateById(templateId);
    }
}
