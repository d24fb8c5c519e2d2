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
            foreach (UIChestInfoIcon icon in GetParts<UIChestInfoIcon>())
            {
                icon.SetChest(game, gameView, chest, options);
            }
            foreach (UIChestInfoCount count in GetParts<UIChestInfoCount>())
            {
                count.SetChest(game, gameView, chest, options);
            }
            foreach (UIChestInfoTooltip tooltip in GetParts<UIChestInfoTooltip>())
            {
                tooltip.SetChest(game, gameView, chest, options);
            }
        }

        /// <summary>
        /// Its parts of kind T; those under a chest info nested in it (an ad cost's ticket count ...) are that one's.
        /// </summary>
        T[] GetParts<T>() where T : Component
        {
            return System.Array.FindAll(GetComponentsInChildren<T>(true), part => part.GetComponentInParent<UIChestInfo>(true) == this);
        }
    }
}
