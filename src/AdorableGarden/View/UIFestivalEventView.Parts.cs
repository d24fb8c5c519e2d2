using Miraren.TravellersCafe.View;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class UIFestivalEventView
    {
        float fourFPSTimer;

        /// <summary>
        /// A blank prefab has no parts: the canvas (its camera the house camera), anchors, house camera,
        /// decor select view, guest panels, timers, guest info and the offer cells' pool (copies of a blank
        /// store cell) are blank children.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this).Canvas.worldCamera = houseCamera;
            offerPool.prefab = offerPool.prefab != null ? offerPool.prefab : UIHouseDecorFilterView.CellPrefab<StoreItemCell>(transform, "OfferCellPrefab").gameObject;
        }

        /// <summary>
        /// Once bound to its festival, the timers and the guest panel refresh four times a second.
        /// </summary>
        void Update()
        {
            if (game == null)
                return;
            fourFPSTimer -= Time.deltaTime;
            if (fourFPSTimer <= 0f)
            {
                fourFPSTimer = 0.25f;
                OnUpdateFourFPS();
            }
        }
    }
}
