/*
 * Runs a model event through one shared handler, chosen by the exact runtime type of its event
 * data. The static table maps each event data type to a handler type. Each handler is created on
 * first use and then cached, so later events of the same kind reuse it. GetAndExecute does the
 * lookup and then calls Execute, which wraps the subclass's ExecuteInternal in a use-count
 * increment and decrement on the event data.
 */
using Miraren.AdorableGarden.AI;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
/// <summary>
///  You can have multiple EventHandlers and each one can pick and perform a certain action based on input data.   Sometimes the view needs to interpret and handle different change with action.
/// </summary>
public abstract class ModelEventAIHandler : EventHandler
{
    /// <summary>
    /// Keys must match the exact runtime type, so a subclass of a listed event data type is
    /// rejected.
    /// </summary>
    private static Dictionary<Type, Type> eventDataTypeToConstructor = new Dictionary<Type, Type>
    {
        {typeof(ModelEventItemsPickedUpData), typeof(ModelEventItemsPickedUpAIHandler) },
        {typeof(ModelEventStaffUnlockedData), typeof(ModelEventStaffUnlockedAIHandler) },
        {typeof(ModelEventTableUnlockedData), typeof(ModelEventTableUnlockedAIHandler) },
        {typeof(ModelEventPerkStatusChangedData), typeof(ModelEventPerkStatusChangedAIHandler) },
    };

    private static Dictionary<Type, ModelEventAIHandler> typeToHandler = new Dictionary<Type, ModelEventAIHandler>();

    public static ModelEventAIHandler GetModelEventAIHandler(EventData eventData)
    {
        Type eventDataType = eventData.GetType();
        if (!eventDataTypeToConstructor.ContainsKey(eventDataType))
        {
            throw new UnityException("[ModelEventViewHandler].GetModelEventViewHandler Unsupported Type: " + eventDataType);
        }
        Type viewHandlerType = eventDataTypeToConstructor[eventDataType];

        // The handler type needs a parameterless constructor for Activator.CreateInstance.
        if (!typeToHandler.ContainsKey(viewHandlerType))
        {
            ModelEventAIHandler newHandler = (ModelEventAIHandler)Activator.CreateInstance(viewHandlerType);
            typeToHandler.Add(viewHandlerType, newHandler);
        }

        return typeToHandler[viewHandlerType];
    }

    public static void GetAndExecute(GameLogicContext context, EventData eventData)
    {
        GetModelEventAIHandler(eventData).Execute(context, eventData);
    }

    public void Execute(GameLogicContext context, EventData eventData)
    {
        eventData.IncUseCount();
        ExecuteInternal(context, eventData);
        eventData.DecUseCount();
    }

    /// <summary>
    /// The default does nothing; each subclass overrides it.
    /// </summary>
    protected virtual void ExecuteInternal(GameLogicContext context, EventData eventData)
    {
    }
}
}
