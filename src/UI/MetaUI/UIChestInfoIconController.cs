/*
 * Shows or hides a UIChestInfoIcon for a chest, then finds an IChestHandler to render it. Two
 * filters can hide the whole icon: a specific-types list (event tokens also match an Event entry)
 * and a resource-only flag. The handler comes from an override component first. Failing that, a
 * loot object pool spawns it onto anchorLoot, and with no pool a child of anchorLoot supplies it.
 * The chest and options then go to the handler and to any UIChestInfo on the same object.
 */
using System;
using System.Collections.Generic;
using Miraren.Loot;
using Miraren.TravellersCafe;
using Miraren.TravellersCafe.View;
using UnityEngine;

namespace Miraren.UI.MetaUI
{
    /// <summary>
    /// 负责处理 UIChestInfoIcon 的业务逻辑
    /// </summary>
    public static class UIChestInfoIconController
    {
        public static void OnChestChanged(
            TravellersCafe.Core.CoreGame game,
            TravellersCafe.View.CoreGameView gameView, 
            UIChestInfoIcon infoIcon,
            LootData.Chest chest,
            Dictionary<string, object> options
        ) {
            if (chest == null) {
                return;
            }
            
            // With showSpecificTypesOnly set, a type missing from selectedSpecTypes hides the icon
            // and stops here.
            if (chest == null || (infoIcon.showSpecificTypesOnly && !IsHaveSpecType(infoIcon, chest.specType))) {
                infoIcon.gameObject.SetActive(false);
                return;
            }
            
            if (infoIcon.showResourceOnly && !chest.specType.IsResource()) {
                infoIcon.gameObject.SetActive(false);
                return;
            }
            
            infoIcon.gameObject.SetActive(true);
            
            IChestHandler chestHandler = null;
            // The override component's IChestHandler takes priority, so a found handler skips the
            // pool lookup below.
            if (infoIcon.chestHandlerOverride != null) {
                chestHandler = infoIcon.chestHandlerOverride.GetComponent<IChestHandler>();
            }

            if (chestHandler == null && infoIcon.anchorLoot != null) {
                var lootPool = infoIcon.lootPoolOverride;
                // The override pool is used only if it holds the chest's type. Otherwise the
                // shared small or regular pool is chosen by useSmallIcon.
                if (lootPool == null || !lootPool.IsHaveType(chest.specType)) {
                    lootPool = infoIcon.useSmallIcon ? UIData.instance?.smallLootObjectPool : UIData.instance?.lootObjectPool;
                }

                if (lootPool != null) {
                    chestHandler = lootPool.SetLootUIToAnchor(chest, infoIcon.anchorLoot);
                }
                else {
                    // With no pool available, an existing or newly added child of the anchor is
                    // asked for its handler.
                    chestHandler = infoIcon.anchorLoot.AddOrGetChild<Transform>()?.GetComponent<IChestHandler>();
                }
            }

            if (chestHandler != null) {
                chestHandler.SetChest(game, gameView, chest, options);
                
                // Only a handler that is a Component can carry a sibling UIChestInfo, which gets
                // the same chest data.
                if (chestHandler is Component) {
                    var chestInfo = (chestHandler as Component).GetComponent<UIChestInfo>();
                    chestInfo?.SetChest(game, gameView, chest, options);
                }
            }
        }

        private static bool IsHaveSpecType(UIChestInfoIcon infoIcon, SpecType specType) {
            // A null list matches nothing, so with showSpecificTypesOnly set the icon is always
            // hidden.
            if (infoIcon.selectedSpecTypes == null) {
                return false;
            }

            if (infoIcon.selectedSpecTypes.Contains(specType)) {
                return true;
            }

            // Event tokens match when the list contains the general Event type, so one entry
            // covers every token.
            return specType.IsEventToken() && infoIcon.selectedSpecTypes.Contains(SpecType.Event);
        }
    }
}
