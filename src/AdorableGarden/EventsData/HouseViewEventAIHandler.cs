/*
 * Routes each view event to the AI handler for its data type. A static table maps every supported
 * event data class to a handler subclass. GetViewEventAIHandler looks up the handler type for the
 * event's runtime type, creates one instance of it on first use and caches it, so later events of
 * that type share the same handler. GetAndExecute does the lookup and then calls Execute. Execute
 * raises the event data's use count, runs the subclass's ExecuteInternal override, and then lowers
 * the count. Each subclass casts the event data to its own data type.
 */
using System;
using System.Collections.Generic;
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData;

/// <summary>
/// Base for every handler in the dispatch table; subclasses supply behaviour only by overriding
/// ExecuteInternal.
/// </summary>
public abstract class HouseViewEventAIHandler : EventHandler
{
	/// <summary>
	/// Cache of handler instances keyed by handler type, not by data type; two data types mapped to
	/// the same handler class would share one instance.
	/// </summary>
	private static Dictionary<Type, HouseViewEventAIHandler> typeToHandler = new Dictionary<Type, HouseViewEventAIHandler>();

	/// <summary>
	/// Dispatch table from event data type to handler type. Matching uses the exact runtime type,
	/// so a subclass of a listed data type is not found here and must get its own entry.
	/// </summary>
	private static Dictionary<Type, Type> dataTypeToHandlerType = new Dictionary<Type, Type>
	{
		{
			typeof(ViewEventHouseChosenData),
			typeof(HouseViewEventHouseChosenAIHandler)
		},
		{
			typeof(ViewEventHouseDecorUnlockRequestedData),
			typeof(HouseViewEventHouseDecorUnlockRequestedAIHandler)
		},
		{
			typeof(ViewEventHouseRequestCompletedData),
			typeof(HouseViewEventHouseRequestCompletedAIHandler)
		},
		{
			typeof(ViewEventHouseDecorInstanceCreateRequestedData),
			typeof(HouseViewEventDecorCreateRequestedAIHandler)
		},
		{
			typeof(ViewEventHouseDecorInstanceMoveRequestedData),
			typeof(HouseViewEventDecorMoveRequestedAIHandler)
		},
		{
			typeof(ViewEventHouseDecorInstanceRemoveRequestedData),
			typeof(HouseViewEventDecorRemoveRequestedAIHandler)
		},
		{
			typeof(ViewEventHouseDecorFlipRequestedData),
			typeof(HouseViewEventDecorFlipRequestedAIHandler)
		},
		{
			typeof(ViewEventHouseUnitFlipRequestedData),
			typeof(HouseViewEventUnitFlipRequestedAIHandler)
		},
		{
			typeof(ViewEventHouseDecorInstanceRemoveAllRequestedData),
			typeof(HouseViewEventDecorRemoveAllRequestedAIHandler)
		},
		{
			typeof(ViewEventHouseDecorSortingChangeRequestedData),
			typeof(HouseViewEventHouseDecorSortingChangeRequestedAIHandler)
		},
		{
			typeof(ViewEventHouseUnitMoveRequestedData),
			typeof(HouseViewEventUnitMoveRequestedAIHandler)
		},
		{
			typeof(ViewEventHouseViewCreatedData),
			typeof(HouseViewEventHouseViewCreatedAIHandler)
		},
		{
			typeof(ViewEventHouseViewRemovedData),
			typeof(HouseViewEventHouseViewRemovedAIHandler)
		},
		{
			typeof(ViewEventHouseDecorPreviewCreateRequestedData),
			typeof(HouseViewEventDecorPreviewCreateRequestedAIHandler)
		},
		{
			typeof(ViewEventHouseDecorPreviewRemoveRequestedData),
			typeof(HouseViewEventDecorPreviewRemoveRequestedAIHandler)
		},
		{
			typeof(ViewEventHouseUnitInstanceCreateRequestedData),
			typeof(HouseViewEventUnitCreateRequestedAIHandler)
		},
		{
			typeof(ViewEventHouseUnitInstanceRemoveRequestedData),
			typeof(HouseViewEventUnitRemoveRequestedAIHandler)
		},
		{
			typeof(ViewEventDecorShopPreviewRequestedData),
			typeof(HouseViewEventDecorShopPreviewRequestedAIHandler)
		},
		{
			typeof(ViewEventDecorShopPurchaseConfirmedData),
			typeof(HouseViewEventDecorShopPurchaseConfirmedAIHandler)
		},
		{
			typeof(ViewEventDecorShopOverlayOpenData),
			typeof(HouseViewEventDecorShopOverlayOpenAIHandler)
		},
		{
			typeof(ViewEventSkyStoreUpdateRequestedData),
			typeof(HouseViewEventSkyStoreUpdateRequestedAIHandler)
		},
		{
			typeof(ViewEventSkyStorePurchaseRequestedData),
			typeof(HouseViewEventSkyStorePurchaseRequestedAIHandler)
		},
		{
			typeof(ViewEventHouseDecorCatalogUnlockRequestedData),
			typeof(HouseViewEventHouseDecorCatalogUnlockRequestedAIHandler)
		},
		{
			typeof(ViewEventFestivalEventViewOpenData),
			typeof(HouseViewEventFestivalEventViewOpenAIHandler)
		},
		{
			typeof(ViewEventFestivalAFKRewardClaimRequestedData),
			typeof(HouseViewEventFestivalAFKRewardClaimRequestedAIHandler)
		},
		{
			typeof(ViewEventHouseChallengeSubmitRequestedData),
			typeof(HouseViewEventChallengeSubmitRequestedAIHandler)
		},
		{
			typeof(ViewEventChallengeVoteStartRequestedData),
			typeof(HouseViewEventChallengeVoteStartRequestedAIHandler)
		},
		{
			typeof(ViewEventChallengeVoteToServerData),
			typeof(HouseViewEventChallengeVoteToServerAIHandler)
		},
		{
			typeof(ViewEventChallengeGachaRollData),
			typeof(HouseViewEventChallengeGachaRollAIHandler)
		},
		{
			typeof(ViewEventChallengeGachaRerollData),
			typeof(HouseViewEventChallengeGachaRerollAIHandler)
		},
		{
			typeof(ViewEventChallengeGachaPurchaseData),
			typeof(HouseViewEventChallengeGachaPurchaseAIHandler)
		},
		{
			typeof(ViewEventMergeEventViewOpenData),
			typeof(HouseViewEventMergeEventViewOpenAIHandler)
		},
		{
			typeof(ViewEventMergeOrderCompleteRequestedData),
			typeof(HouseViewEventMergeOrderCompleteRequestedAIHandler)
		},
		{
			typeof(ViewEventMergeDeleteItemData),
			typeof(ViewEventMergeDeleteItemAIHandler)
		},
		{
			typeof(ViewEventMergeClaimConsumableData),
			typeof(ViewEventMergeClaimConsumableAIHandler)
		},
		{
			typeof(ViewEventMergeSellItemData),
			typeof(ViewEventMergeSellItemAIHandler)
		},
		{
			typeof(ViewEventMergeEvolveItemData),
			typeof(ViewEventMergeEvolveItemAIHandler)
		},
		{
			typeof(ViewEventMergeUnlockBubbleData),
			typeof(ViewEventMergeUnlockBubbleAIHandler)
		},
		{
			typeof(ViewEventMergeResetGenCdData),
			typeof(ViewEventMergeResetGenCdAIHandler)
		}
	};

	/// <summary>
	/// Whether the dispatch table lists this exact event data type.
	/// </summary>
	public static bool IsHandled(Type eventDataType)
	{
		return dataTypeToHandlerType.ContainsKey(eventDataType);
	}

	/// <summary>
	/// Returns the shared handler for eventData's exact runtime type. An unlisted type throws
	/// UnityException before any handler is created, and a null eventData fails at GetType.
	/// </summary>
	public static HouseViewEventAIHandler GetViewEventAIHandler(EventData eventData)
	{
		Type handlerType = null;
		// GetType gives the concrete class, so this lookup ignores base classes and interfaces of
		// the event data.
		Type type = eventData.GetType();
		if (dataTypeToHandlerType.ContainsKey(type))
		{
			handlerType = dataTypeToHandlerType[type];
		}
		else
		{
			throw new UnityEngine.UnityException("Unsupported eventData Type: " + eventData.GetType());
		}
		if (!typeToHandler.ContainsKey(handlerType))
		{
			// Activator.CreateInstance needs a parameterless constructor on the handler class. The
			// same instance then serves every later event of this type, so a handler must not keep
			// per-event state in fields.
			HouseViewEventAIHandler handler = Activator.CreateInstance(handlerType) as HouseViewEventAIHandler;
			typeToHandler.Add(handlerType, handler);
		}
		return typeToHandler[handlerType];
	}

	/// <summary>
	/// Convenience entry point: look up the handler for eventData, then run it through Execute with
	/// the use-count bracketing.
	/// </summary>
	public static void GetAndExecute(HouseLogicContext context, EventData eventData)
	{
		GetViewEventAIHandler(eventData).Execute(context, eventData);
	}

	/// <summary>
	/// Wraps ExecuteInternal with IncUseCount before the call and DecUseCount after it, so the
	/// event data counts as in use while the handler runs.
	/// </summary>
	public void Execute(HouseLogicContext context, EventData eventData)
	{
		eventData.IncUseCount();
		ExecuteInternal(context, eventData);
		eventData.DecUseCount();
	}

	/// <summary>
	/// Default does nothing, so a listed handler that does not override this method silently
	/// ignores its event.
	/// </summary>
	protected virtual void ExecuteInternal(HouseLogicContext context, EventData eventData)
	{
	}
}
