using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.UI;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Lists the items a craft or planting is missing and offers to refill them for a cost.
    /// </summary>
    public partial class SanctuaryMissingIngredientsDialog : UIOverlay
    {
        public UIObjectPool itemPool;
        public UIChest uiRefillCost;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        /// <summary>
        /// A blank prefab has no parts: they are made here.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
        }

        public void Initialize(CoreGame game, CoreGameView gameView, MissingItemResult missingItemResult)
        {
            Game = game;
            GameView = gameView;
            refillButton.onClick.RemoveAllListeners();
            refillButton.onClick.AddListener(() => OnRefillButtonClick(missingItemResult));
            SanctuaryMissingIngredientsDialogController.OnInitialize(game, gameView, this, missingItemResult);
        }

        public void OnRefillButtonClick(MissingItemResult missingItemResult) => SanctuaryMissingIngredientsDialogController.OnRefillButtonClick(Game, GameView, this, missingItemResult);
    }
}
