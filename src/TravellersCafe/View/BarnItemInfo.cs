using System;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The info panel of a barn item: its parts (icon, name, count in the barn, craft or grow time, craft cost)
    /// are children found with Find and filled from the item's data.
    /// </summary>
    public partial class BarnItemInfo : MonoBehaviour
    {
        /// <summary>
        /// Takes the shown icons off.
        /// </summary>
        public void Unload()
        {
            Find<BarnItemInfoIcon>()?.anchorIcon?.Unload();
            Find<CraftItemInfoIcon>()?.anchorIconBig?.Unload();
            BarnItemId = null;
        }

        public string BarnItemId { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, string barnItemId)
        {
            BarnItemId = barnItemId;
            BarnItemData itemData = ItemData.GetItemById(barnItemId) as BarnItemData;
            if (itemData == null)
            {
                return;
            }

            Find<BarnItemInfoIcon>()?.Show(itemData.iconPrefab);
            Find<CraftItemInfoIcon>()?.Show(itemData.iconPrefab);
            Find<BarnItemInfoName>()?.nameText?.SetText(itemData.name);
            Find<BarnItemInfoCount>()?.countText?.SetValue(game.GetBarnItemCount(barnItemId));
            if (itemData is CraftItemData craftItemData)
            {
                Find<CraftItemInfoDuration>()?.timer?.SetTimeSpan(TimeSpan.FromSeconds(craftItemData.craftSec));
                Find<CraftItemInfoCostList>()?.Show(game, gameView, craftItemData.cost);
            }
            if (itemData is GrowItemData growItemData)
            {
                Find<GrowItemInfoDuration>()?.timer?.SetTimeSpan(TimeSpan.FromSeconds(growItemData.growSec));
            }
        }

        /// <summary>
        /// The part of the panel of the given kind, or null when the panel has none.
        /// </summary>
        public T Find<T>() where T : Component
        {
            return GetComponentInChildren<T>(true);
        }
    }
}
