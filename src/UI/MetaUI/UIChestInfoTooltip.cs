using System.Collections.Generic;
using Miraren.TravellersCafe;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View;
using UnityEngine;

namespace Miraren.UI.MetaUI
{
    /// <summary>
    /// The tooltip part of a chest's info: a tap on its button shows what the chest holds
    /// (UIChestInfoTooltipController).
    /// </summary>
    public class UIChestInfoTooltip : MonoBehaviour, IChestHandler
    {
        public UIButton button;
        CoreGame game;
        CoreGameView gameView;
        LootData.Chest chest;

        public void SetChest(CoreGame game, CoreGameView gameView, LootData.Chest chest, Dictionary<string, object> options = null)
        {
            this.game = game;
            this.gameView = gameView;
            this.chest = chest;
            if (button != null)
            {
                button.onClick.RemoveListener(OnButtonClick);
                button.onClick.AddListener(OnButtonClick);
            }
        }

        public void OnButtonClick() => UIChestInfoTooltipController.OnButtonClick(game, gameView, this, chest);
    }
}
