/*
 * Declares the grid-style item box. It holds serialized layout settings and two runtime
 * collections, and it forwards every lifecycle hook and model event to ItemBoxMultiViewExt
 * together with the stored game and game view. The overflow and multi-drop handlers cast those to
 * the garden types, so they only work for a box initialized by a garden game. The base class's
 * Initialize must have run first, or game and gameView are still null.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;
using UnityEngine.Rendering;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// An item box that lays its items out in a grid of maxDimention rows and columns from
    /// origin, stacking further layers by stackDelta, with a full sign past the capacity
    /// (ItemBoxMultiViewExt).
    /// </summary>
    public class ItemBoxMultiView : ItemBoxView
    {
        public Transform viewTransform;
        public UIObjectPool itemPool;
        public Transform origin;
        /// <summary>
        /// The grid size as a pair of integers, together with the per-row, per-column and per-stack
        /// offsets below. ItemBoxMultiViewExt reads these to place items from origin.
        /// </summary>
        public Vector2Int maxDimention;
        public Vector2 rowDelta;
        public Vector2 colDelta;
        public Vector2 stackDelta;
        public Transform fullSign;
        public List<SortingGroup> sortingGroups = new List<SortingGroup>();
        /// <summary>
        /// Runtime map from a grid position to the transform that items at that position are
        /// parented under. It starts empty and is filled by the extension code.
        /// </summary>
        public Dictionary<Vector2Int, Transform> ItemParents = new Dictionary<Vector2Int, Transform>();
        /// <summary>
        /// Runtime list of the item views currently shown, owned and filled by the extension code.
        /// </summary>
        public List<ItemView> ItemViews = new List<ItemView>();

        public override void OnInitialize() => ItemBoxMultiViewExt.OnInitialize(game, gameView, this);

        public override void OnUnload() => ItemBoxMultiViewExt.OnUnload(game, gameView, this);

        public override void OnClicked() => ItemBoxMultiViewExt.OnClicked(game, gameView, this);

        public override void OnModelEventItemBoxUpdated(ModelEventItemBoxUpdatedData eventData) => ItemBoxMultiViewExt.OnModelEventItemBoxUpdated(game, gameView, this, eventData);

        /// <summary>
        /// The explicit casts throw InvalidCastException if game or gameView is not the garden
        /// type.
        /// </summary>
        public void OnModelEventItemBoxOverflow(ModelEventItemBoxOverflowData eventData) => ItemBoxMultiViewExt.OnModelEventItemBoxOverflow((GardenGame)game, (GardenGameView)gameView, this, eventData);

        public void OnModelEventItemBoxMultiDrop(ModelEventItemBoxMultiDropData eventData) => ItemBoxMultiViewExt.OnModelEventItemBoxMultiDrop((GardenGame)game, (GardenGameView)gameView, this, eventData);

        /// <summary>
        /// Only reads this view's own fields, so it needs no game context.
        /// </summary>
        public Vector3 GetBounceOffWorldPosition() => ItemBoxMultiViewExt.GetBounceOffWorldPosition(this);
    }
}
