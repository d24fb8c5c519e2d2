/*
 * Builds one row of offer views from a shared pool and passes each view's selection up through
 * onOfferSelected. The row owns the views it takes until ReleaseOfferViews returns them. Because
 * Initialize always releases the previous set first, a reused row never keeps stale views or
 * duplicate handlers.
 */
using System;
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// One line of a store tab: a view per offer of the row, taken from the store's offer view pool. A selected
    /// offer's id goes out through onOfferSelected; onVisibilityChange tells when the line shows or hides.
    /// </summary>
    public class SkySpecialOfferRowView : MonoBehaviour
    {
        public Transform offerViewParent;

        public Action<string> onOfferSelected;
        public Action<bool> onVisibilityChange;

        public SkySpecialOfferSetBase OfferSet { get; private set; }
        public SkySpecialOfferRow OfferRow { get; private set; }
        public List<SkySpecialOfferView> OfferViews { get; } = new List<SkySpecialOfferView>();

        UIObjectPool offerViewPool;

        public void Initialize(CoreGame game, CoreGameView gameView, SkySpecialOfferSetBase offerSet, SkySpecialOfferRow offerRow, UIObjectPool offerViewPool)
        {
            // The release runs before the new pool is stored, so the old views go back to the pool
            // they came from.
            ReleaseOfferViews();
            OfferSet = offerSet;
            OfferRow = offerRow;
            this.offerViewPool = offerViewPool;
            foreach (SkySpecialOffer offer in offerRow.offers)
            {
                SkySpecialOfferView offerView = offerViewPool.Get<SkySpecialOfferView>();
                // Views go under offerViewParent when it is set and under this row otherwise.
                // Passing false keeps their local layout rather than their world position.
                offerView.transform.SetParent(offerViewParent != null ? offerViewParent : transform, false);
                offerView.onOfferSelected -= OnOfferSelected;
                offerView.onOfferSelected += OnOfferSelected;
                offerView.Initialize(game, gameView, offerSet, offer);
                OfferViews.Add(offerView);
            }
        }

        void OnOfferSelected(string offerId)
        {
            onOfferSelected?.Invoke(offerId);
        }

        void ReleaseOfferViews()
        {
            foreach (SkySpecialOfferView offerView in OfferViews)
            {
                offerView.onOfferSelected -= OnOfferSelected;
                // offerViewPool is null before the first Initialize, when OfferViews is also
                // empty. Each handler is detached before release so a pooled view no longer
                // reports to this row.
                offerViewPool?.Release(offerView);
            }
            OfferViews.Clear();
        }

        /// <summary>
        /// Fires on every enable and disable, including the first enable, whether or not Initialize
        /// has run.
        /// </summary>
        void OnEnable()
        {
            onVisibilityChange?.Invoke(true);
        }

        void OnDisable()
        {
            onVisibilityChange?.Invoke(false);
        }
    }
}
