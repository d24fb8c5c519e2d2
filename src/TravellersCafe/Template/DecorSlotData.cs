using System.Collections.Generic;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// A decor slot's template: its room, the decors that can be built in it and its placement points.
    /// </summary>
    public partial class DecorSlotData
    {
        static Dictionary<string, DecorSlotData> templateIdToSlot = new Dictionary<string, DecorSlotData>();

        public string templateId;
        public string roomTemplateId;
        /// <summary>
        /// The slot's display name (a store entry for one of its decors shows it).
        /// </summary>
        public string name;
        public string[] decorTemplateIds = new string[0];
        public List<PlacementData> placements = new List<PlacementData>();
        /// <summary>
        /// How long a guest uses the slot's facility: a time between these, in seconds.
        /// </summary>
        public float useSecMin;
        public float useSecMax;
        /// <summary>
        /// Whether the player can build the slot's other decors (upgrade it).
        /// </summary>
        public bool isUpgradeable;

        public DecorSlotData(string templateId, string roomTemplateId)
        {
            this.templateId = templateId;
            this.roomTemplateId = roomTemplateId;
        }

        public static void Add(DecorSlotData slot)
        {
            templateIdToSlot[slot.templateId] = slot;
        }

        public static DecorSlotData GetDecorSlotByTemplateId(string templateId)
        {
            if (templateId == null)
            {
                return null;
            }
            templateIdToSlot.TryGetValue(templateId, out DecorSlotData slot);
            return slot;
        }

        /// <summary>
        /// The slot the decor is built in; null for a decor no slot offers.
        /// </summary>
        public static string GetDecorSlotIdByDecorId(string decorId)
        {
            return DecorData.GetDecorById(decorId)?.decorSlotId;
        }

        public static IEnumerable<DecorSlotData> GetAll()
        {
            return templateIdToSlot.Values;
        }

        /// <summary>
        /// The slot's first placement of the type, or null.
        /// </summary>
        public string GetPlacementIdByType(PlacementType placementType)
        {
            return placements.Find(placement => placement.placementType == placementType)?.placementId;
        }

        /// <summary>
        /// Clears result and fills it with this slot's placement ids of the type, in order.
        /// </summary>
        public void GetPlacementIdsByType(PlacementType placementType, List<string> result)
        {
            result.Clear();
            foreach (PlacementData placement in placements)
            {
                if (placement.placementType == placementType)
                {
                    result.Add(placement.placementId);
                }
            }
        }

        /// <summary>
        /// Each decor's set name, read from its id: the slot's own name and the "DecorData" (or "Decor") ending
        /// taken off, so "BakeryOvenEarthDecorData" in "BakeryOvenDecorSlotData" is "Earth".
        /// </summary>
        public string[] GetDecorTemplateIdSetPrefixes()
        {
            string slotName = templateId.EndsWith("DecorSlotData") ? templateId.Substring(0, templateId.Length - "DecorSlotData".Length) : templateId;
            var prefixes = new string[decorTemplateIds.Length];
            for (int i = 0; i < prefixes.Length; i++)
            {
                string prefix = decorTemplateIds[i];
                if (prefix.StartsWith(slotName))
                {
                    prefix = prefix.Substring(slotName.Length);
                }
                foreach (string ending in new[] { "DecorData", "Decor" })
                {
                    if (prefix.EndsWith(ending))
                    {
                        prefix = prefix.Substring(0, prefix.Length - ending.Length);
                        break;
                    }
                }
                prefixes[i] = prefix;
            }
            return prefixes;
        }
    }
}
