using Miraren.TravellersCafe.View;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class UIMergeEventStoreView
    {
        float fourFPSTimer;

        /// <summary>
        /// A blank prefab has no parts: the anchors, house camera, decor select view, timer and the
        /// single- and multi-item offer cells' pools (copies of a blank store cell) are blank children.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            offerSingleItemPool.prefab = offerSingleItemPool.prefab ?? UIHouseDecorFilterView.CellPrefab<StoreItemCell>(transform, "OfferSingleItemCellPrefab").gameObject;
            offerMultiItemPool.prefab = offerMultiItemPool.prefab ?? UIHouseDecorFilterView.CellPrefab<StoreItemCell>(transform, "OfferMultiItemCellPrefab").gameObject;
        }

        /// <summary>
        /// Once bound to its event, the event's countdown refreshes four times a second.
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
