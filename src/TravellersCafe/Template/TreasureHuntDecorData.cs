/*
 * Keeps a fixed list of decor templates built when the type loads. Each template builds its prefab
 * reference from its template id, and lookups scan the list.
 */
using System.Collections.Generic;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// A decoration a treasure-hunt map may show (a shell, a rock, a palm ...): its prefab, by template id.
    /// </summary>
    public class TreasureHuntDecorData
    {
        /// <summary>
        /// These ids must match the decor ids that TreasureHuntMapData lists, or its maps can't
        /// find their decors.
        /// </summary>
        static List<TreasureHuntDecorData> decors = new List<TreasureHuntDecorData>
        {
            new TreasureHuntDecorData("TreasureHuntShellDecorData"),
            new TreasureHuntDecorData("TreasureHuntRockDecorData"),
            new TreasureHuntDecorData("TreasureHuntPalmDecorData"),
            new TreasureHuntDecorData("TreasureHuntCrabDecorData"),
            new TreasureHuntDecorData("TreasureHuntBushDecorData"),
            new TreasureHuntDecorData("TreasureHuntLogDecorData"),
            new TreasureHuntDecorData("TreasureHuntMushroomDecorData"),
        };

        public string templateId;
        public SkyAssetPrefab prefab;

        public TreasureHuntDecorData(string templateId)
        {
            this.templateId = templateId;
            // Built from the AssetBundle load type, the treasurehunt/decors/prefabs path and the
            // template id, so renaming a template changes the prefab it refers to.
            prefab = new SkyAssetPrefab(AssetLoadType.AssetBundle, "treasurehunt/decors/prefabs", templateId);
        }

        public static TreasureHuntDecorData GetDecorDataById(string templateId)
        {
            // A linear Find that returns null when no decor has that id.
            return decors.Find(decor => decor.templateId == templateId);
        }
    }
}
