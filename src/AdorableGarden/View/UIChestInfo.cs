using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Shows one chest (a reward or a price): the chest it was last given until unloaded.
    /// </summary>
    public class UIChestInfo : MonoBehaviour
    {
        public LootChest Chest { get; private set; }

        public void Initialize(BaseGame game, BaseGameView gameView, LootChest chest)
        {
            Chest = chest;
        }

        public void Unload()
        {
            Chest = null;
        }
    }
}
