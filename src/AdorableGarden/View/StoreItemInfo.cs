using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The info panel of an offer in the store. Its parts (alert, background, loot box, purchase
    /// count, skip-it pass, value) are StoreItemInfo components on it and its children; each
    /// shows its side of the offer in OnInitialize.
    /// </summary>
    public class StoreItemInfo : MonoBehaviour
    {
        public SkySpecialOffer Offer { get; private set; }

        protected BaseGame game;
        protected BaseGameView gameView;
        float fourFPSTimer;

        /// <summary>
        /// Shows offer on this info and on every info part below it.
        /// </summary>
        public void Initialize(BaseGame game, BaseGameView gameView, SkySpecialOffer offer)
        {
            foreach (StoreItemInfo info in GetComponentsInChildren<StoreItemInfo>(true))
            {
                info.game = game;
                info.gameView = gameView;
                info.Offer = offer;
                info.OnInitialize();
            }
        }

        /// <summary>
        /// Shows this part's side of Offer; the panel itself shows nothing of its own.
        /// </summary>
        protected virtual void OnInitialize()
        {
        }

        /// <summary>
        /// Refreshes this part's countdowns; the panel itself has none.
        /// </summary>
        public virtual void OnUpdateFourFPS()
        {
        }

        /// <summary>
        /// Once shown with its offer, a part refreshes four times a second while the store is open.
        /// </summary>
        void Update()
        {
            if (Offer == null)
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
