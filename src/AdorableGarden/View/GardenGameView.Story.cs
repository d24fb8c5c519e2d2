/*
 * Adds the story-side request hooks to the same partial GardenGameView: gear, blueprints, outfits,
 * neighbor invites and the story wait dialog.
 */
using System;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.View
{
    public partial class GardenGameView
    {
        /// <summary>
        /// These are public Action fields like the play hooks, so the same rules hold: assigning
        /// with = replaces every listener, and a null field means the request has nowhere to go.
        /// </summary>
        public Action<ViewEventGearLvlUpRequestedData> ViewEventGearLvlUpRequested;
        public Action<ViewEventBlueprintCraftRequestedData> ViewEventBlueprintCraftRequested;
        public Action<ViewEventOutfitLevelUpRequestedData> ViewEventOutfitLevelUpRequested;
        public Action<ViewEventNeighborInviteRequestedData> ViewEventNeighborInviteRequested;
        public Action<ViewEventNeighborRerollRequestedData> ViewEventNeighborRerollRequested;
        /// <summary>
        /// Extending an invite and skipping the extension are separate hooks, so a listener that
        /// needs both outcomes must subscribe to each.
        /// </summary>
        public Action<ViewEventNeighborExtendInviteData> ViewEventNeighborExtendInvite;
        public Action<ViewEventNeighborSkipExtendInviteData> ViewEventNeighborSkipExtendInvite;
        public Action<ViewEventWaitForStoryDialogOpenData> ViewEventWaitForStoryDialogOpen;
    }
}
