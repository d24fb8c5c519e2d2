/*
 * Runs the HUD button that opens prestige. It works on BaseGame and BaseGameView rather than the
 * garden types, storing them and forwarding setup and clicks to GardenPrestigeHudButtonExt.
 */
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// HUD button that opens the garden prestige view.
    /// </summary>
    public class GardenPrestigeHudButton : HeadsUpDisplayButton
    {
        /// <summary>
        /// The prefab is kept as an asset reference rather than a loaded view, so nothing is
        /// instantiated until it is used.
        /// </summary>
        public SkyAssetPrefab viewPrefab;
        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            GardenPrestigeHudButtonExt.OnInitialize(game, gameView, this);
        }

        public void OnButtonClick() => GardenPrestigeHudButtonExt.OnButtonClick(game, gameView, this);
    }
}
