/*
 * Keeps a resource view showing how much of its spec type the player owns. Initialization reads
 * the count from the game into the info widget and copies the spec type to the optional multiplier
 * view and fly-up receiver, so both follow the view's type. SetSpecType changes the type and
 * reruns that work, and resource update events for a matching type rerun it as well.
 */
using I2.Loc;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View
{

    public static class ResourceViewExt
    {
        public static void OnInitialize(BaseGame game, BaseGameView gameView, ResourceView resourceView)
        {
            // With no game, the count and the multiplier setup are skipped, but the spec type is
            // still copied to both child parts.
            if (game != null)
            {
                var defSpecType = resourceView.specType;
                var count = SpecTypeExt.GetPlayerOwnCount(game, defSpecType);
                resourceView.resourceInfo?.Initialize(game, defSpecType, count);
            }
            if (resourceView.multView != null)
            {
                // Copied first so that the multiplier is set up for this view's type.
                resourceView.multView.specType = resourceView.specType;
                if (game != null)
                {
                    resourceView.multView.Initialize(game, gameView);
                }
            }
            if (resourceView.lootFlyUpReceiver != null)
            {
                resourceView.lootFlyUpReceiver.specType = resourceView.specType;
            }
        }

        public static void SetSpecType(BaseGame game, BaseGameView gameView, ResourceView resourceView, SpecType specType)
        {
            resourceView.specType = specType;
            OnInitialize(game, gameView, resourceView);
        }

        #region User Event

        #endregion

        #region Model Event

        public static void OnModelEventResourceUpdated(BaseGame game, BaseGameView gameView, ResourceView resourceView, AdorableGarden.EventsData.ModelEventResourceUpdatedData eventData)
        {
            // Updates for other spec types are ignored.
            if (eventData.specType == resourceView.specType)
            {
                resourceView.Initialize(game, gameView);
            }
        }

        #endregion
    }
}
