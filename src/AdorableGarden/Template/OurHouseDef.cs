using System;
using System.Collections.Generic;
using System.Linq;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// One of the player's own houses: its rooms in ascending room index. A house's index is its
    /// first room's index, and Our house types are named by room index.
    /// </summary>
    public partial class OurHouseDef : TemplateBase<OurHouseDef>
    {
        public int index;
        public OurRoomDef[] roomDefs = new OurRoomDef[0];

        /// <summary>
        /// Every house in index order.
        /// </summary>
        public static List<OurHouseDef> GetAll()
        {
            return All.OrderBy(def => def.index).ToList();
        }

        /// <summary>
        /// The house holding the room with that index: the last house starting at or before it.
        /// </summary>
        public static OurHouseDef GetHouseDefByIndex(int roomIndex)
        {
            return GetAll().LastOrDefault(def => def.index <= roomIndex);
        }
    }

    /// <summary>
    /// A room of an Our house: its index and the main story chapter that unlocks it.
    /// </summary>
    public partial class OurRoomDef
    {
        public int index;
        public int mainChap;

        public static OurRoomDef GetRoomDefByIndex(int roomIndex)
        {
            foreach (OurHouseDef houseDef in OurHouseDef.GetAll())
            {
                OurRoomDef roomDef = Array.Find(houseDef.roomDefs, def => def != null && def.index == roomIndex);
                if (roomDef != null)
                {
                    return roomDef;
                }
            }
            return null;
        }
    }
}
