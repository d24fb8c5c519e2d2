using Miraren.TravellersCafe.Core;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A reward's icon and count in a list (chest-opening summary, bonus panel, store cells).
    /// </summary>
    public partial class UIChest : MonoBehaviour
    {
        public LootData.Chest Chest { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, LootData.Chest chest)
        {
            Chest = chest;
        }
    }
}
