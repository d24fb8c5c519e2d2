using Miraren.Numeric;
using Miraren.TravellersCafe.Core;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The tips waiting at a decor, tapped to collect.
    /// </summary>
    public class TipsButton : MonoBehaviour
    {
        public GameObject fullPanel;
        public UIChest uiTips;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, LootData.Chest tips, SkyNum maxTips)
        {
            Game = game;
            GameView = gameView;
            TipsButtonController.OnInitialize(game, gameView, this, tips, maxTips);
        }
    }
}
