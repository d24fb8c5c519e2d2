using System;
using Miraren.AdorableGarden.EventsData;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// View events of the live events that any game view raises (festival, merge event, units, race box).
    /// </summary>
    public partial class BaseGameView
    {
        public Action<ViewEventFestivalEventViewOpenData> ViewEventFestivalEventViewOpen;
        public Action<ViewEventFestivalAFKRewardClaimRequestedData> ViewEventFestivalAFKRewardClaimRequested;
        public Action<ViewEventMergeEventViewOpenData> ViewEventMergeEventViewOpen;
        public Action<ViewEventUnitClickedData> ViewEventUnitClicked;
        public Action<ViewEventGuaranteedKeysClaimClickedData> ViewEventGuaranteedKeysClaimClicked;

        /// <summary>
        /// The sub-view of type T under this view; when there is none yet, one is made from the
        /// prefab and put under the view (the pet event's balloons are made on first use).
        /// </summary>
        public T AddOrGetSubView<T>(SkyAssetPrefab prefab) where T : Component
        {
            T subView = GetSubView<T>();
            if (subView == null)
            {
                subView = prefab.Instantiate<T>();
                subView.transform.SetParent(transform, false);
            }
            return subView;
        }
    }
}
