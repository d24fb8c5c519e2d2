using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The cost of hatching the sanctuary egg.
    /// </summary>
    public class DecorViewCompSanctuaryHatcheryEggCost : DecorViewCompUIIcon
    {
        public SkyAssetPrefab flippedIconPrefab;

        /// <summary>
        /// A blank prefab has no parts: the icon is a blank one (its cost list, its can-hatch mark and its requirements'
        /// background), flipped the same.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            iconPrefab = iconPrefab ?? new SkyAssetPrefab(AssetLoadType.Addressable, "sanctuary/icons/prefabs", "Icon_SanctuaryHatcheryEggCost") { components = new[] { typeof(UI.MetaUI.UIAnchor), typeof(UI.UIObjectPool), typeof(SanctuaryHatcheryEggCostIconParts) } };
            flippedIconPrefab = flippedIconPrefab ?? iconPrefab;
        }
    }
}
