using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A sanctuary pot's icon while its item grows.
    /// </summary>
    public class DecorViewCompSanctuaryPotGrowing : DecorViewCompUIIcon
    {
        /// <summary>
        /// A blank prefab has no parts: the icon is a blank one.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            iconPrefab = iconPrefab ?? new SkyAssetPrefab(AssetLoadType.Addressable, "sanctuary/icons/prefabs", "Icon_SanctuaryPotGrowing") { component = typeof(SanctuaryPotGrowingView) };
        }
    }
}
