namespace Miraren.AdorableGarden.Model
{
    public partial class GearManager
    {
        /// <summary>
        /// A new gear of the template at its first level, added to the inventory under the next id.
        /// </summary>
        public Gear CreateAndAddNewGear(string gearTemplateId)
        {
            Gear gear = new Gear { gid = nextGid++, templateId = gearTemplateId };
            equipments.Add(gear.gid, gear);
            return gear;
        }

        /// <summary>
        /// A new blueprint of the template, added to the inventory under the next id.
        /// </summary>
        public Blueprint CreateAndAddNewBlueprint(string gearTemplateId)
        {
            Blueprint blueprint = new Blueprint { gid = nextGid++, templateId = gearTemplateId };
            equipments.Add(blueprint.gid, blueprint);
            return blueprint;
        }
    }
}
