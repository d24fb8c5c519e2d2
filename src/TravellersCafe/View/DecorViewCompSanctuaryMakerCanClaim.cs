using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A sanctuary maker's icon when a crafted item can be claimed.
    /// </summary>
    public class DecorViewCompSanctuaryMakerCanClaim : DecorViewCompUIIcon
    {
        public UIAnchor anchorAlert;
        public bool isAlertDisplayed;
        public int updateFrameCount;

        /// <summary>
        /// A blank prefab has no parts: the icon is a blank one, and the alert's anchor is made here.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            iconPrefab = iconPrefab ?? new SkyAssetPrefab(AssetLoadType.Addressable, "sanctuary/icons/prefabs", "Icon_SanctuaryMakerCanClaim") { component = typeof(SanctuaryMakerCanClaimView) };
            if (anchorAlert == null)
            {
                anchorAlert = new GameObject("AnchorAlert").AddComponent<UIAnchor>();
                anchorAlert.transform.SetParent(transform, false);
                anchorAlert.SetPrefab(new SkyAssetPrefab(AssetLoadType.Addressable, "sanctuary/icons/prefabs", "Alert_SanctuaryMaker"));
            }
        }
    }
}
