using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The cafe's tip jar on a decor slot.
    /// </summary>
    public class DecorViewCompCafeTips : DecorViewComp
    {
        public Transform locTipsButton;
        public TipsButton tipsButton;
        public SkyAssetPrefab tipsButtonPrefab;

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
            tipsButtonPrefab = tipsButtonPrefab ?? new SkyAssetPrefab(AssetLoadType.Addressable, "cafe/tips/prefabs", "TipsButton_CafeTruck") { components = new[] { typeof(UnityEngine.UI.Button), typeof(TipsButton) } };
        }
    }
}
