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
    }
}
