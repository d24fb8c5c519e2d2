/*
 * Sends store, offer and battle pass view events on to the shared OnViewEvent of CoreGameView,
 * unchanged. It also keeps one sub-view of each type under the view: AddOrGetSubView reuses the
 * existing one or makes and parents a new one, and DestroySubView removes it. GetItemView finds an
 * item's view by its instance id.
 */
using Miraren.TravellersCafe.EventsData;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public partial class CoreGameView
    {
        public void OnViewEventLiveEventOfferPurchase(ViewEventLiveEventOfferPurchaseData eventData) => OnViewEvent(eventData);

        public void OnViewEventLiveEventStorePurchase(ViewEventLiveEventStorePurchaseData eventData) => OnViewEvent(eventData);

        public void OnViewEventGeneralStorePurchaseRequested(ViewEventGeneralStorePurchaseRequestedData eventData) => OnViewEvent(eventData);

        public void ViewEventSpecialOfferSeen(ViewEventSpecialOfferSeenData eventData) => OnViewEvent(eventData);

        public void OnViewEventBattlePassOpenRequested(ViewEventBattlePassOpenRequestedData eventData) => OnViewEvent(eventData);

        public void OnViewEventBattlePassPurchase(ViewEventBattlePassPurchaseData eventData) => OnViewEvent(eventData);

        public void OnViewEventBattlePassUnlockTier(ViewEventBattlePassUnlockTierData eventData) => OnViewEvent(eventData);

        public void OnViewEventBattlePassClaimTierRewards(ViewEventBattlePassClaimTierRewardsData eventData) => OnViewEvent(eventData);

        /// <summary>
        /// The sub-view of type T under this view; when there is none yet, one is made from the prefab
        /// and put under the view.
        /// </summary>
        public T AddOrGetSubView<T>(SkyAssetPrefab prefab) where T : Component
        {
            T subView = GetSubView<T>();
            // The prefab is used only when no T is found, so repeated calls return the same
            // sub-view instead of stacking copies.
            if (subView == null)
            {
                subView = prefab.Instantiate<T>();
                // Passing false keeps the prefab's local position, rotation and scale relative to
                // the view instead of keeping its world placement.
                subView.transform.SetParent(transform, false);
            }
            return subView;
        }

        /// <summary>
        /// Destroys the sub-view of type T, if there is one.
        /// </summary>
        public void DestroySubView<T>() where T : Component
        {
            T subView = GetSubView<T>();
            if (subView != null)
            {
                // The whole GameObject goes, not just the T component. Unity destroys it at the
                // end of the frame, so the object lingers until then.
                Destroy(subView.gameObject);
            }
        }

        public ItemView GetItemView(string itemInstanceId)
        {
            return GetCafeObjectViewByInstanceId<ItemView>(itemInstanceId);
        }
    }
}
