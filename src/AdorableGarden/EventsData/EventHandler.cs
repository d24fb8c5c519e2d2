/*
 * Empty common base class of the view-event handler hierarchies.
 */
using System;

namespace Miraren.AdorableGarden.EventsData
{
    public class EventHandler
    {
    }
}
