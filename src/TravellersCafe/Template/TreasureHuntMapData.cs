/*
 * Keeps a fixed list of map templates. Each map has a spawn polygon and the ids of the decors it
 * may show. Lookups scan the list, and decor ids are resolved through
 * TreasureHuntDecorData.GetDecorDataById.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// A treasure-hunt map template: the polygon dig spots and decors are placed in, and the decors it may show.
    /// </summary>
    public partial class TreasureHuntMapData
    {
        /// <summary>
        /// Built once, when the type loads.
        /// </summary>
        static List<TreasureHuntMapData> maps = new List<TreasureHuntMapData>
        {
            new TreasureHuntMapData("TreasureHuntBeachMapData",
                new[] { new Vector2(-4f, -3f), new Vector2(4f, -3f), new Vector2(4f, 3f), new Vector2(-4f, 3f) },
                new[] { "TreasureHuntShellDecorData", "TreasureHuntRockDecorData", "TreasureHuntPalmDecorData", "TreasureHuntCrabDecorData" }),
            new TreasureHuntMapData("TreasureHuntForestMapData",
                new[] { new Vector2(-4f, -3f), new Vector2(4f, -3f), new Vector2(5f, 1f), new Vector2(0f, 4f), new Vector2(-5f, 1f) },
                new[] { "TreasureHuntBushDecorData", "TreasureHuntRockDecorData", "TreasureHuntLogDecorData", "TreasureHuntMushroomDecorData" }),
        };

        public string templateId;
        public Vector2[] spawnPolygon;
        public string[] decorTemplateIds;

        public TreasureHuntMapData(string templateId, Vector2[] spawnPolygon, string[] decorTemplateIds)
        {
            this.templateId = templateId;
            this.spawnPolygon = spawnPolygon;
            this.decorTemplateIds = decorTemplateIds;
        }

        public static List<TreasureHuntMapData> GetAllMapData()
        {
            // Returns the shared list itself, not a copy, so a caller that changes it changes
            // every later lookup.
            return maps;
        }

        public static TreasureHuntMapData GetMapDataById(string templateId)
        {
            // Returns null when no map has that id.
            return maps.Find(map => map.templateId == templateId);
        }
    }
}
