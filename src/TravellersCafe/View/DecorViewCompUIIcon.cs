using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A decor slot's UI icon (a button over the decor); DecorViewCompUIIconController shows and hides it.
    /// </summary>
    public class DecorViewCompUIIcon : DecorViewComp
    {
        public GameObject iconInstance;
        public SkyAssetPrefab iconPrefab;
        public bool isIconButton;
        public Transform locIcon;

        /// <summary>
        /// A blank prefab has no parts: the icon's locator is made here, a child of the decor.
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
