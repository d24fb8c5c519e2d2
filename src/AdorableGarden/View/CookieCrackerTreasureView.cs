using System.Collections;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A treasure hidden under the cookies; on reveal it glows and flies to its collected slot.
    /// </summary>
    public partial class CookieCrackerTreasureView : MonoBehaviour
    {
        public Transform treasureTrans;
        public SkyAssetSpriteRenderer candyRndr;
        public CanvasGroup glowCanvasGroup;
        public CanvasGroup raysCanvasGroup;
        public Vector2Int Pos { get; set; }
        public int TreasureUUID { get; set; }

        public void Initialize(CookieCrackerMapView mapView, CookieCrackerMap map, CookieCrackerTreasure treasure) => CookieCrackerTreasureViewExt.Initialize(mapView, this, map, treasure);
        public IEnumerator PlayReveal(Vector3 targetPos) => CookieCrackerTreasureViewExt.PlayReveal(this, targetPos);
    }
}
