/*
 * One house shown in a scene. It maps instance ids to the placed decor and unit views, keeps the
 * buffers and maps used to sort them and to record which object rests on which surface, and tracks
 * the object being edited. Initialize sets the house's template id and type, adds decor placements
 * and then runs OnInitialize, which stores the game and view and starts HouseViewExt. HouseViewExt
 * does nearly all the work, from model events to sorting, surface raycasts and editing; only the
 * first-decor-by-type search runs here.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;
using System;
using System.Collections;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.Loot;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// HouseView; HouseViewExt holds its logic.
    /// </summary>
    public partial class HouseView : BaseRoomView
    {
        public List<DecorPlacement> decorPlacements = new List<DecorPlacement>();
        public UIHouseView houseUIView;
        public HouseDragCatcher DragCatcher { get; set; }
        public Vector2 EditingObjOffsetFromPointer { get; set; }
        /// <summary>
        /// Keyed by instance id and holds any IHouseObjectView, so readers must test the kind, as
        /// GetFirstDecorSpriteByType does. The setter allows the whole map to be replaced.
        /// </summary>
        public Dictionary<long, IHouseObjectView> HouseObjects { get; set; } = new Dictionary<long, IHouseObjectView>();
        /// <summary>
        /// The sort state below is get-only, so each collection is made once per view and reused;
        /// only its contents change.
        /// </summary>
        public Dictionary<long, int> OwnYRankByInstance { get; } = new Dictionary<long, int>();
        public List<SortableItem> SortBuffer { get; } = new List<SortableItem>();
        public Dictionary<int, List<SortableItem>> SortLayerBuckets { get; } = new Dictionary<int, List<SortableItem>>();
        /// <summary>
        /// Created once with 64 slots, so any cast that writes into it can hold at most 64 hits.
        /// </summary>
        public RaycastHit2D[] SortRaycastHits { get; } = new RaycastHit2D[64];
        /// <summary>
        /// Maps a child's instance id to the id of the surface it rests on;
        /// SurfaceChildrenByInstance maps the other way, from a surface to its children.
        /// </summary>
        public Dictionary<long, long> SurfaceParentByInstance { get; } = new Dictionary<long, long>();
        public Dictionary<long, List<long>> SurfaceChildrenByInstance { get; } = new Dictionary<long, List<long>>();
        /// <summary>
        /// A plain Action field, null until a listener is set.
        /// </summary>
        public Action<long> onObjectClicked;
        public Transform unitParent;
        public UIObjectPool vfxDecorCreatePool;
        public Camera Camera { get; set; }
        public BoxCollider2D DragBoundsColl { get; set; }
        public IHouseObjectView EditingObj { get; set; }
        public string HouseTemplateId { get; set; }
        public HouseType HouseType { get; set; }

        /// <summary>
        /// The first placed decor of the type (a room's wallpaper or floor), or null.
        /// </summary>
        public HouseDecorContainer GetFirstDecorSpriteByType(HouseDecorType decorType)
        {
            // Walks the map's values in dictionary order, which is not a sort order, so with two
            // placed decor of the type either one may be returned.
            foreach (IHouseObjectView objectView in HouseObjects.Values)
            {
                // A container with a null DecorId is skipped before the template lookup. If
                // GetById returns null, the ?. makes the comparison false, so that container is
                // skipped too.
                if (objectView is HouseDecorContainer decorContainer && decorContainer.DecorId != null
                    && HouseDecorTemplate.GetById(decorContainer.DecorId)?.decorType == decorType)
                {
                    return decorContainer;
                }
            }
            return null;
        }
        public bool IsEditingObjMoved { get; set; }
        public List<Transform> Items { get; set; } = new List<Transform>();
        public float ScreenSizeScale { get; set; }
        HouseGame game;
        HouseGameView gameView;
        /// <summary>
        /// Shows the house of the type, built from its template.
        /// </summary>
        public void Initialize(HouseGame game, HouseGameView gameView, string houseTemplateId, HouseType houseType)
        {
            // The template id and type are set first, so they are in place before
            // AddDecorPlacements and the Ext's initialize run.
            HouseTemplateId = houseTemplateId;
            HouseType = houseType;
            // Runs before OnInitialize, so whatever it sets up exists when
            // HouseViewExt.OnInitialize runs; game and gameView are still unset at this point.
            AddDecorPlacements();
            OnInitialize(game, gameView);
        }

        /// <summary>
        /// Called on its own, it only stores the references and runs the Ext, leaving
        /// HouseTemplateId, HouseType and the placements as they were.
        /// </summary>
        public void OnInitialize(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            HouseViewExt.OnInitialize(game, gameView, this);
        }

        public void SortItemsBulkInit() => HouseViewExt.SortItemsBulkInit(this);
        public void OnUnload() => HouseViewExt.OnUnload(game, gameView, this);
        public HouseDecorContainer GetDecorSprite(long instanceId) => HouseViewExt.GetDecorSprite(game, gameView, this, instanceId);
        /// <summary>
        /// Unlike GetFirstDecorSpriteByType above, this lookup is done in the Ext with the game and
        /// view.
        /// </summary>
        public HouseDecorContainer GetFirstDecorContainerByType(HouseDecorType decorType) => HouseViewExt.GetFirstDecorContainerByType(game, gameView, this, decorType);
        public void OnViewDisplayChanged(bool isDisplay) => HouseViewExt.OnViewDisplayChanged(game, gameView, this, isDisplay);
        public void OnViewEventHouseDisplayCategoryChanged(ViewEventHouseDisplayCategoryChangedData eventData) => HouseViewExt.OnViewEventHouseDisplayCategoryChanged(game, gameView, this, eventData);
        public void OnModelEventHouseDecorInstanceCreated(ModelEventHouseDecorInstanceCreatedData eventData) => HouseViewExt.OnModelEventHouseDecorInstanceCreated(game, gameView, this, eventData);
        public void OnModelEventHouseDecorInstanceMoved(ModelEventHouseDecorInstanceMovedData eventData) => HouseViewExt.OnModelEventHouseDecorInstanceMoved(game, gameView, this, eventData);
        public void OnModelEventHouseUnitFlipped(ModelEventHouseUnitFlippedData eventData) => HouseViewExt.OnModelEventHouseUnitFlipped(game, gameView, this, eventData);
        public void OnModelEventHouseDecorFlipped(ModelEventHouseDecorFlippedData eventData) => HouseViewExt.OnModelEventHouseDecorFlipped(game, gameView, this, eventData);
        public void OnModelEventHouseDecorInstanceRemoved(ModelEventHouseDecorInstanceRemovedData eventData) => HouseViewExt.OnModelEventHouseDecorInstanceRemoved(game, gameView, this, eventData);
        public void OnModelEventHouseDecorSortingChanged(ModelEventHouseDecorSortingChangedData eventData) => HouseViewExt.OnModelEventHouseDecorSortingChanged(game, gameView, this, eventData);
        public void OnModelEventHouseDecorPreviewCreated(ModelEventHouseDecorPreviewCreatedData eventData) => HouseViewExt.OnModelEventHouseDecorPreviewCreated(game, gameView, this, eventData);
        public void OnModelEventHouseDecorPreviewRemoved(ModelEventHouseDecorPreviewRemovedData eventData) => HouseViewExt.OnModelEventHouseDecorPreviewRemoved(game, gameView, this, eventData);
        public void OnHouseDecorEditStart(UIHouseView uiView, long instanceId) => HouseViewExt.OnHouseDecorEditStart(game, gameView, this, uiView, instanceId);
        public void OnHouseDecorEditEnd() => HouseViewExt.OnHouseDecorEditEnd(game, gameView, this);
        public Transform GetDefaultObjectParent(Transform itemTrans) => HouseViewExt.GetDefaultObjectParent(this, itemTrans);
        /// <summary>
        /// Only the view is passed, so a lookup by id needs no stored game state.
        /// </summary>
        public IHouseObjectView GetHouseObjectView(long instanceId) => HouseViewExt.GetHouseObjectView(this, instanceId);
        public void RemoveDecor(long instanceId) => HouseViewExt.RemoveDecor(game, gameView, this, instanceId);
        public void OnHouseModelEventUnitEntered(HouseModelEventUnitEnteredData eventData) => HouseViewExt.OnHouseModelEventUnitEntered(game, gameView, this, eventData);
        public void OnHouseModelEventUnitExited(HouseModelEventUnitExitedData eventData) => HouseViewExt.OnHouseModelEventUnitExited(game, gameView, this, eventData);
        public void AddUnitView(UnitView unitView) => HouseViewExt.AddUnitView(game, gameView, this, unitView);
        public void AddPreviewUnitSprite(UnitSprite unitSprite, bool isFaceRight) => HouseViewExt.AddPreviewUnitSprite(this, unitSprite, isFaceRight);
        public UnitView GetUnitView(long instanceId) => HouseViewExt.GetUnitView(game, gameView, this, instanceId);
        public void RemoveUnitView(UnitView unitView, long houseUnitInstanceId) => HouseViewExt.RemoveUnitView(game, gameView, this, unitView, houseUnitInstanceId);
        public void PlaceItemAtDefaultParent(Transform itemTrans, Vector2 worldPos) => HouseViewExt.PlaceItemAtDefaultParent(this, itemTrans, worldPos);
        /// <summary>
        /// With no arguments the Ext gets null and 0L; these defaults pass through unchanged.
        /// </summary>
        public void SortItems(HouseDecorContainer ignoreSprite = null, long onlyResolveInstanceId = 0L) => HouseViewExt.SortItems(this, ignoreSprite, onlyResolveInstanceId);
        public void RaycastAndFindSurfaceParent(Transform toCastObj, Vector3 worldPos, HouseDecorContainer ignoreSprite = null) => HouseViewExt.RaycastAndFindSurfaceParent(this, toCastObj, worldPos, ignoreSprite);
        /// <summary>
        /// The surface methods take only the view and instance ids, so they need none of the game
        /// state stored by OnInitialize.
        /// </summary>
        public void SetSurfaceParent(long childId, long parentId) => HouseViewExt.SetSurfaceParent(this, childId, parentId);
        public long GetSurfaceParent(long childId) => HouseViewExt.GetSurfaceParent(this, childId);
        public void ClearAllSurfaceRelationsFor(long instanceId) => HouseViewExt.ClearAllSurfaceRelationsFor(this, instanceId);
        public long GetSurfaceChainRoot(long instanceId) => HouseViewExt.GetSurfaceChainRoot(this, instanceId);
    }
}
