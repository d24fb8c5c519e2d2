using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A store list of one offer type (OfferType); once built it scrolls to StartOfferId and
    /// finds an offer's row, live cell and screen position (StoreScrollerBaseExt).
    /// </summary>
    public abstract class StoreScrollerBase : GridScroller
    {
        public SkySpecialOfferType OfferType;
        public string StartOfferId;

        protected BaseGame game;
        protected BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, SkySpecialOfferType offerType, string startOfferId, bool isDelayLoad, bool isKeepPosition)
        {
            this.game = game;
            this.gameView = gameView;
            OfferType = offerType;
            StartOfferId = startOfferId;
            Build();
        }

        /// <summary>
        /// The store's own scroll to the start offer, after the scroller's.
        /// </summary>
        protected override void OnPostInitialize() => StoreScrollerBaseExt.OnPostInitialize(game, gameView, this);

        public abstract void OnRefresh();

        public abstract void OnUnload();

        public override void Unload()
        {
            OnUnload();
            base.Unload();
        }

        public int GetDataIndexByOfferId(string offerId) => StoreScrollerBaseExt.GetDataIndexByOfferId(game, gameView, this, offerId);

        public EnhancedGridCell GetCellByOfferId(string offerId) => StoreScrollerBaseExt.GetCellByOfferId(game, gameView, this, offerId);

        public bool IsCanGetScreenPosByOfferId(string offerId) => StoreScrollerBaseExt.IsCanGetScreenPosByOfferId(game, gameView, this, offerId);

        public Vector2 GetScreenPosByOfferId(string offerId) => StoreScrollerBaseExt.GetScreenPosByOfferId(game, gameView, this, offerId);
    }
}
