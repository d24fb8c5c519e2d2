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

        public System.Action onClick;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }
        public DecorView DecorView { get; private set; }
        /// <summary>
        /// How much more than the tips shown collecting gives.
        /// </summary>
        public SkyNum CollectMultiplier { get; private set; } = (SkyNum)1;

        void Awake()
        {
            BlankPrefabParts.Add(this);
            GetComponent<UnityEngine.UI.Button>()?.onClick.AddListener(OnButtonClick);
        }

        /// <summary>
        /// The tips waiting at a decor, full once they reach the tip jar's size.
        /// </summary>
        public void Initialize(CoreGame game, CoreGameView gameView, DecorView decorView, LootData.Chest tips, SkyNum collectMultiplier)
        {
            DecorView = decorView;
            CollectMultiplier = collectMultiplier;
            Initialize(game, gameView, tips, game.CountPerkValue(SpecType.PerkMaxTips));
        }

        public void OnButtonClick()
        {
            onClick?.Invoke();
        }

        public void Initialize(CoreGame game, CoreGameView gameView, LootData.Chest tips, SkyNum maxTips)
        {
            Game = game;
            GameView = gameView;
            TipsButtonController.OnInitialize(game, gameView, this, tips, maxTips);
        }
    }
}
