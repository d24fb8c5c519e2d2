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
    }
}
