/*
 * Handlers that turn view requests into logic calls for the house, game and garden contexts. Each
 * overrides ExecuteInternal, casts the event data to its concrete type and forwards the fields to
 * the context, the game or an AI sub controller. ViewEventAIHandler dispatches game-context
 * events: a static table maps each event data type to a handler type, the handler is created on
 * first use and cached, and Execute raises the event data's use count while the handler runs.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Analytics;
using Miraren.Numeric;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// Handle merge board item sell request from View
    /// </summary>
    public class ViewEventMergeSellItemAIHandler : HouseViewEventAIHandler
    {
        /// <summary>
        /// Casting to the wrong data type throws InvalidCastException. The item is addressed only
        /// by its board cell (x, y).
        /// </summary>
        protected override void ExecuteInternal(AI.HouseLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventMergeSellItemData)myEventData;
            SkyDebug.Log($"[ViewEventMergeSellItemAIHandler].ExecuteInternal");
            context.game.MergeBoardSellItem(eventData.x, eventData.y);
        }
    }

    /// <summary>
    /// Handle merge board bubble unlock request from View
    /// </summary>
    public class ViewEventMergeUnlockBubbleAIHandler : HouseViewEventAIHandler
    {
        /// <summary>
        /// The cost spec comes from the view and is passed on to the context unchanged.
        /// </summary>
        protected override void ExecuteInternal(AI.HouseLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventMergeUnlockBubbleData)myEventData;
            SkyDebug.Log($"[ViewEventMergeUnlockBubbleData].ExecuteInternal");
            context.MergeBoardBubbleUnlock(eventData.x, eventData.y, eventData.costSpec);
        }
    }

    /// <summary>
    /// Handle decor catalog unlock request from View
    /// </summary>
    public class HouseViewEventHouseDecorCatalogUnlockRequestedAIHandler : HouseViewEventAIHandler
    {
        /// <summary>
        /// The catalog sub controller takes the cost and unlocks the decor template.
        /// </summary>
        protected override void ExecuteInternal(AI.HouseLogicContext context, EventData myEventData)
        {
            ViewEventHouseDecorCatalogUnlockRequestedData eventData =
                (ViewEventHouseDecorCatalogUnlockRequestedData)myEventData;
            context.Ai.GetAISubController<CatalogHouseAISubController>()
                .ConsumeCostToUnlock(eventData.decorTemplateId);
        }
    }

    /// <summary>
    /// Handle store purchase request from View
    /// </summary>
    public class HouseViewEventSkyStorePurchaseRequestedAIHandler : HouseViewEventAIHandler
    {
        protected override void ExecuteInternal(AI.HouseLogicContext context, EventData myEventData)
        {
            ViewEventSkyStorePurchaseRequestedData eventData =
                (ViewEventSkyStorePurchaseRequestedData)myEventData;
            // When store data is missing, the null-conditional makes this count as "no offer", so
            // nothing is bought and the player sees a localized critical error.
            if (context.Game.storeManager.skyStoreData?.GetOfferById(eventData.offerId) == null)
            {
                MetaManager.instance.view.GetSubView<SystemTextSubView>()
                    .ShowSystemTextCritical(ScriptLocalization.Word.Error);
                SkyDebug.LogError(
                    $"[GardenViewEventSkyStorePurchaseRequestedAIHandler].ExecuteInternal No offer found: {eventData.offerId}");
                return;
            }

            context.Ai.Purchase(eventData.offerId);
        }
    }

    /// <summary>
    /// Handle store update request from View
    /// </summary>
    public class HouseViewEventSkyStoreUpdateRequestedAIHandler : HouseViewEventAIHandler
    {
        protected override void ExecuteInternal(AI.HouseLogicContext context, EventData myEventData)
        {
            ViewEventSkyStoreUpdateRequestedData eventData =
                (ViewEventSkyStoreUpdateRequestedData)myEventData;
            // Regenerates the store through the house AI.
            context.Ai.ForceGenerateStore();
        }
    }

    /// <summary>
    /// Handle unit flip from View
    /// </summary>
    public class HouseViewEventUnitFlipRequestedAIHandler : HouseViewEventAIHandler
    {
        protected override void ExecuteInternal(AI.HouseLogicContext context, EventData myEventData)
        {
            ViewEventHouseUnitFlipRequestedData eventData = (ViewEventHouseUnitFlipRequestedData)myEventData;

            SkyDebug.Log($"[HouseViewEventUnitFlipRequestedAIHandler].ExecuteInternal");
            // A missing house or unit throws UnityException here, while the move handler only logs
            // and returns.
            House house = context.Game.houseManager.GetHouse(eventData.houseType);
            if (house == null)
            {
                throw new UnityException(
                    $"[HouseViewEventUnitFlipRequestedAIHandler].ExecuteInternal House not found[{eventData.houseType}]");
            }

            long instanceId = eventData.decorInstanceId;
            HouseUnit houseUnit = house.GetHouseUnit(instanceId);
            if (houseUnit == null)
            {
                throw new UnityException(
                    $"[HouseViewEventUnitFlipRequestedAIHandler].ExecuteInternal HouseUnit not found with instance ID [{instanceId}]");
            }

            // The checks above only confirm that the house and unit exist; the flip itself is
            // again addressed by house type and instance id.
            context.FlipHouseUnit(eventData.houseType, eventData.decorInstanceId);
        }
    }

    /// <summary>
    /// Handle unit create from View
    /// </summary>
    public class HouseViewEventUnitCreateRequestedAIHandler : HouseViewEventAIHandler
    {
        protected override void ExecuteInternal(AI.HouseLogicContext context, EventData myEventData)
        {
            ViewEventHouseUnitInstanceCreateRequestedData eventData =
                (ViewEventHouseUnitInstanceCreateRequestedData)myEventData;

            SkyDebug.Log($"[HouseViewEventUnitCreateRequestedAIHandler].ExecuteInternal");
            // A null template also fails the pattern test below, so an unknown id throws the same
            // exception as a non-pet unit.
            UnitTemplate unit = UnitTemplate.GetUnitById(eventData.templateId);
            if (unit is PetUnitTemplate)
            {
                context.Ai.PlacePetFromInventory(eventData.houseType, eventData.templateId, eventData.pos,
                    eventData.scale);
            }
            else
            {
                throw new UnityException(
                    $"[HouseViewEventUnitCreateRequestedAIHandler].ExecuteInternal Does not support non-pet units");
            }
        }
    }

    /// <summary>
    /// Handle unit remove from View
    /// </summary>
    public class HouseViewEventUnitRemoveRequestedAIHandler : HouseViewEventAIHandler
    {
        protected override void ExecuteInternal(AI.HouseLogicContext context, EventData myEventData)
        {
            ViewEventHouseUnitInstanceRemoveRequestedData eventData =
                (ViewEventHouseUnitInstanceRemoveRequestedData)myEventData;

            SkyDebug.Log($"[HouseViewEventUnitRemoveRequestedAIHandler].ExecuteInternal");
            House house = context.Game.houseManager.GetHouse(eventData.houseType);
            if (house == null)
            {
                throw new UnityException(
                    $"[HouseViewEventUnitRemoveRequestedAIHandler].ExecuteInternal House not found[{eventData.houseType}]");
            }

            long instanceId = eventData.instanceId;
            HouseUnit houseUnit = house.GetHouseUnit(instanceId);
            if (houseUnit == null)
            {
                throw new UnityException(
                    $"[HouseViewEventUnitRemoveRequestedAIHandler].ExecuteInternal HouseUnit not found with instance ID [{instanceId}]");
            }

            // Only units with a pet can be removed; any other unit throws.
            if (houseUnit.pet != null)
            {
                context.Ai.RemoveHousePet(eventData.houseType, eventData.instanceId);
            }
            else
            {
                throw new UnityException(
                    $"[HouseViewEventUnitRemoveRequestedAIHandler].ExecuteInternal Does not support non-pet units");
            }
        }
    }

    /// <summary>
    /// Handle unit move from View
    /// </summary>
    public class HouseViewEventUnitMoveRequestedAIHandler : HouseViewEventAIHandler
    {
        protected override void ExecuteInternal(AI.HouseLogicContext context, EventData myEventData)
        {
            ViewEventHouseUnitMoveRequestedData eventData = (ViewEventHouseUnitMoveRequestedData)myEventData;

            SkyDebug.Log($"[HouseViewEventUnitMoveRequestedAIHandler].ExecuteInternal");
            House house = context.Game.houseManager.GetHouse(eventData.houseType);
            if (house == null)
            {
                SkyDebug.LogError($"[HouseViewEventUnitMoveRequestedAIHandler].ExecuteInternal House not found");
                return;
            }

            // A missing unit ends the request quietly, without a log.
            HouseUnit houseUnit = house.GetHouseUnit(eventData.houseUnitInstanceId);
            if (houseUnit == null)
            {
                return;
            }

            // The game-side unit is found through the house unit's template id, then fetched by
            // the id that returns; if none exists, nothing moves.
            long unitId = house.unitsManager.GetByTemplateId(houseUnit.templateId);
            Unit unit = house.unitsManager.Get(unitId);
            if (unit == null)
            {
                return;
            }

            // The move carries the target position and the facing from the view.
            context.Game.UnitMove(unit, eventData.houseType, eventData.pos, eventData.isFaceRight);
        }
    }
}

namespace Miraren.AdorableGarden.EventsData
{
    public class ViewEventItemPressedAIHandler : ViewEventAIHandler
    {
        protected override void ExecuteInternal(AI.GameLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventItemPressedData)myEventData;
            var game = context.game;
            SkyDebug.Log($"[CoreGameAI].OnViewItemPressed itemInstanceId: ${eventData.itemInstanceId}");

            var item = game.itemsManager.Get(eventData.itemInstanceId);

            if (item == null)
            {
                SkyDebug.LogWarning("[CoreGameAI].OnViewItemPressed could not find item: " +
                                    eventData.itemInstanceId);
                return;
            }

            // The pressed item stands for its whole group: see PickUpItem.
            PickUpItem(item, context);
        }

        /// <summary>
        /// Picks up an item together with every item that shares its group id, and grants one loot
        /// chest whose drop count adds up the group's chests of the same spec type. Example: group
        /// chests of type A with 2 and 3 and type B with 5, and a pressed item with an A chest,
        /// give one A chest with dropCount 5; the B item is still removed.
        /// </summary>
        public static void PickUpItem(Item item, AI.GameLogicContext context)
        {
            var itemsOfGroup = new List<Model.Item>();

            bool hasGroup = !string.IsNullOrEmpty(item.groupId);
            if (!hasGroup)
            {
                itemsOfGroup.Add(item);
            }
            else
            {
                // The manager's list replaces the single-item list, so the pressed item is counted
                // only if that list contains it.
                itemsOfGroup = context.game.itemsManager.GetItemsByGroupId(item.groupId);
            }

            IdleNum dropCount = IdleNum.zero;
            for (int i = 0; i < itemsOfGroup.Count; i++)
            {
                var currentItem = itemsOfGroup[i];
                // If the pressed item has no chest, every entry is skipped, so no loot is granted,
                // but the items are still removed below.
                if (currentItem.chest == null || item.chest == null)
                    continue;
                if (currentItem.chest.specType == item.chest.specType)
                    dropCount += currentItem.chest.dropCount;
            }

            if (item.chest != null)
            {
                // Copies the pressed item's chest and overrides only its drop count with the group
                // total.
                var group = new LootChest(item.chest);
                group.dropCount = dropCount;

                context.game.GrantLoot(group, AnalyticsSource.Item);
            }

            // Every item in the group is removed, including ones with another chest type or no
            // chest.
            foreach (var removeItem in itemsOfGroup)
            {
                context.game.itemsManager.RemoveItem(removeItem.instanceId);
            }

            // Sent only when there are subscribers, with the removed items as an array.
            context.game.ModelEventItemsPickedUp?.Invoke(EventDataPool.instance.GetModelEventItemsPickedUpData(
                itemsOfGroup.ToArray()));
        }
    }

    /// <summary>
    /// Event from view when a Mama Bear reward is selected 
    /// </summary>
    public class ViewEventMamaBearRewardSelectedAIHandler : ViewEventAIHandler
    {
        protected override void ExecuteInternal(AI.GameLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventMamaBearRewardSelectedData)myEventData;
            SkyDebug.Log($"[ViewEventMamaBearRewardSelectedAIHandler] ExecuteInternal: " +
                         $"Selected {eventData.selectIndex}");

            // The work happens in the callback. On an error the text is shown and the bear's state
            // is left unchanged.
            context.ai.GetAISubController<MamaBearAISubController>()
                .ClaimMamaBearReward(eventData.selectIndex, (err, rewards) =>
                {
                    if (!string.IsNullOrEmpty(err))
                    {
                        MetaManager.instance.view.GetSubView<SystemTextSubView>()
                            .ShowSystemTextCritical(err);
                        return;
                    }

                    Unit mamaBear = context.game.unitsManager.Get(eventData.unitInstanceId);
                    // Marking the reward state completed is the only change made here; if the unit
                    // is in another state, only a warning is logged.
                    if (mamaBear.unitState is UnitStateMamaBearReward mamaBearRewardState)
                    {
                        mamaBearRewardState.isCompleted = true;
                    }
                    else
                    {
                        SkyDebug.LogWarning(
                            $"[ViewEventMamaBearRewardSelectedAIHandler].ExecuteInternal: Mama Bear is not in reward state!");
                    }
                });
        }
    }


    public class GardenViewEventManualPerkPurchaseRequestedAIHandler : GardenViewEventAIHandler
    {
        protected override void ExecuteInternal(AI.GardenLogicContext context, EventData myEventData)
        {
            ViewEventManualPerkPurchaseRequestedData eventData =
                (ViewEventManualPerkPurchaseRequestedData)myEventData;

            // The floor sub controller handles the purchase of the perk named in the event.
            context.Ai.GetAISubController<FloorAISubController>()
                .PurchasePerkManual(eventData.perk);
        }
    }

    /// <summary>
    /// Event from view to request ad to boost
    /// </summary>
    public class GardenViewEventWatchAdBoostRequestedAIHandler : GardenViewEventAIHandler
    {
        protected override void ExecuteInternal(AI.GardenLogicContext context, EventData myEventData)
        {
            ViewEventWatchAdBoostRequestedData eventData =
                (ViewEventWatchAdBoostRequestedData)myEventData;

            // The garden context runs the ad. The callback shows a fixed English message for
            // success or for no ad being available.
            context.WatchAdToBoost((isSuccess) =>
            {
                SystemTextSubView systemTextSubView = MetaManager.instance.view.GetSubView<SystemTextSubView>();
                if (!isSuccess)
                {
                    systemTextSubView.ShowSystemText("No available ads");
                }
                else
                {
                    systemTextSubView.ShowSystemText("Success!");
                }
            });
        }
    }

    /// <summary>
    /// Event from view when a perk is selected 
    /// </summary>
    public class ViewEventPerkSelectedAIHandler : ViewEventAIHandler
    {
        protected override void ExecuteInternal(AI.GameLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventPerkSelectedData)myEventData;
            // Passes both the perk id and its index in the offered choice.
            context.ai.GetAISubController<PerksAISubController>()
                .ConfirmGardenPerkSelection(eventData.perkId, eventData.perkIndex);
        }
    }

    /// <summary>
    /// Event from view to unlock a perk
    /// </summary>
    public class ViewEventPerkUnlockRequestedAIHandler : ViewEventAIHandler
    {
        protected override void ExecuteInternal(AI.GameLogicContext context, EventData myEventData)
        {
            ViewEventPerkUnlockRequestedData eventData = (ViewEventPerkUnlockRequestedData)myEventData;
            // The perks sub controller takes the cost and unlocks the perk.
            context.ai.GetAISubController<PerksAISubController>().ConsumeCostToUnlockGardenPerk(eventData.perkId);
        }
    }


    /// <summary>
    /// Event from view to request ad to boost
    /// </summary>
    public class ViewEventWatchAdBoostRequestedAIHandler : ViewEventAIHandler
    {
        protected override void ExecuteInternal(AI.GameLogicContext context, EventData myEventData)
        {
            ViewEventWatchAdBoostRequestedData eventData =
                (ViewEventWatchAdBoostRequestedData)myEventData;

            // Same flow as the garden version, but through the perks sub controller of the game
            // context.
            context.ai.GetAISubController<PerksAISubController>().WatchAdToBoost((isSuccess) =>
            {
                SystemTextSubView systemTextSubView = MetaManager.instance.view.GetSubView<SystemTextSubView>();
                if (!isSuccess)
                {
                    systemTextSubView.ShowSystemText("No available ads");
                }
                else
                {
                    systemTextSubView.ShowSystemText("Success!");
                }
            });
        }
    }
}

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// Dispatcher for game-context view events. Dispatch uses only the static tables below, so a
    /// new handler needs an entry in dataTypeToHandlerType.
    /// </summary>
    public abstract class ViewEventAIHandler : EventHandler
    {
        public static ViewEventAIHandler GetViewEventAIHandler(EventData eventData)
        {
            Type handlerType = null;
            // The key is the exact runtime type, so a class derived from a listed data type isn't
            // matched and throws.
            Type eventDataType = eventData.GetType();
            if (dataTypeToHandlerType.ContainsKey(eventDataType))
            {
                handlerType = dataTypeToHandlerType[eventDataType];
            }
            else
            {
                throw new UnityException($"Unsupported eventData Type: {eventData.GetType()}");
            }

            // Each handler type is created once and cached, so one instance serves every event of
            // that type and any field set on a handler carries over between events.
            if (!typeToHandler.ContainsKey(handlerType))
            {
                ViewEventAIHandler handler = Activator.CreateInstance(handlerType) as ViewEventAIHandler;
                typeToHandler.Add(handlerType, handler);
            }

            return typeToHandler[handlerType];
        }

        public static void GetAndExecute(AI.GameLogicContext context, EventData eventData)
        {
            // Looks up the handler and runs it through Execute so that the use count is kept.
            GetViewEventAIHandler(eventData).Execute(context, eventData);
        }

        /// <summary>
        /// Whether the table below lists the event data type.
        /// </summary>
        public static bool IsHandled(Type eventDataType)
        {
            return dataTypeToHandlerType.ContainsKey(eventDataType);
        }

        public void Execute(AI.GameLogicContext context, EventData eventData)
        {
            // The use count is raised only while ExecuteInternal runs.
            eventData.IncUseCount();
            ExecuteInternal(context, eventData);
            eventData.DecUseCount();
        }

        /// <summary>
        /// The base does nothing, so a subclass without an override handles its events silently.
        /// </summary>
        protected virtual void ExecuteInternal(AI.GameLogicContext context, EventData eventData)
        {
        }

        private static Dictionary<Type, ViewEventAIHandler> typeToHandler =
            new Dictionary<Type, ViewEventAIHandler>();

        /// <summary>
        /// Seven entries, each keyed by the concrete event data class, as read by
        /// GetViewEventAIHandler.
        /// </summary>
        private static Dictionary<Type, Type> dataTypeToHandlerType = new Dictionary<Type, Type>()
        {
            {
                typeof(ViewEventItemPressedData),
                typeof(ViewEventItemPressedAIHandler)
            },
            {
                typeof(ViewEventCropUnlockRequestedData),
                typeof(ViewEventCropUnlockRequestedAIHandler)
            },
            {
                typeof(ViewEventCropLevelUpRequestedData),
                typeof(ViewEventCropLevelUpRequestedAIHandler)
            },
            {
                typeof(ViewEventPerkUnlockRequestedData),
                typeof(ViewEventPerkUnlockRequestedAIHandler)
            },
            {
                typeof(ViewEventWatchAdBoostRequestedData),
                typeof(ViewEventWatchAdBoostRequestedAIHandler)
            },
            {
                typeof(ViewEventPerkSelectedData),
                typeof(ViewEventPerkSelectedAIHandler)
            },
            {
                typeof(ViewEventMamaBearRewardSelectedData),
                typeof(ViewEventMamaBearRewardSelectedAIHandler)
            }
        };
    }
}
