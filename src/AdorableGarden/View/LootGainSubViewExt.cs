/*
 * Keeps a registry of loot fly-up receivers keyed by loot type and decides where flying loot goes.
 * Receivers register and unregister themselves, and lookups return the highest-priority receiver
 * for a type, optionally preferring one from the game view's resource bar. The FlyUp methods
 * resolve a receiver and a parent and then hand off to the fly-up sender, while FlyUpLootLabel
 * places a pooled floating label instead.
 */
using System.Collections.Generic;
using System.Linq;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.Numeric;
using Miraren.UI;
using Miraren.Util;
using UnityEngine;
using Camera = UnityEngine.Camera;

namespace Miraren.AdorableGarden.View
{
    public static class LootGainSubViewExt
    {
        public static void OnInitialize(this LootGainSubView lootGainSubView)
        {
        }

        public static void RegisterFlyUpReceiver(this LootGainSubView lootGainSubView, LootFlyUpReceiver receiver) {
            if (receiver == null) return;
            List<LootFlyUpReceiver> receiversList = null;
            // A list is created on first use for each type, and a receiver already in the list is
            // not added twice.
            if (lootGainSubView.FlyUpReceivers.TryGetValue(receiver.specType, out receiversList) == false) {
                receiversList = new List<LootFlyUpReceiver>();
                lootGainSubView.FlyUpReceivers[receiver.specType] = receiversList;
            }
            if (receiversList.Contains(receiver) == false) {
                receiversList.Add(receiver);
            }
        }
        
        public static void UnregisterFlyUpReceiver(this LootGainSubView lootGainSubView, LootFlyUpReceiver receiver) {
            if (receiver == null) return;
            List<LootFlyUpReceiver> receiversList = null;
            if (lootGainSubView.FlyUpReceivers.TryGetValue(receiver.specType, out receiversList) &&
                receiversList != null) {
                // An emptied list stays in the dictionary; GetFlyUpReceiver then finds no non-null
                // entry and returns null.
                receiversList.Remove(receiver);
            }
        }

        public static bool IsSupportFlyUp(this LootGainSubView lootGainSubView, SpecType specType) {
            // True only when at least one non-null receiver is registered for the type, so an
            // explicit receiver passed to the FlyUp methods does not by itself enable fly-up.
            return lootGainSubView.GetFlyUpReceiver(specType) != null;
        }

        public static LootFlyUpReceiver GetFlyUpReceiver(this LootGainSubView lootGainSubView, SpecType specType) {
            if (lootGainSubView.FlyUpReceivers == null || lootGainSubView.FlyUpReceivers.ContainsKey(specType) == false) {
                return null;
            }
            
            var receiversList = lootGainSubView.FlyUpReceivers[specType];
            LootFlyUpReceiver highPriorityReceiver = null;
            // Scanning from the end with a strict greater-than lets the most recently added
            // receiver win ties: with A and then B registered at equal priority, B is returned.
            // Null entries are skipped, and an all-null list gives null.
            for (var i = receiversList.Count - 1; i >= 0; --i) {
                var receiver = receiversList[i];
                if (receiver == null) continue;
                if (highPriorityReceiver == null || receiver.priority > highPriorityReceiver.priority) {
                    highPriorityReceiver = receiver;
                }
            }

            return highPriorityReceiver;
        }

        public static LootFlyUpReceiver GetFlyUpReceiverWithGameView(this LootGainSubView lootGainSubView, 
            BaseGameView gameView, SpecType specType) {

            if (lootGainSubView.IsSupportFlyUp(specType) == false) {
                return null;
            }
            // The resource bar's own receiver for the type is preferred over the registered one.
            var viewReceiver = gameView
                ?.GetSubView<ResourcesSubView>()
                ?.GetLootFlyUpReceiver(specType);
            if (viewReceiver != null) {
                return viewReceiver;
            }
            
            var lootGainReceiver = lootGainSubView.GetFlyUpReceiver(specType);
            if (lootGainReceiver != null) {
                return lootGainReceiver;
            }

            var resView = gameView
                ?.GetSubView<ResourcesSubView>()
                ?.AddOrGetHiddenResourceView(specType);
            return resView?.lootFlyUpReceiver;
        }

        public static void FlyUpLootByChest(this LootGainSubView lootGainSubView, BaseGame game, BaseGameView gameView,  
            LootChest chest, Vector2 fromScreenPos, LootFlyUpReceiver receiver, Transform parent, bool isAttachToGameView) {

            if (chest == null || lootGainSubView.flyUpSender == null) {
                return;
            }
            // An explicit receiver always wins; otherwise one is looked up through the game view
            // or the registry. A null result reaches SendLootByChest, which then returns without
            // sending.
            var useReceiver = receiver;
            if (receiver == null) {
                if (isAttachToGameView) {
                    useReceiver = lootGainSubView.GetFlyUpReceiverWithGameView(gameView, chest.specType);;
                }
                else {
                     useReceiver = lootGainSubView.GetFlyUpReceiver(chest.specType);
                }
            }
            if (lootGainSubView.IsSupportFlyUp(chest.specType) == false) {
                SkyDebug.LogWarning($"[LootGainSubViewExt].FlyUpLootByChestAndParent Does not support fly up: {chest.specType}");
                return;
            }
            var usedParent = parent;
            // Attaching to the game view replaces any given parent with its loot UI parent. With
            // no game view this is null, and the sender falls back to its own canvas.
            if (isAttachToGameView) {
                usedParent = gameView?.lootGainUiParent;
            }
            lootGainSubView.flyUpSender.SendLootByChest(game, gameView, chest, fromScreenPos, useReceiver, usedParent);
        }
        
        public static void FlyUpLootBySpecType(this LootGainSubView lootGainSubView, BaseGame game, BaseGameView gameView,  
            SpecType specType, IdleNum dropCount, Vector2 fromScreenPos, LootFlyUpReceiver receiver, Transform parent, bool isAttachToGameView) {
            
            if (lootGainSubView.flyUpSender == null) {
                return;
            }
            var useReceiver = receiver;
            if (receiver == null) {
                if (isAttachToGameView) {
                    useReceiver = lootGainSubView.GetFlyUpReceiverWithGameView(gameView, specType);;
                }
                else {
                    useReceiver = lootGainSubView.GetFlyUpReceiver(specType);
                }
            }
            // Unlike the chest path, a missing receiver returns here before the support check, so
            // no warning is logged.
            if (useReceiver == null) {
                return;
            }
            
            if (lootGainSubView.IsSupportFlyUp(specType) == false) {
                SkyDebug.LogWarning($"[LootGainSubView].FlyUpLoot Does not support fly up: {specType}");
                return;
            }
            
            var usedParent = parent;
            if (isAttachToGameView) {
                usedParent = gameView?.lootGainUiParent;
            }
            lootGainSubView.flyUpSender.SendLoot(specType, dropCount, fromScreenPos, useReceiver, usedParent);
        }

        public static void FlyUpLootLabel(this LootGainSubView lootGainSubView, BaseGame game, BaseGameView gameView, 
            LootChest loot, Vector2 fromScreenPos, RectTransform parentOverride = null) {

            if (gameView?.GetSubView<ResourcesSubView>() == null || 
                lootGainSubView.flyingLootLabelPool == null || lootGainSubView.flyingLootLabelCanvas == null) {
                return;
            }

            // The start point is converted with the camera of the canvas the label will live on:
            // the override's canvas if given, otherwise the label canvas.
            var fromWorldPos = (Vector2)(parentOverride == null ? lootGainSubView.flyingLootLabelCanvas.worldCamera : 
                                                parentOverride.GetCanvas().worldCamera).ScreenToWorldPoint(fromScreenPos);
            
            var usedParent = parentOverride ?? lootGainSubView.flyingLootLabelCanvas.transform;
            var flyingLootLabelView = lootGainSubView.flyingLootLabelPool.Get<FlyingLootLabelView>();
            // With worldPositionStays false the label takes the parent's space, and Initialize
            // receives the world start point.
            flyingLootLabelView.transform.SetParent(usedParent, false);
            flyingLootLabelView.Initialize(game, gameView, fromWorldPos, loot);
        }
    }
}
