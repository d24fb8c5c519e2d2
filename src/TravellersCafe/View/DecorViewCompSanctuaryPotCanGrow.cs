using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A sanctuary pot's icon when something can be planted.
    /// </summary>
    public class DecorViewCompSanctuaryPotCanGrow : DecorViewCompUIIcon
    {
        /// <summary>
        /// A blank prefab has no parts: the icon is a blank button.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            isIconButton = true;
            iconPrefab = iconPrefab ?? new SkyAssetPrefab(AssetLoadType.Addressable, "sanctuary/icons/prefabs", "Icon_SanctuaryPotCanGrow") { component = typeof(UICafeObjectButton) };
        }
    }
}
