using UnityEngine.UI;
using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class CookieCrackerGameView
    {
        /// <summary>
        /// A blank prefab has no parts: the map view is made here.
        /// </summary>
        void Awake()
        {
            if (mapView == null)
            {
                BlankPrefabParts.Add(this);
            }
        }
    }

    public partial class CookieCrackerMapView
    {
        /// <summary>
        /// A blank prefab has no parts: the grid cell the map copies, the parents of the
        /// cells, treasures and front effects, the dig count, the collected treasure list and the
        /// effect pools are made here.
        /// </summary>
        void Awake()
        {
            if (gridViewPrefab == null)
            {
                BlankPrefabParts.Add(this);
                BlankPrefabParts.Add(treasureListView);
            }
        }
    }

    public partial class CookieCrackerGridView
    {
        /// <summary>
        /// A blank prefab has no parts: the cookie and crack renderers, the crack mask, the animator
        /// and the button (its click digs the cell) are made here.
        /// </summary>
        void Awake()
        {
            if (anim == null)
            {
                BlankPrefabParts.Add(this);
            }
            (GetComponent<Button>() ?? gameObject.AddComponent<Button>()).onClick.AddListener(OnButtonClick);
        }
    }
}
