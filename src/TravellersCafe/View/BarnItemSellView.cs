/*
 * The sell panel for one barn item keeps the chosen item, how many are to be sold, the most that
 * may be sold and the resulting price. The minus, plus and sell buttons forward to
 * BarnItemSellViewController, which changes CurSellCount and CurSellPrice. Initialize receives the
 * item id and a target RectTransform, which the controller uses to fill and place the panel.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Sells some of a barn item: how many, for how much.
    /// </summary>
    public partial class BarnItemSellView : MonoBehaviour
    {
        public UIAnchor anchorIcon;
        public UITextInt countText;
        public UIButton minusButton;
        public TMP_Text nameText;
        public Transform panelTrans;
        public UIWidget panelWidget;
        public UIButton plusButton;
        public UIChest uiSellPrice;

        public BarnItemData BarnItem { get; set; }
        /// <summary>
        /// The amount the minus and plus buttons change; the controller holds it within
        /// MaxSellCount.
        /// </summary>
        public int CurSellCount { get; set; }
        public LootData.Chest CurSellPrice { get; set; }
        public int MaxSellCount { get; set; }

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        /// <summary>
        /// Game and GameView must be stored before the controller runs, because the button handlers
        /// forward them.
        /// </summary>
        public void Initialize(CoreGame game, CoreGameView gameView, string barnItemId, RectTransform targetTrans)
        {
            Game = game;
            GameView = gameView;
            BarnItemSellViewController.OnInitialize(game, gameView, this, barnItemId, targetTrans);
        }

        public void OnMinusButtonClick() => BarnItemSellViewController.OnMinusButtonClick(Game, GameView, this);
        public void OnPlusButtonClick() => BarnItemSellViewController.OnPlusButtonClick(Game, GameView, this);
        public void OnSellButtonClick() => BarnItemSellViewController.OnSellButtonClick(Game, GameView, this);
    }
}
