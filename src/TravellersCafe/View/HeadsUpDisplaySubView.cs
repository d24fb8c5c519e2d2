using System.Collections.Generic;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The cafe's heads-up display: top-bar resource counters, notice anchors and the HUD buttons;
    /// HeadsUpDisplayViewController holds its logic.
    /// </summary>
    public partial class HeadsUpDisplaySubView : MonoBehaviour
    {
        public UIAnchor anchorOfferPopupNotify;
        public UIAnchor anchorLiveEventNotify;
        public UIAnchor anchorBuffNotify;
        public UIAnchor anchorNotification;

        /// <summary>
        /// Parent of the hidden loot receivers made for resources that have no counter on the bar.
        /// </summary>
        public Transform hiddenResourcesParent;

        /// <summary>
        /// Counters placed on the bar; slots may be null.
        /// </summary>
        public List<UIResourceView> resourceViews = new List<UIResourceView>();

        /// <summary>
        /// Bread count already seen on the staff screens; the feed-bread badge shows only above it.
        /// </summary>
        public int alertCachedCrewBreadCount;

        readonly List<UIResourceView> registeredResourceViews = new List<UIResourceView>();

        public void RegisterResourceView(UIResourceView resourceView)
        {
            if (!registeredResourceViews.Contains(resourceView))
            {
                registeredResourceViews.Add(resourceView);
            }
        }

        public void UnregisterResourceView(UIResourceView resourceView)
        {
            registeredResourceViews.Remove(resourceView);
        }

        public UIResourceView GetResourceViewBySpecType(SpecType specType)
        {
            foreach (UIResourceView resourceView in GetResourceViewsBySpecType(specType))
            {
                return resourceView;
            }
            return null;
        }

        public IEnumerable<UIResourceView> GetResourceViewsBySpecType(SpecType specType)
        {
            return registeredResourceViews.FindAll(view => view != null && view.GetSpecType() == specType);
        }
    }
}
