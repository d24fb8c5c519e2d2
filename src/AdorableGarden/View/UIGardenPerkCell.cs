/*
 * Grid cell for one AutoUpgradeOption. It stores the game, the view and the perk, and
 * UIGardenPerkCellExt fills in the visuals and the alert.
 */
using System;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using TMPro;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One manual perk in the perks grid: icon, name, description and a buy button whose tap runs
    /// onBuyRequested.
    /// </summary>
    public partial class UIGardenPerkCell : EnhancedGridCell
    {
        public UIAnchor anchorIcon;
        public TMP_Text nameText;
        public TMP_Text descText;
        public UICostButton buyButton;
        public UIAnchor anchorAlert;
        public AutoUpgradeOption Perk;
        public Action onBuyRequested;
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, AutoUpgradeOption perk)
        {
            this.game = game;
            this.gameView = gameView;
            Perk = perk;
            // A tap reaches OnBuyButtonClick, which only raises onBuyRequested, so the cell itself
            // never buys anything; if onBuyRequested is null, the tap does nothing.
            buyButton.onClick = OnBuyButtonClick;
            UIGardenPerkCellExt.Initialize(game, gameView, this, perk);
        }

        public void UpdateAlert() => UIGardenPerkCellExt.UpdateAlert(game, gameView, this);

        public void OnBuyButtonClick()
        {
            onBuyRequested?.Invoke();
        }
    }
}
