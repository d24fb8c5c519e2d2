using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A crop floor: its lock and unlock-cost display, level button, crops and level-up effects;
    /// a click opens the floor's unlock or level-up UI.
    /// </summary>
    public partial class CropFloorSubView : FloorSubView
    {
        public SpriteMask topFloorMask;
        public UIAnchor anchorFloorLocked;
        public SkyAssetPrefab levelViewPrefab;
        public Transform locLevelView;
        public UIResourceInfo UnlockCostView;
        public UIFloorLevelButton LevelButton;
        public CropSetView CropSetView;
        public float LastLevelUpVfxTime = float.MinValue;
        GardenGame game;
        GardenGameView gameView;

        public override void Initialize(GardenGame game, GardenGameView gameView, FloorView floorView)
        {
            base.Initialize(game, gameView, floorView);
            this.game = game;
            this.gameView = gameView;
            game.ModelEventResourceUpdated -= OnModelEventResourceUpdated;
            game.ModelEventResourceUpdated += OnModelEventResourceUpdated;
            CropFloorSubViewExt.Initialize(game, gameView, this);
            if (FloorView.selectableObj != null)
            {
                FloorView.selectableObj.onClick.RemoveListener(OnFloorClick);
                FloorView.selectableObj.onClick.AddListener(OnFloorClick);
            }
        }

        /// <summary>
        /// The floor's level button and unlock cost, placed on the room's UI, go with it (a garden
        /// reloaded after a prestige unloads its floors).
        /// </summary>
        void OnDestroy()
        {
            if (game != null)
            {
                game.ModelEventResourceUpdated -= OnModelEventResourceUpdated;
            }
            if (LevelButton != null)
            {
                Destroy(LevelButton.gameObject);
            }
            if (UnlockCostView != null)
            {
                Destroy(UnlockCostView.gameObject);
            }
        }

        public void InitializeFlyConnectors() => CropFloorSubViewExt.InitializeFlyConnectors(game, gameView, this);
        public void InitializeMask() => CropFloorSubViewExt.InitializeMask(game, gameView, this);
        public void OnFloorClick() => CropFloorSubViewExt.OnFloorClick(game, gameView, this);
        public void OnModelEventResourceUpdated(ModelEventResourceUpdatedData eventData) => CropFloorSubViewExt.OnModelEventResourceUpdated(game, gameView, this, eventData);
        public override void OnModelEventFloorLvlUp(ModelEventFloorLvlUpData eventData) => CropFloorSubViewExt.OnModelEventFloorLvlUp(game, gameView, this, eventData);
    }
}
