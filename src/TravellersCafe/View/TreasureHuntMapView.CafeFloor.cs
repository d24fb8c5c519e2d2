using Miraren.TravellersCafe.AI;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public partial class TreasureHuntMapView
    {
        /// <summary>
        /// Where the map's background is placed, the pool of dig status markers, and the overlay showing the map.
        /// </summary>
        public UIAnchor anchorBackground;
        public UIObjectPool digStatusViewPool;
        public TreasureHuntOverlay overlay;
    }

    public partial class TreasureHuntDigSpotView
    {
        /// <summary>
        /// The spot's button, its dug and not-dug looks, and the map it is on.
        /// </summary>
        public UIButton button;
        public GameObject dugObj;
        public GameObject notDugObj;
        public SpriteSelector notDugSpriteSelector;
        public TreasureHuntMapView mapView;

        public GameLogicContext Context { get; set; }
    }
}
