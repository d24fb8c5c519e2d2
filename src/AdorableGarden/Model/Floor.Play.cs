using System.Collections.Generic;

namespace Miraren.AdorableGarden.Model
{
    public partial class Floor
    {
        /// <summary>
        /// After the floor is loaded: its bought-perk table exists and its units report through the
        /// floor's ModelEvent again, before the garden recounts the perks.
        /// </summary>
        public void PostInit()
        {
            perksUnlocked = perksUnlocked ?? new Dictionary<string, List<int>>();
            foreach (Unit unit in unitsManager.units.Values)
            {
                unit.ModelEvent = ModelEvent;
            }
        }
    }
}
