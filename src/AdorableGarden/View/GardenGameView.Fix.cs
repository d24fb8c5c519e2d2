/*
 * Adds the view event raised when the player asks for a garden prestige.
 */
using System;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.View
{
    public partial class GardenGameView
    {
        public Action<ViewEventGardenPrestigeRequestedData> ViewEventGardenPrestigeRequested;
    }
}
