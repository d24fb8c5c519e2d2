/*
 * Registers unit templates in a static dictionary by template id. Callers find one unit by id,
 * copy all of them, or search the guests by index. FairyUnitData calls GetUnitById and
 * GetAllUnitDatas to find fairies.
 */
using System.Collections.Generic;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// A unit's template (guest, staff, pet ...): its speed and the buff its presence brings.
    /// </summary>
    public partial class UnitData
    {
        static Dictionary<string, UnitData> templateIdToUnit = new Dictionary<string, UnitData>();

        public string templateId;
        public string name;
        public float movespeed;
        public string buffId;
        public bool isGuest;
        public int guestIndex;
        public SkyAssetSprite[] fullSprites;

        public UnitData(string templateId, float movespeed, bool isGuest, string buffId = null)
        {
            this.templateId = templateId;
            // name starts as the template id. guestIndex is not set here, so it stays 0 until
            // assigned.
            name = templateId;
            this.movespeed = movespeed;
            this.isGuest = isGuest;
            this.buffId = buffId;
        }

        public static void Add(UnitData unit)
        {
            // A repeated id replaces the earlier unit.
            templateIdToUnit[unit.templateId] = unit;
        }

        public static UnitData GetUnitById(string templateId)
        {
            // Avoids the exception a null dictionary key would raise.
            if (templateId == null)
            {
                return null;
            }
            templateIdToUnit.TryGetValue(templateId, out UnitData unit);
            return unit;
        }

        public static List<UnitData> GetAllUnitDatas()
        {
            // Returns a new list on each call, so callers may change it freely.
            return new List<UnitData>(templateIdToUnit.Values);
        }

        public static UnitData GetByGuestIndex(int guestIndex)
        {
            // Returns the first guest whose index matches, in dictionary enumeration order. Units
            // that aren't guests are skipped even when their index matches, and null comes back
            // when nothing matches.
            foreach (UnitData unit in templateIdToUnit.Values)
            {
                if (unit.isGuest && unit.guestIndex == guestIndex)
                {
                    return unit;
                }
            }
            return null;
        }
    }
}
