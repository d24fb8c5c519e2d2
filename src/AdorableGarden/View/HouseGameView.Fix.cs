using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public partial class HouseGameView
    {
        /// <summary>
        /// As SetDisplayHouseType; with forceFresh, showing the house type already shown still
        /// refreshes it through OnHouseIndexChanged.
        /// </summary>
        public void SetDisplayHouseType(HouseType houseType, bool forceFresh, bool ignoreLock = false)
        {
            if (forceFresh && GetHouseType() == houseType)
            {
                OnHouseIndexChanged(houseType.category, houseType.index, houseType.index);
                return;
            }
            SetDisplayHouseType(houseType, ignoreLock);
        }
    }
}
