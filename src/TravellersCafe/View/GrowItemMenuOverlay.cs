using Miraren.TravellersCafe.Core;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The seed menu of a sanctuary pot: the seeds as a list, the chosen one's info and the grow button.
    /// </summary>
    public partial class GrowItemMenuOverlay : UIOverlay
    {
        /// <summary>
        /// The seed last chosen, for the next time a pot's menu opens.
        /// </summary>
        public static string LastSelectedItemId { get; set; }

        public TMP_Text decorSlotNameText;
        public BarnItemInfo itemInfo;
        public Animator itemInfoAnim;
        public BarnItemMenuScroller scroller;
        public UIObjectPool unlockReqPool;

        public string DecorSlotId { get; set; }
        public string SelectedItemId { get; set; }

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, string decorSlotId, string selectedItemId)
        {
            Game = game;
            GameView = gameView;
            DecorSlotId = decorSlotId;
            GrowItemMenuOverlayController.OnInitialize(game, gameView, this, decorSlotId, selectedItemId);
        }

        public void OnGrowItemClicked(string growItemId) => GrowItemMenuOverlayController.OnGrowItemClicked(Game, GameView, this, growItemId);
        public void OnGrowButtonClick() => GrowItemMenuOverlayController.OnGrowButtonClick(Game, GameView, this);
    }
}
