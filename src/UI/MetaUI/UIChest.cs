using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View;
using UnityEngine;

namespace Miraren.UI.MetaUI
{
    /// <summary>
    /// A reward's or cost's icon and count in a list or on a view (chest-opening summary, bonus panel, store cells, a
    /// view's cost): its chest goes to its info part, a UIChestInfo made as its child, whose icon and count show it.
    /// </summary>
    public partial class UIChest : MonoBehaviour
    {
        public LootData.Chest Chest { get; private set; }
        CoreGame game;
        CoreGameView gameView;
        UIChestInfo chestInfo;

        public void Initialize(CoreGame game, CoreGameView gameView, LootData.Chest chest)
        {
            Chest = chest;
            this.game = game;
            this.gameView = gameView;
            chestInfo ??= UIChestInfo.AddPart<UIChestInfo>(transform, "ChestInfo");
            chestInfo.SetChest(game, gameView, chest, Options);
        }
    }
}
