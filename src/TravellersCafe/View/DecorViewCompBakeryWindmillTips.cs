using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The bakery windmill's tips.
    /// </summary>
    public class DecorViewCompBakeryWindmillTips : DecorViewComp
    {
        public Transform locTipsButton;
        public TipsButton tipsButton;
        public SkyAssetPrefab tipsButtonPrefab;
        public GameObject[] tipsIcons;

        /// <summary>
        /// A blank prefab has no parts: the tips button's locator is made here, a child of the decor, and the button a blank one.
        /// </summary>
        void Awake()
        {
            if (locTipsButton == null)
            {
                locTipsButton = new GameObject("LocTipsButton").transform;
                locTipsButton.SetParent(transform, false);
            }
            tipsButtonPrefab = tipsButtonPrefab ?? new SkyAssetPrefab(AssetLoadType.Addressable, "bakery/tips/prefabs", "TipsButton_BakeryWindmill") { components = new[] { typeof(UnityEngine.UI.Button), typeof(TipsButton) } };
            tipsIcons = tipsIcons ?? new GameObject[0];
        }
    }
}
