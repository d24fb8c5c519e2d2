using System;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.AdorableGarden.Template
{
    public partial class RoomTemplate
    {
        /// <summary>
        /// The room's scene prefab; the room sub view instantiates its RoomView from it.
        /// </summary>
        public SkyAssetPrefab roomPrefab;

        /// <summary>
        /// The room's perks by perk id, each with its def at every garden level (index = level).
        /// </summary>
        public Dictionary<string, PerkDef[]> perkDefs = new Dictionary<string, PerkDef[]>();

        /// <summary>
        /// The def of a room perk at a garden level; levels past the list keep its last def. Null for an unknown perk.
        /// </summary>
        public PerkDef GetPerkDefById(string perkId, int gardenLvl)
        {
            PerkDef[] defs;
            if (perkId == null || !perkDefs.TryGetValue(perkId, out defs) || defs.Length == 0)
            {
                return null;
            }
            return defs[Mathf.Clamp(gardenLvl, 0, defs.Length - 1)];
        }

        /// <summary>
        /// The index of the table set placed at this placement; -1 when none is.
        /// </summary>
        public int GetTableSetIndexByPlacementId(string tableSetPlacementId)
        {
            return Array.FindIndex(tableSetDefs, def => def.tableSetPlacementId == tableSetPlacementId);
        }
    }
}
