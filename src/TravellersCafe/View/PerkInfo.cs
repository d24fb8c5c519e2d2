/*
 * Shows a perk reward chest: SetChest stores the chest and, unless it is null, writes the spec
 * type's name and the drop count into the two texts.
 */
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using TMPro;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A perk reward: which perk and by how much it raises its value.
    /// </summary>
    public class PerkInfo : MonoBehaviour, IChestHandler
    {
        public TMP_Text nameText;
        public TMP_Text valueText;

        public LootData.Chest Chest { get; private set; }

        public void SetChest(CoreGame game, CoreGameView gameView, LootData.Chest chest, Dictionary<string, object> options)
        {
            Chest = chest;
            // A null chest is still stored as Chest but leaves both texts as they were.
            if (chest == null)
            {
                return;
            }
            nameText?.SetText(SpecTypeExtensions.ToNameString(chest.specType));
            // A dropCount of 3 shows as "+3".
            valueText?.SetText("+" + chest.dropCount);
        }
    }
}
