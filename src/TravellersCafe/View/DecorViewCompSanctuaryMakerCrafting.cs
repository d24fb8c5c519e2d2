using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A sanctuary maker's icon while it crafts.
    /// </summary>
    public class DecorViewCompSanctuaryMakerCrafting : DecorViewCompUIIcon
    {
        /// <summary>
        /// A blank prefab has no parts: the icon is a blank one.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            iconPrefab = iconPrefab ?? new SkyAssetPrefab(AssetLoadType.Addressable, "sanctuary/icons/prefabs", "Icon_SanctuaryMakerCrafting") { component = typeof(SanctuaryMakerCraftingView) };
        }
    }
}
