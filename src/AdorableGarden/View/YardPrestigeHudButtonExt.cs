/*
 * Keeps a HUD prestige button in line with the yard's state. When the yard is fully upgraded and
 * every decor is chosen, it shows the can-prestige variant listing the prestige reward chests.
 * Otherwise it shows the cannot-prestige variant. Both decor events rebuild the button through the
 * same initializer, and a click opens the prestige view in the overlay whichever variant is
 * showing.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using Miraren.View;
namespace Miraren.AdorableGarden.View
{
    ///
    /// Extension methods for YardPrestigeHudButton.
    ///
    public static class YardPrestigeHudButtonExt
    {
        ///
        /// Initiator of YardPrestigeHudButton.
        ///
        public static void OnInitialize(YardGame game, YardGameView gameView, YardPrestigeHudButton prestigeButton)
        {
            // Only one variant exists at a time. The other anchor's child is removed before the
            // chosen one is added or reused, and SetButton points the HUD button at it.
            if (game.IsYardFullyUpgraded() && game.IsYardAllDecorsChosen())
            {
                prestigeButton.anchorCannotPrestige.RemoveChild();
                var canPrestigeButton = prestigeButton.anchorCanPrestige.AddOrGetChild<UIButton>();
                prestigeButton.SetButton(canPrestigeButton);
                var uiChestPool = canPrestigeButton.GetComponent<UIObjectPool>();
                var prestigeRewards = game.GetPrestigeRewards();
                // Releasing the pool first means that repeated calls, one per decor event, do not
                // stack duplicate chest entries.
                uiChestPool.ReleaseAll();
                foreach (var chest in prestigeRewards)
                {
                    uiChestPool.Get<UIChestInfo>().Initialize(game, gameView, chest);
                }
            }
            else
            {
                prestigeButton.anchorCanPrestige.RemoveChild();
                var cannotPrestigeButton = prestigeButton.anchorCannotPrestige.AddOrGetChild<UIButton>();
                prestigeButton.SetButton(cannotPrestigeButton);
            }
        }

        public static void OnButtonClick(YardGame game, YardGameView gameView, YardPrestigeHudButton prestigeButton)
        {
            OpenPrestigeView(game, gameView);
        }

        #region Event Handlers
        ///
        /// Event handler for when a decor slot is upgraded.
        ///
        public static void OnModelEventDecorSlotUpgraded(YardGame game, YardGameView gameView, YardPrestigeHudButton prestigeButton, ModelEventDecorSlotUpgradedData eventData)
        {
            OnInitialize(game, gameView, prestigeButton);
        }

        ///
        /// Event handler for when a decor is updated.
        ///
        public static void OnModelEventDecorUpdated(YardGame game, YardGameView gameView, YardPrestigeHudButton prestigeButton, ModelEventDecorUpdatedData eventData)
        {
            OnInitialize(game, gameView, prestigeButton);
        }
        #endregion

        private static void OpenPrestigeView(YardGame game, YardGameView gameView)
        {
            // Each click loads the prefab from Resources, creates the view through the overlay
            // subview and initializes it before opening it.
            var viewPrefab = new SkyAssetPrefab(AssetLoadType.RESOURCES, "yardgame/ui/prestige/prefabs", "YardPrestigeView");
            var overlayView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            var yardPrestigeView = overlayView.Create<YardPrestigeView>(viewPrefab);
            yardPrestigeView.Initialize(game, gameView);

            overlayView.Open(yardPrestigeView);
        }
    }
}
