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
    }
}
