using System.Collections.Generic;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using UnityEngine;
using UnityEngine.Rendering;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The garden room's layout (lounge and crop floors stacked from loungeY, the roof above),
    /// its level-up effect pools and the crop renders shared by the UI.
    /// </summary>
    public partial class GardenView
    {
        public Transform origin;
        public Transform floorParent;
        public Transform roof;
        public float loungeY;
        public float loungeHeight = 3f;
        public float cropFloorHeight = 3f;
        public float roofExtraY;
        public float graphExtraY;
        public ReferencePool<GameObjectPoolable> vfxFloorLevelUpPool;
        public ReferencePool<GameObjectPoolable> vfxFloorTopLevelUpPool;
        public ReferencePool<GameObjectPoolable> vfxItemLevelUpPool;
        /// <summary>
        /// The render of each crop floor's crop, by floor id.
        /// </summary>
        public Dictionary<string, uint> CropRenderSrcIds;
        GardenGame game;
        GardenGameView gameView;

        /// <summary>
        /// Builds the garden of template templateId: its floors, roof, path grid and crop renders.
        /// </summary>
        public void Initialize(GardenGame game, GardenGameView gameView, string templateId)
        {
            base.Initialize(game, gameView, templateId);
            this.game = game;
            this.gameView = gameView;
            GardenViewExt.OnInitialize(game, gameView, this);
        }

        /// <summary>
        /// Runs once the whole scene is built: scans the path grid.
        /// </summary>
        public void PostInitialize() => GardenViewExt.OnPostInitialize(game, gameView, this);
        public void OnUnload() => GardenViewExt.OnUnload(game, gameView, this);
        public uint GetCropRenderSrcId(string floorId) => GardenViewExt.GetCropRenderSrcId(game, gameView, this, floorId);
    }

    /// <summary>
    /// A floor's parts: its sub view, props (static, initial and those perks add), mask, touch
    /// area and background.
    /// </summary>
    public partial class FloorView
    {
        public string GardenTemplateId;
        public Transform origin;
        public FloorSubView subView;
        public SelectableObject selectableObj;
        public SortingGroup bgSortingGroup;
        public SpriteMask floorMask;
        public Transform bgVfxParent;
        public PropView[] staticProps = new PropView[0];
        public PropView[] initialProps = new PropView[0];
        public PropView[] newProps = new PropView[0];
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, string gardenTemplateId, string floorDefId)
        {
            this.game = game;
            this.gameView = gameView;
            GardenTemplateId = gardenTemplateId;
            FloorId = floorDefId;
            game.ModelEventFloorLvlUp -= OnModelEventFloorLvlUp;
            game.ModelEventFloorLvlUp += OnModelEventFloorLvlUp;
            game.ModelEventFloorPerkLvlUp -= OnModelEventFloorPerkLvlUp;
            game.ModelEventFloorPerkLvlUp += OnModelEventFloorPerkLvlUp;
            FloorViewExt.Initialize(game, gameView, this, gardenTemplateId, floorDefId);
        }

        /// <summary>
        /// Stops following the model and removes the floor from the scene.
        /// </summary>
        public void Unload()
        {
            if (game != null)
            {
                game.ModelEventFloorLvlUp -= OnModelEventFloorLvlUp;
                game.ModelEventFloorPerkLvlUp -= OnModelEventFloorPerkLvlUp;
            }
            Destroy(gameObject);
        }

        /// <summary>
        /// Adds a placement point made at run time (e.g. a ladder's ends) under this floor.
        /// </summary>
        public void AddPlacementPoint(PlacementPt placementPt)
        {
            if (!placementPt.transform.IsChildOf(transform))
            {
                placementPt.transform.SetParent(transform, true);
            }
        }

        /// <summary>
        /// The world area the floor's renderers cover (its position alone when it has none).
        /// </summary>
        public Bounds GetBounds()
        {
            Bounds bounds = new Bounds(transform.position, Vector3.zero);
            bool isFirst = true;
            foreach (Renderer rndr in GetComponentsInChildren<Renderer>())
            {
                if (isFirst)
                {
                    bounds = rndr.bounds;
                    isFirst = false;
                }
                else
                {
                    bounds.Encapsulate(rndr.bounds);
                }
            }
            return bounds;
        }

        public int GetSortingOrder() => FloorViewExt.GetSortingOrder(game, gameView, this);
        public PropView GetPropViewByPropId(PropId propId) => FloorViewExt.GetPropViewByPropId(this, propId);
        public void OnModelEventFloorLvlUp(ModelEventFloorLvlUpData eventData) => FloorViewExt.OnModelEventFloorLvlUp(game, gameView, this, eventData);
        public void OnModelEventFloorPerkLvlUp(ModelEventFloorPerkLvlUpData eventData) => FloorViewExt.OnModelEventFloorPerkLvlUp(game, gameView, this, eventData);
    }
}
