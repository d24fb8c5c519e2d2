/*
 * Fills a single tower item slot: null loot shows the bomb group instead of the loot group, and
 * isCrossed toggles the red cross. InitializePetItem picks a sack icon for big-icon grid items and
 * a chest otherwise before the shared setup. Follow makes the slot track a target transform.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class UITowerItemViewExt
    {
        public static void Initialize(BaseGame game, BaseGameView gameView, UITowerItemView itemView, LootChest loot, bool isCrossed)
        {
            itemView.LootInfo.Initialize(game, gameView, loot);

            itemView.LootGroup.SetActive(loot != null);
            itemView.BombGroup.SetActive(loot == null);
            itemView.RedCrossGroup.SetActive(isCrossed);
        }

        public static void InitializePetItem(BaseGame game, BaseGameView gameView, UITowerItemView itemView, PetTowerGridItemData data, bool isCrossed)
        {
            itemView.ChestIcon.iconType = data.HasBigIcon ? ChestIconType.Sack : ChestIconType.Chest;

            Initialize(game, gameView, itemView, data.Loot, isCrossed);
        }

        public static void Follow(BaseGame game, BaseGameView gameView, UITowerItemView itemView, Transform target)
        {
            itemView.FollowObject.target = target;
            itemView.FollowObject.enabled = true;
        }
    }
}
