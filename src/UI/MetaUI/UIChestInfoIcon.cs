using System.Collections.Generic;
using Miraren.TravellersCafe;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View;
using UnityEngine;

namespace Miraren.UI.MetaUI
{
    /// <summary>
    /// The icon part of a chest's info: the chest's loot icon placed on anchorLoot (from
    /// lootPoolOverride, the shared loot pools, or chestHandlerOverride), optionally only for
    /// resources or for selectedSpecTypes.
    /// </summary>
    public class UIChestInfoIcon : MonoBehaviour
    {
        public UIAnchor anchorLoot;
        public GameObject chestHandlerOverride;
        public UILootObjectPool lootPoolOverride;
        public bool useSmallIcon;
        public bool showResourceOnly;
        public bool showSpecificTypesOnly;
        public List<SpecType> selectedSpecTypes;

        public void SetChest(CoreGame game, CoreGameView gameView, LootData.Chest chest, Dictionary<string, object> options = null) => UIChestInfoIconController.OnChestChanged(game, gameView, this, chest, options);
    }
}
