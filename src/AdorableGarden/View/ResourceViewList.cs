/*
 * Holds the current resource views and a pool for extra ones. Initialize stores the game and view,
 * then fly-up priority, refresh, add and remove calls go to ResourceViewListExt with those
 * references. Initialize must run before the other calls, since they pass along the stored fields.
 * OnDestroy hands the list to the Ext's unload.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A row of resource views; views added at runtime come from resourceViewPool. ResourceViewListExt holds its logic.
    /// </summary>
    public partial class ResourceViewList : MonoBehaviour
    {
        /// <summary>
        /// Starts as an empty list rather than null, so the Ext can search or extend it before any
        /// view is set.
        /// </summary>
        public List<ResourceView> resourceViews = new List<ResourceView>();
        public UIObjectPool resourceViewPool;
        /// <summary>
        /// Inspector value for loot fly-up ordering; SetFlyUpPriority routes a new value through
        /// the Ext rather than writing it here.
        /// </summary>
        public int flyUpPriority;
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            ResourceViewListExt.OnInitialize(game, gameView, this);
        }

        public void SetFlyUpPriority(int priority) => ResourceViewListExt.SetFlyUpPriority(game, gameView, this, priority);
        public void RefreshResource(SpecType specType) => ResourceViewListExt.RefreshResource(game, gameView, this, specType);
        public ResourceView AddResourceView(SpecType specType, float widthFactor) => ResourceViewListExt.AddResourceView(game, gameView, this, specType, widthFactor);
        public void RemoveResourceView(SpecType specType) => ResourceViewListExt.RemoveResourceView(game, gameView, this, specType);

        /// <summary>
        /// Runs when Unity destroys the object and passes only the list, not the game or view.
        /// </summary>
        void OnDestroy() => ResourceViewListExt.OnUnload(this);
    }
}
