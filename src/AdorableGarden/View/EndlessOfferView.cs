/*
 * Runs the endless offer overlay. Item views are built from itemViewPrefab at offerPlacements, and
 * their animations run in order through ItemAnimQueue under MainCoroutine. The view does not
 * subscribe to events itself; it exposes handlers for offer changes and purchases, a
 * four-per-second update and unload, and all of them go to EndlessOfferViewExt.
 */
using System.Collections;
using System.Collections.Generic;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The endless offer chain: slot 0 holds the only claimable offer, and each purchase slides
    /// the chain one slot to the left, the item animations queued in ItemAnimQueue
    /// (EndlessOfferViewExt).
    /// </summary>
    public class EndlessOfferView : UIOverlay
    {
        public SkyAssetPrefab itemViewPrefab;
        public EndlessOfferItemPlacement[] offerPlacements;
        public CanvasGroup canvasGroup;
        public Animator anim;
        public TMP_Text timerText;
        /// <summary>
        /// These item views are built and tracked by the Ext code, paired with the placements.
        /// </summary>
        public List<EndlessOfferItemView> ItemViews;
        /// <summary>
        /// Each entry is a coroutine body; the queue lets the animations play one after another
        /// instead of overlapping.
        /// </summary>
        public List<IEnumerator> ItemAnimQueue;
        /// <summary>
        /// Holding the running coroutine lets it be found later, for example to stop it on unload.
        /// </summary>
        public Coroutine MainCoroutine;

        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            EndlessOfferViewExt.Initialize(game, gameView, this);
        }

        public void OnUnload() => EndlessOfferViewExt.OnUnload(game, gameView, this);

        public void OnUpdateFourFPS() => EndlessOfferViewExt.OnUpdateFourFPS(game, gameView, this);

        public void OnModelEventEndlessOfferChanged(ModelEventEndlessOfferChangedData eventData) => EndlessOfferViewExt.OnModelEventEndlessOfferChanged(game, gameView, this, eventData);

        public void OnModelEventEndlessOfferPurchased(ModelEventEndlessOfferPurchasedData eventData) => EndlessOfferViewExt.OnModelEventEndlessOfferPurchased(game, gameView, this, eventData);
    }
}
