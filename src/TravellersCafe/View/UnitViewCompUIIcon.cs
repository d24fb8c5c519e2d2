using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A unit's UI icon (a bubble over the unit); UnitViewCompUIIconController shows and hides it.
    /// </summary>
    public class UnitViewCompUIIcon : UnitViewComp
    {
        public GameObject iconInstance;
        public SkyAssetPrefab iconPrefab;
        public bool isIconButton;
        public Transform locIcon;
    }
}
