/*
 * Handles the stork guest's view. While it waits for a click, the unit is clickable and shows a
 * default icon, and both are removed when it leaves that state. Entering the gift state makes no
 * visual change; it only raises a gift-request view event on the game view.
 */
using System.Collections;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.View
{
    public class UnitViewCompSpecialGuestStorkController : UnitViewCompUIIconController
    {
        public override IEnumerator OnUnitStateChanged(CoreGame game, CoreGameView gameView, UnitView unitView,
            UnitViewComp comp, UnitState oldState, UnitState newState)
        {
            if (comp is not UnitViewCompSpecialGuestStork storkComp)
            {
                yield break;
            }

            // old state
            //=======================================
            if (oldState is UnitStateSpecialWaitForClick)
            {
                // Cleanup for the old state runs before setup for the new one.
                unitView.SetIsCanClick(false);
                RemoveIcon(game, gameView, storkComp);
            }

            // new state
            //=======================================
            if (newState is UnitStateSpecialWaitForClick specialState)
            {
                unitView.SetIsCanClick(true);
                var iconInstance = InstantiateIcon(game, gameView, storkComp, (SkyAssetPrefab)null);
            }
            else if (newState is UnitStateStorkGift giftState)
            {
                // The event data comes from the shared EventDataPool instance rather than a new
                // allocation, and it carries no values from the gift state.
                var eventData = EventDataPool.instance.GetViewEventSpecialGuestStorkGiftRequestedData();

                // The request is raised once per entry into the gift state, since this runs only
                // on a state change.
                gameView.OnViewEventSpecialGuestStorkGiftRequested(eventData);
            }
        }
    }
}
