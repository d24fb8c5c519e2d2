using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The tooltip part of a chest's info: a press opens the info that fits the chest, anchored
    /// at the tooltip (UIChestInfoTooltipExt).
    /// </summary>
    public class UIChestInfoTooltip : MonoBehaviour
    {
        public LootChest Chest { get; private set; }

        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, LootChest chest)
        {
            this.game = game;
            this.gameView = gameView;
            Chest = chest;
            OnInitialize();
        }

        public void OnInitialize() => UIChestInfoTooltipExt.OnInitialize(game, gameView, this);

        public void OnButtonClick() => UIChestInfoTooltipExt.OnButtonClick(game, gameView, this);
    }
}
