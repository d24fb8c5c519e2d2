using System;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// Checks the house asks of the garden game (set by GardenGame.LinkHouse): an alert waiting in
    /// the garden, and whether a unit (a festival guest) is visiting the garden.
    /// </summary>
    public partial class HouseGame
    {
        public Func<bool> IsHaveGardenAlert;
        public Func<string, bool> IsGardenHaveUnitByTemplateId;
    }
}
