using Miraren.Numeric;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.UI.MetaUI;
using Miraren.Util;
using UnityEngine.UI;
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
