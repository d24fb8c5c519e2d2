using UnityEngine;

namespace Miraren.AdorableGarden.Model
{
    public partial class HouseGame
    {
        /// <summary>
        /// Moves a unit of a house to a new spot, facing the given way; the house's record of the unit keeps the
        /// spot and facing so it is placed there again.
        /// </summary>
        public void UnitMove(Unit unit, HouseType houseType, Vector2 pos, bool isFaceRight)
        {
            House house = houseManager.GetHouse(houseType);
            HouseUnit houseUnit = house?.GetHouseUnitByTemplateId(unit.templateId);
            if (houseUnit != null)
            {
                houseUnit.pos = pos;
                houseUnit.isFaceRight = isFaceRight;
            }
            unit.MoveTo(pos);
            unit.SetOrientation(isFaceRight);
        }
    }
}
