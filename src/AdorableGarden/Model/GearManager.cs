using System.Collections.Generic;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The player's gear and blueprints by instance id; nextGid numbers new pieces.
    /// </summary>
    public partial class GearManager
    {
        public Dictionary<long, Equipment> equipments = new Dictionary<long, Equipment>();
        public long nextGid = 1;

        public Equipment GetEquipment(long gid)
        {
            return equipments.TryGetValue(gid, out Equipment equipment) ? equipment : null;
        }

        public Gear GetGear(long gid) => GetEquipment(gid) as Gear;

        public Blueprint GetBlueprint(long gid) => GetEquipment(gid) as Blueprint;

        /// <summary>
        /// The gids of every gear (not blueprint) of the template.
        /// </summary>
        public List<long> GetGearsByTemplateId(string templateId)
        {
            List<long> gids = new List<long>();
            foreach (Equipment equipment in equipments.Values)
            {
                if (equipment is Gear && equipment.templateId == templateId)
                {
                    gids.Add(equipment.gid);
                }
            }
            return gids;
        }

        public int CountEquipment() => equipments.Count;

        /// <summary>
        /// The gids of every gear (not blueprint) worn in the slot.
        /// </summary>
        public List<long> GetGidsBySlot(GearSlot slot)
        {
            List<long> gids = new List<long>();
            foreach (Equipment equipment in equipments.Values)
            {
                if (equipment is Gear && GearTemplate.GetById(equipment.templateId)?.slot == slot)
                {
                    gids.Add(equipment.gid);
                }
            }
            return gids;
        }
    }
}
