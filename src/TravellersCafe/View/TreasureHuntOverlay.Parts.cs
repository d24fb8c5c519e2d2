using Miraren.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.View
{
    public partial class TreasureHuntOverlay
    {
        /// <summary>
        /// A blank prefab has no parts: the auto dig panel (its tap auto digs), the input blocker, the map and the auto
        /// dig cost are made here.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            autoDigPanel.AddComponent<Button>().onClick.AddListener(OnAutoDigButtonClick);
        }
    }

    public partial class TreasureHuntClaimAllDialog
    {
        /// <summary>
        /// A blank prefab has no parts: the item list's pool, the cost and the claim and cancel buttons (each runs its
        /// click) are made here.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            claimButton.onClick.AddListener(OnClaimButtonClick);
            cancelButton.onClick.AddListener(OnCancelButtonClick);
        }
    }

    public partial class TreasureHuntMapView
    {
        /// <summary>
        /// A blank prefab has no parts: they are made here, on the overlay it is part of.
        /// </summary>
        void Awake()
        {
            overlay = GetComponentInParent<TreasureHuntOverlay>();
            BlankPrefabParts.Add(this);
        }
    }

    public partial class TreasureHuntBackgroundView
    {
        /// <summary>
        /// A blank prefab has no parts: the origin and the decors' parent are made here.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
        }
    }

    public partial class TreasureHuntDigStatusView
    {
        /// <summary>
        /// A blank prefab has no parts: the animator is made here.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
        }
    }

    public partial class TreasureHuntDigSpotView
    {
        /// <summary>
        /// A blank prefab has no parts: the button (its tap digs the spot), the dug and not-dug looks and the not-dug
        /// sprite selector with one blank sprite are made here; the map is the one that places it.
        /// </summary>
        void Awake()
        {
            button = AddPart("Button").AddComponent<Button>().gameObject.AddComponent<UIButton>();
            button.onClick.AddListener(() => TreasureHuntDigSpotViewController.OnButtonClick(Context, mapView, this));
            dugObj = AddPart("DugObj");
            notDugObj = AddPart("NotDugObj");
            notDugSpriteSelector = notDugObj.AddComponent<SpriteSelector>();
            notDugSpriteSelector.sprites = new Sprite[1];
        }

        GameObject AddPart(string partName)
        {
            GameObject part = new GameObject(partName, typeof(RectTransform));
            part.transform.SetParent(transform, false);
            return part;
        }
    }
}
