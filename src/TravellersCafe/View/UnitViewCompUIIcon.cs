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

        /// <summary>
        /// A blank prefab has no parts: the icon's locator is made here, a child of the unit.
        /// </summary>
        protected virtual void Awake()
        {
            if (locIcon == null)
            {
                locIcon = new GameObject("LocIcon").transform;
                locIcon.SetParent(transform, false);
            }
        }
    }
}
