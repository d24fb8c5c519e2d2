using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The wheat lion special guest's icon.
    /// </summary>
    public class UnitViewCompSpecialGuestWheatLion : UnitViewCompUIIcon
    {
        public SkyAssetPrefab talkSpritePrefab;
    }
}
