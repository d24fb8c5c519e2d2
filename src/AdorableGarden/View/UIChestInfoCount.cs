using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The count part of a chest's info: countText shows the chest's drop count.
    /// </summary>
    public class UIChestInfoCount : MonoBehaviour
    {
        public TMP_Text countText;
        public LootChest Chest { get; private set; }

        public void Initialize(BaseGame game, BaseGameView gameView, LootChest chest)
        {
            Chest = chest;
            countText?.SetText(chest == null ? string.Empty : chest.dropCount.ToString(), true);
        }
    }
}
