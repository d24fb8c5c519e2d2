using System.Collections.Generic;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The treasure-hunt map in its overlay: the background (its origin is where spots and decors are placed
    /// from) and a view per dig spot and decor.
    /// </summary>
    public partial class TreasureHuntMapView : MonoBehaviour
    {
        public TreasureHuntBackgroundView backgroundView;
        public Transform digSpotParent;
        public List<TreasureHuntDigSpotView> digSpotViews;
        public List<TreasureHuntDecorView> decorViews;
    }

    /// <summary>
    /// A map's background art: its origin point and where decors go.
    /// </summary>
    public partial class TreasureHuntBackgroundView : MonoBehaviour
    {
        public Transform origin;
        public Transform decorParent;
    }

    /// <summary>
    /// A decor on the map; it may be mirrored by flipping its sprites or its x scale.
    /// </summary>
    public class TreasureHuntDecorView : MonoBehaviour
    {
        public enum FlipMode
        {
            Sprite,
            Scale,
        }

        public bool isCanFlip;
        public FlipMode flipMode;
        public SpriteRenderer[] flipImages;
        public GameLogicContext Context { get; set; }
        public TreasureHuntMapView mapView;

        public void Initialize(GameLogicContext context, TreasureHuntMapView mapView, TreasureHuntDecor decor) => TreasureHuntDecorViewController.Initialize(context, mapView, this, decor);
    }

    /// <summary>
    /// A dig-count marker: its animator's "IsDug" shows whether that dig was used.
    /// </summary>
    public partial class TreasureHuntDigStatusView : MonoBehaviour
    {
        public Animator anim;

        public void Initialize(TreasureHuntMapView mapView, bool isDug) => TreasureHuntDigStatusViewController.Initialize(mapView, this, isDug);

        public bool GetIsDug() => TreasureHuntDigStatusViewController.GetIsDug(this);
    }

    /// <summary>
    /// A dig spot on the map.
    /// </summary>
    public partial class TreasureHuntDigSpotView : MonoBehaviour
    {
        public TreasureHuntDigSpot digSpot;
    }
}
