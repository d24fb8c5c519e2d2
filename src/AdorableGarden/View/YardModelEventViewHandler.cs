/*
 * Routes yard model events to a view handler coroutine per event type. A static table maps each
 * supported event data type to a handler subclass. The first lookup for a type creates that
 * handler through reflection and caches it, so one instance per handler type serves all events.
 * GetAndPlay looks up and runs the handler, and Play brackets the subclass's PlayInternal with an
 * increment and a decrement of the event's use count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
public abstract class YardModelEventViewHandler : EventsData.EventHandler
{
    /// <summary>
    /// Lookup is by exact runtime type, so a subclass of a listed event data type is not matched.
    /// </summary>
    private static Dictionary<Type, Type> eventDataTypeToConstructor =
            new Dictionary<Type, Type>()
            {
                { typeof(ModelEventUnitEnteredData), typeof(YardModelEventUnitEnteredViewHandler) },
                { typeof(ModelEventUnitMovedData), typeof(YardModelEventUnitMovedViewHandler) },
                { typeof(ModelEventUnitExitedData), typeof(YardModelEventUnitExitedViewHandler) }
            };

    /// <summary>
    /// This cache fills lazily and is never cleared, so a handler instance lives for the rest of
    /// the process and must not keep per-event state.
    /// </summary>
    private static Dictionary<Type, YardModelEventViewHandler> typeToHandler =
            new Dictionary<Type, YardModelEventViewHandler>();

    /// <summary>
    /// Whether the dispatch table lists this exact event data type.
    /// </summary>
    public static bool IsHandled(Type eventDataType)
    {
        return eventDataTypeToConstructor.ContainsKey(eventDataType);
    }

    public static YardModelEventViewHandler GetYardModelEventViewHandler(EventData eventData)
    {
        var eventDataType = eventData.GetType();

        // An unlisted type throws a UnityException, so callers that may see other events should
        // test IsHandled first.
        if (!eventDataTypeToConstructor.ContainsKey(eventDataType))
            throw new UnityException(
                    "[YardModelEventViewHandler].GetYardModelEventViewHandler Unsupported Type: "
                    + eventDataType);

        var yardModelEventViewHandlerType = eventDataTypeToConstructor[eventDataType];
        if (!typeToHandler.ContainsKey(yardModelEventViewHandlerType))
        {
            // Activator.CreateInstance needs a public parameterless constructor on each handler
            // type.
            var yardModelEventViewHandlerInstance =
                    (YardModelEventViewHandler)Activator.CreateInstance(yardModelEventViewHandlerType);
            typeToHandler.Add(yardModelEventViewHandlerType, yardModelEventViewHandlerInstance);
        }

        return typeToHandler[yardModelEventViewHandlerType];
    }

    public static IEnumerator GetAndPlay(YardGame yardGame, YardGameView yardGameView, EventData eventData)
    {
        yield return GetYardModelEventViewHandler(eventData).Play(yardGame, yardGameView, eventData);
    }

    public IEnumerator Play(YardGame yardGame, YardGameView yardGameView, EventData eventData)
    {
        // The count stays raised across every frame the inner coroutine spans, and it is lowered
        // only after PlayInternal has finished.
        eventData.IncUseCount();

        yield return PlayInternal(yardGame, yardGameView, eventData);

        eventData.DecUseCount();
    }

    protected abstract IEnumerator PlayInternal(YardGame yardGame, YardGameView yardGameView, EventData eventData);
}
}
