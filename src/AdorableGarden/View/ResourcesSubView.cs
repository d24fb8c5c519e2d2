/*
 * Gathers a game view's resource counters for lookups by spec type. Initialize stores the game and
 * view. After that, fetching a counter or its loot fly-up receiver, adding or removing hidden
 * counters, and show or hide changes of the view or heads-up display all go through
 * ResourcesSubViewExt, which receives the stored references each time.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The resource counters of a game view, the list view's and the hidden ones made at runtime as fly-up targets;
    /// ResourcesSubViewExt holds its logic.
    /// </summary>
    public partial class ResourcesSubView : MonoBehaviour
    {
        public UIAnchor anchorResourceViews;
        /// <summary>
        /// The default prefab and the parent used for hidden counters; AddOrGetHiddenResourceView
        /// may pass another prefab.
        /// </summary>
        public SkyAssetPrefab hiddenResourcePrefab;
        public Transform hiddenResourceParent;
        /// <summary>
        /// Public inspector fields, both holding counters that the Ext can look up by spec type.
        /// </summary>
        public ResourceViewList ResourceViewList;
        public List<ResourceView> ResourceViews;
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            ResourcesSubViewExt.OnInitialize(game, gameView, this);
        }

        public void OnViewDisplayChanged(bool isDisplay) => ResourcesSubViewExt.OnViewDisplayChanged(game, gameView, this, isDisplay);
        /// <summary>
        /// Forwards the request id and the three flags unchanged.
        /// </summary>
        public void OnHeadsUpDisplayChanged(string requestId, bool isDisplay, bool isInstant, bool isIncludeResources) =>
            ResourcesSubViewExt.OnHeadsUpDisplayChanged(game, gameView, this, requestId, isDisplay, isInstant, isIncludeResources);
        public LootFlyUpReceiver GetLootFlyUpReceiver(SpecType specType) => ResourcesSubViewExt.GetLootFlyUpReceiver(game, gameView, this, specType);
        public ResourceView GetResourceView(SpecType specType) => ResourcesSubViewExt.GetResourceView(game, gameView, this, specType);
        /// <summary>
        /// The prefab argument defaults to null, and the Ext then receives null.
        /// </summary>
        public ResourceView AddOrGetHiddenResourceView(SpecType specType, SkyAssetPrefab resourceViewPrefab = null) =>
            ResourcesSubViewExt.AddOrGetHiddenResourceView(game, gameView, this, specType, resourceViewPrefab);
        public void RemoveHiddenResourceView(SpecType specType) => ResourcesSubViewExt.RemoveHiddenResourceView(game, gameView, this, specType);
    }
}
