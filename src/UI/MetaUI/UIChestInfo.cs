using System.Collections.Generic;
using Miraren.TravellersCafe;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View;
using UnityEngine;

namespace Miraren.UI.MetaUI
{
    /// <summary>
    /// A reward's info in a list (store confirm dialog, claim-all dialog): the chest goes to its icon, count and
    /// tooltip parts on this object or its children.
    /// </summary>
    public partial class UIChestInfo : MonoBehaviour, IChestHandler
    {
        public LootData.Chest Chest { get; private set; }

        public void SetChest(CoreGame game, CoreGameView gameView, LootData.Chest chest, Dictionary<string, object> options = null)
        {
            Chest = chest;
            foreach (UIChestInfoIcon icon in GetComponentsInChildren<UIChestInfoIcon>(true))
            {
                icon.SetChest(game, gameView, chest, options);
            }
            foreach (UIChestInfoCount count in GetComponentsInChildren<UIChestInfoCount>(true))
            {
                count.SetChest(game, gameView, chest, options);
            }
            foreach (UIChestInfoTooltip tooltip in GetComponentsInChildren<UIChestInfoTooltip>(true))
            {
                tooltip.SetChest(game, gameView, chest, options);
            }
        }
    }
}
