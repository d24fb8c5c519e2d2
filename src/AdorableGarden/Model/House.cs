/*
 * Keeps one house's placed decor grouped by decor type, where the type is looked up from the
 * decor's template when the decor is added. It also keeps the house units and the single decor
 * being previewed. Lookups by instance id scan every group in turn, so instance ids are expected
 * to be unique across types. Removal stops at the first group where something was removed. The
 * dictionary and lists are changed in place, and no events are raised here.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// One house: its template, the decor placed in it by decor type, the units shown in it, and
    /// the decor being previewed.
    /// </summary>
    public class House
    {
        /// <summary>
        /// Category plus index, compared by value through HouseType.
        /// </summary>
        public HouseType houseType;
        public string houseTemplateId;
        /// <summary>
        /// Each House gets its own unit store, created with the house.
        /// </summary>
        public UnitsManager unitsManager = new UnitsManager();
        /// <summary>
        /// A list is created the first time its type is used and is kept after it empties, so a
        /// type can map to an empty list.
        /// </summary>
        public Dictionary<HouseDecorType, List<HouseDecor>> decorsInUse = new Dictionary<HouseDecorType, List<HouseDecor>>();
        public List<HouseUnit> houseUnits = new List<HouseUnit>();
        /// <summary>
        /// Only one preview is held at a time; setting a new one drops the old reference.
        /// </summary>
        public HouseDecor decorPreview;
        public bool isSeen;
        /// <summary>
        /// The app-alive seconds when the player took this house on.
        /// </summary>
        public double startAt;

        public House(HouseType houseType, string houseTemplateId)
        {
            this.houseType = houseType;
            this.houseTemplateId = houseTemplateId;
        }

        public void AddHouseDecor(HouseDecor houseDecor)
        {
            // If GetById finds nothing and returns null, reading decorType throws before anything
            // is stored.
            HouseDecorType decorType = HouseDecorTemplate.GetById(houseDecor.templateId).decorType;
            List<HouseDecor> list;
            if (!decorsInUse.TryGetValue(decorType, out list))
            {
                // The assignment inside Add both creates the list and keeps it in list for the
                // next line.
                decorsInUse.Add(decorType, list = new List<HouseDecor>());
            }
            // There is no duplicate check: adding the same decor twice places it twice, and
            // CountHouseDecor counts both.
            list.Add(houseDecor);
        }

        public void RemoveHouseDecor(long instanceId)
        {
            foreach (List<HouseDecor> list in decorsInUse.Values)
            {
                // RemoveAll drops every match in this list, and the return skips the remaining
                // groups.
                if (list.RemoveAll(houseDecor => houseDecor.instanceId == instanceId) > 0)
                {
                    return;
                }
            }
        }

        public HouseDecor GetHouseDecor(long instanceId)
        {
            foreach (List<HouseDecor> list in decorsInUse.Values)
            {
                // Returns the first match found, and the order in which groups are visited is the
                // dictionary's, which is not guaranteed.
                HouseDecor houseDecor = list.Find(d => d.instanceId == instanceId);
                if (houseDecor != null)
                {
                    return houseDecor;
                }
            }
            return null;
        }

        /// <summary>
        /// How many copies of a decor template are placed.
        /// </summary>
        public int CountHouseDecor(string templateId)
        {
            int count = 0;
            foreach (List<HouseDecor> list in decorsInUse.Values)
            {
                // Counts across all groups: two copies under one type and one under another give
                // 3.
                count += list.FindAll(d => d.templateId == templateId).Count;
            }
            return count;
        }

        /// <summary>
        /// The placed decor of a type (empty when none).
        /// </summary>
        public List<HouseDecor> GetUsedHouseDecorsByType(HouseDecorType decorType)
        {
            List<HouseDecor> list;
            // The empty list for a missing type is new and not stored, so adding to it changes
            // nothing in the house; a found list is the live one.
            return decorsInUse.TryGetValue(decorType, out list) ? list : new List<HouseDecor>();
        }

        public HouseDecor GetFirstHouseDecorsByType(HouseDecorType decorType)
        {
            List<HouseDecor> list = GetUsedHouseDecorsByType(decorType);
            // Null when the type has no entries, including when only an emptied list remains.
            return list.Count > 0 ? list[0] : null;
        }

        /// <summary>
        /// Mirrors a placed decor by flipping the sign of its x scale.
        /// </summary>
        public void FlipHouseDecorInstance(long instanceId)
        {
            HouseDecor houseDecor = GetHouseDecor(instanceId);
            if (houseDecor != null)
            {
                // A second call restores the orientation, since an x scale of 1 becomes -1 and
                // then 1 again; an unknown id is ignored.
                houseDecor.scale.x = -houseDecor.scale.x;
            }
        }

        public void SetHouseDecorPreview(HouseDecor houseDecor)
        {
            // Passing null clears the preview.
            decorPreview = houseDecor;
        }

        public void AddHouseUnit(HouseUnit houseUnit)
        {
            houseUnits.Add(houseUnit);
        }

        public void RemoveHouseUnit(long instanceId)
        {
            // Removes every unit with this id; an unknown id does nothing.
            houseUnits.RemoveAll(houseUnit => houseUnit.instanceId == instanceId);
        }

        public HouseUnit GetHouseUnit(long instanceId)
        {
            return houseUnits.Find(houseUnit => houseUnit.instanceId == instanceId);
        }

        public HouseUnit GetHouseUnitByTemplateId(string templateId)
        {
            // Returns the first unit of that template, or null when there is none.
            return houseUnits.Find(houseUnit => houseUnit.templateId == templateId);
        }
    }
}
