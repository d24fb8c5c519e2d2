using UnityEngine.UI;
using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class CookieCrackerGameView
    {
        /// <summary>
        /// A blank prefab has no parts: the map view is made here, and the continue dialog's prefab
        /// named (it shows the guest).
        /// </summary>
        void Awake()
        {
            if (mapView == null)
            {
                BlankPrefabParts.Add(this);
            }
            missedTreasuresDialogPrefab = missedTreasuresDialogPrefab ?? new SkyAssetPrefab(AssetLoadType.Bundle, "festival/shared/minigames/cookiecracker/prefabs", "CookieCrackerMissedTreasuresDialog") { components = new[] { typeof(UIUnitInfo) } };
        }
    }

    public partial class CookieCrackerMissedTreasuresDialog
    {
        /// <summary>
        /// A blank prefab has no parts: the found treasure list, the cancel button (its click closes
        /// the dialog, which cancels) and the ad and gem buttons (their clicks buy more digs) are made
        /// here.
        /// </summary>
        void Awake()
        {
            if (cancelButton == null)
            {
                BlankPrefabParts.Add(this);
                BlankPrefabParts.Add(treasureListView);
                cancelButton.onClick.AddListener(RequestClose);
                adsButton.onClick = OnWatchAdsButtonClick;
                gemsButton.onClick = OnUseGemsButtonClick;
            }
        }
    }

    public partial class CookieCrackerTreasureView
    {
        /// <summary>
        /// A blank prefab has no parts: the treasure's transform, its candy renderer and the glow and
        /// rays canvas groups are made here.
        /// </summary>
        void Awake()
        {
            if (glowCanvasGroup == null)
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

    public partial class CookieCrackerCollectedTreasureView
    {
        /// <summary>
        /// A blank prefab has no parts: the slot's candy renderer, value text, currency info and
        /// animator are made here.
        /// </summary>
        void Awake()
        {
            if (valueText == null)
            {
                BlankPrefabParts.Add(this);
            }
        }
    }
}
