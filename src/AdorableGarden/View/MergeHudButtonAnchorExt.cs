/*
 * Decides whether the merge HUD button should appear, and sets the button up for the active merge
 * event. The anchor re-checks display when it initializes and again whenever the merge event id
 * changes. The button shows only when merge is unlocked and an active event definition exists.
 * Setup passes that event's id to the button before its post-initialize step.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using UnityEngine;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.View
{
    public static class MergeHudButtonAnchorExt
    {
        public static void OnInitialize(GardenGame game, GardenGameView gameView, MergeHudButtonAnchor hudButtonAnchor)
        {
            hudButtonAnchor.CheckAndUpdateButtonDisplay();
        }

        public static bool IsDisplayButton(GardenGame game, GardenGameView gameView, MergeHudButtonAnchor hudButtonAnchor)
        {
            // Unlock is checked first, so a locked game hides the button even while an event is
            // active.
            if (MergeHouseAISubControllerExt.IsMergeUnlocked(game) == false)
                return false;

            var eventDef = MergeEventDef.GetActive();
            if (eventDef == null)
                return false;

            return true;
        }

        public static void InitializeHudButton(GardenGame game, GardenGameView gameView, MergeHudButtonAnchor hudButtonAnchor)
        {
            var eventDef = MergeEventDef.GetActive();
            if (eventDef == null)
                return;

            (hudButtonAnchor.HudButton as MergeHudButton)?.Initialize(game, gameView, eventDef.id);
            (hudButtonAnchor.HudButton as MergeHudButton)?.OnPostInitialize(game, gameView);
        }

        public static void OnModelEventMergeEventIdChanged(GardenGame game, GardenGameView gameView, MergeHudButtonAnchor hudButtonAnchor, ModelEventMergeEventIdChangedData eventData)
        {
            hudButtonAnchor.CheckAndUpdateButtonDisplay();
        }
    }
}
