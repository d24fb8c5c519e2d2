using System.Collections;
using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.View.LiveEvent.HarvestSpice
{
    /// <summary>
    /// A treasure under the cookie tiles: its candy sprite, and the glow and rays of its reveal.
    /// </summary>
    public class HarvestSpiceTreasureView : MonoBehaviour
    {
        public Transform treasureTrans;
        public SkyAssetSpriteRenderer candyRndr;
        public CanvasGroup glowCanvasGroup;
        public CanvasGroup raysCanvasGroup;

        public Vector2Int Pos { get; set; }
        public int TreasureUUID { get; set; }

        /// <summary>
        /// A blank prefab has no parts: the candy's transform and sprite, the glow and the rays are made here.
        /// </summary>
        void Awake() => BlankPrefabParts.Add(this);

        public void Initialize(HarvestSpiceMapView mapView, HarvestSpiceMap map, HarvestSpiceTreasure treasure) => HarvestSpiceTreasureViewController.Initialize(mapView, this, map, treasure);
        public IEnumerator PlayReveal(Vector3 targetPos) => HarvestSpiceTreasureViewController.PlayReveal(this, targetPos);
    }
}
