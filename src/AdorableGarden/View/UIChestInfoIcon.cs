using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The icon part of a chest's info: anchorIcon shows the chest's icon of iconType.
    /// </summary>
    public class UIChestInfoIcon : MonoBehaviour
    {
        public UIAnchor anchorIcon;
        public ChestIconType iconType;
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

        public void OnInitialize() => UIChestInfoIconExt.OnInitialize(game, gameView, this);
    }
}
