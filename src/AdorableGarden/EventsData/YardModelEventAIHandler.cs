using Miraren.AdorableGarden.AI;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
/// <summary>
///  You can have multiple EventHandlers and each one can pick and perform a certain action based on input data.   Sometimes the view needs to interpret and handle different change with action.
/// </summary>
public abstract class YardModelEventAIHandler : EventHandler
{
    /// <summary>
    /// Yard counterpart of ModelEventAIHandler, taking a YardLogicContext. Only decor slot upgrade
    /// data is dispatched here, matched on exact runtime type.
    /// </summary>
    private static Dictionary<Type, Type> eventDataTypeToConstructor = new Dictionary<Type, Type>
    {
        {typeof(ModelEventDecorSlotUpgradedData), typeof(ModelEventDecorSlotUpgradedAIHandler) },
    };

    /// <summary>
    /// This cache is separate from ModelEventAIHandler's. One instance per handler type is reused
    /// for all yard events.
    /// </summary>
    private static Dictionary<Type, YardModelEventAIHandler> typeToHandler = new Dictionary<Type, YardModelEventAIHandler>();

    /// <summary>
    /// Whether the dispatch table lists this exact event data type.
    /// </summary>
    public static bool IsHandled(Type eventDataType)
    {
        return eventDataTypeToConstructor.ContainsKey(eventDataType);
    }

    public static YardModelEventAIHandler GetYardModelEventAIHandler(EventData eventData)
    {
        Type eventDataType = eventData.GetType();
        if (!eventDataTypeToConstructor.ContainsKey(eventDataType))
        {
            throw new UnityException("[YardModelEventAIHandler].GetModelEventViewHandler Unsupported Type: " + eventDataType);
        }
        Type viewHandlerType = eventDataTypeToConstructor[eventDataType];

        if (!typeToHandler.ContainsKey(viewHandlerType))
        {
            // Needs a public parameterless constructor.
            YardModelEventAIHandler newHandler = (YardModelEventAIHandler)Activator.CreateInstance(viewHandlerType);
            typeToHandler.Add(viewHandlerType, newHandler);
        }

        return typeToHandler[viewHandlerType];
    }

    public static void GetAndExecute(YardLogicContext context, EventData eventData)
    {
        GetYardModelEventAIHandler(eventData).Execute(context, eventData);
    }


    /// <summary>
    /// The use count stays raised only while ExecuteInternal runs.
    /// </summary>
    public void Execute(YardLogicContext context, EventData eventData)
    {
        eventData.IncUseCount();
        ExecuteInternal(context, eventData);
        eventData.DecUseCount();
    }

    protected virtual void ExecuteInternal(YardLogicContext context, EventData eventData)
    {
    }
}
}
